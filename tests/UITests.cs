using System.Linq;
using UnityEngine;
using Xunit;

public class UITests : SceneTest
{
	private readonly PreviewScene preview;
	private readonly UpdateCounter counter;

	/// <summary>
	/// Counts Update calls on a child of the panel, to see when Refresh updates children.
	/// </summary>
	public class UpdateCounter : MonoBehaviour
	{
		public int updates;

		void Update() { updates++; }
	}

	public UITests()
	{
		preview = new PreviewScene();
		counter = Build.Part("Label", preview.Panel, Vector3.zero).AddComponent<UpdateCounter>();
	}

	[Fact]
	public void Car_selection_wraps_ignores_clicks_while_the_camera_moves_and_refreshes_the_panel()
	{
		Run(Frame);
		Assert.Equal(1, preview.Click("NextCar"));
		Assert.Equal(new[] { false, true, false, false }, preview.Select.Go_Lock.Select(o => o.activeSelf));
		Assert.Equal(80, preview.Select.Features[1].GetComponent<UITexture>().height);
		// The click's refresh adds one update to the two from the start.
		Assert.Equal(3, counter.updates);
		// A click while the camera still moves is ignored.
		Assert.Equal(1, preview.Click("NextCar"));

		Run(0.6f);
		// Cars are 3 apart in x: car 1 at 2.6, car 3 at 8.6.
		Assert.Equal(new Vector3(2.6f, 1.5f, -6).ToString(), preview.Select.transform.position.ToString());
		Assert.Equal(0, preview.Click("PreviousCar"));
		Run(0.6f);
		// Previous wraps from 0 to 3 and next from 3 to 0.
		Assert.Equal(3, preview.Click("PreviousCar"));
		Run(0.6f);
		Assert.Equal(8.6f, preview.Select.transform.position.x, 4);
		Assert.Equal(0, preview.Click("NextCar"));
	}

	[Fact]
	public void Refresh_makes_the_panel_s_widgets_pixel_perfect_and_updates_its_children_on_start()
	{
		Run(Frame);
		UITexture features = preview.Select.Features[0].GetComponent<UITexture>();
		Assert.Equal((256, 64, 100f), (features.width, features.height, features.transform.position.y));
		Assert.Equal(2, counter.updates);
	}

	[Fact]
	public void Dialog_gives_true_for_yes_and_false_for_no()
	{
		bool? answer = null;
		AlleTro.Dialog.Create("Rate", "Like it?", "YES", "NO").OnComplete = yes => answer = yes;
		AndroidDialog.open.Answer(AndroidDialogResult.YES);
		Assert.True(answer);
		AlleTro.Dialog.Create("Rate", "Like it?", "YES", "NO").OnComplete = yes => answer = yes;
		AndroidDialog.open.Answer(AndroidDialogResult.NO);
		Assert.False(answer);

		// Answering a dialog with no OnComplete must not throw.
		AlleTro.Dialog.Create("Rate", "Like it?", "YES", "NO");
		AndroidDialog.open.Answer(AndroidDialogResult.YES);
	}
}
