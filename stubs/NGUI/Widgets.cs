// Stand-in for NGUI, the UI library: widgets, panels and the touch that NGUI's camera reports.
// Nothing is drawn; a widget keeps its size.
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public int width = 100, height = 100;

	/// <summary>Puts the widget on whole pixels.</summary>
	public virtual void MakePixelPerfect()
	{
		Vector3 at = transform.position;
		transform.position = new Vector3(Mathf.Round(at.x), Mathf.Round(at.y), at.z);
	}
}

public class UISprite : UIWidget { }

public class UITexture : UIWidget
{
	public Texture mainTexture;

	/// <summary>Also sizes the widget to its texture, one pixel a texel.</summary>
	public override void MakePixelPerfect()
	{
		if (mainTexture != null)
		{
			width = mainTexture.width;
			height = mainTexture.height;
		}
		base.MakePixelPerfect();
	}
}

public class UIPanel : MonoBehaviour { }

public class UICamera : MonoBehaviour
{
	public class MouseOrTouch
	{
		/// <summary>The object under the touch; the host sets it before it delivers a click.</summary>
		public GameObject current;
	}

	public static MouseOrTouch currentTouch = new MouseOrTouch();
}
