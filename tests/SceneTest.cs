using System.Collections.Generic;
using System.IO;
using System.Threading;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Each test starts from a cleared scene, with its own folder for saved data.</summary>
public abstract class SceneTest
{
	protected const float Frame = 1 / 60f;
	protected readonly string DataPath = Directory.CreateTempSubdirectory().FullName;

	protected SceneTest()
	{
		FrameLoop.Clear();
		Application.persistentDataPath = DataPath;
		Input.acceleration = Vector3.zero;
	}

	protected static void Run(float seconds)
	{
		Build.Run(seconds);
	}

	/// <summary>Runs frames until every coroutine has ended, as the host does while it waits for a download.</summary>
	protected static void RunUntilDone()
	{
		for (int frames = 0; frames == 0 || (FrameLoop.RunningCoroutines > 0 && frames < 2000); frames++)
		{
			FrameLoop.Step(Frame);
			Thread.Sleep(1);
		}
	}

	protected static void Post(Notification note)
	{
		NotificationCenter.defaultCenter.postNotification(note);
	}

	protected static List<Notification> Listen(NotificationType type)
	{
		List<Notification> notes = new List<Notification>();
		NotificationCenter.defaultCenter.addListener(notes.Add, type);
		return notes;
	}
}
