// The start: does Unity's part for the game's scripts. It builds the scenes, runs frames of 1/60 s
// through the engine stand-in, and turns typed commands into what the device, NGUI and Unity's
// physics would deliver.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using UnityEngine;

// Printed for any line that matches no branch below, including a known command whose argument is
// missing or does not parse, such as "tilt" with no number or "promo left".
const string Usage = "commands: run SECONDS | tilt X | touch | release | speedup N | hit back | hit side | again | next | prev | promo top|mid|bot | ask | yes | no | quit";

if (Environment.GetEnvironmentVariable("PARSE_DATA") == null)
{
	Environment.SetEnvironmentVariable("PARSE_DATA", Path.Combine(AppContext.BaseDirectory, "parse"));
}

GameScene game = new GameScene();
PreviewScene preview = new PreviewScene();
PromoScene promo = new PromoScene();
game.Player.Init();
NotificationCenter.defaultCenter.addListener(note => Console.WriteLine("intro done"), NotificationType.OnIntroDone);

// The cross-promotion fetch runs in a coroutine; frames go on, in about real time, until it ends.
do
{
	FrameLoop.Step(1 / 60f);
	// The clock still moves a fixed 1/60 s per loop however long the sleep takes; the sleep only
	// gives the Parse worker thread time. The do form runs at least one frame, so the active
	// components have started even when no coroutine is pending.
	Thread.Sleep(10);
}
while (FrameLoop.RunningCoroutines > 0);
SingletonPlayerPref prefs = SingletonPlayerPref.Instance;
Console.WriteLine("cross-promotion " + (promo.Promo.crossPromotion.enabled ? "shown: " : "hidden: ")
	+ prefs.NameIconTopCrossPromotion + " | " + prefs.NameIconMidCrossPromotion + " | " + prefs.NameIconBotCrossPromotion);
// At this point only Features[0] was left active by PreviewScene, so this prints car 0.
PrintCar(preview.ShownCar);

string line;
while ((line = Console.ReadLine()) != null)
{
	string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
	string command = words.Length == 0 ? "" : words[0];
	// NaN when there is no second word or it is not an invariant-culture number: "tilt 0,5" gives
	// NaN and prints Usage. "run" tests value >= 0, which NaN also fails.
	float value = words.Length > 1 && float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float number) ? number : float.NaN;
	string argument = words.Length > 1 ? words[1] : "";
	if (command == "quit")
	{
		break;
	}
	else if (command == "run" && value >= 0)
	{
		// Seconds round to whole 1/60 s frames: "run 0.5" runs 30 frames, while "run 0.001" runs
		// none and just prints the current state.
		Build.Run(value);
		Transform player = game.Player.transform;
		GameObject enemy = game.Enemy.gameObject;
		// Lists which of the two animator bools are set on any Animator of the player or of its
		// active children, or "-" when neither is.
		string wheels = string.Join(",", new[] { "hitEnemy", "Dead" }.Where(name => game.Player.GetComponentsInChildren<Animator>().Any(wheel => wheel.GetBool(name))));
		// A left and a right building share a row, at the same z.
		IEnumerable<string> rows = game.Pool.transform.Cast<Transform>().Select(building => building.GetComponent<BuildingMovement>())
			.Where(building => building != null && building.showing).Select(building => building.transform.position.z)
			.OrderBy(z => z).Select(z => z.ToString("F1", CultureInfo.InvariantCulture)).Distinct();
		// The road speed is read at the car index saved in preferences. The explosion counts only
		// while an active object with that exact name exists.
		Console.WriteLine(FormattableString.Invariant($"t={Time.time:F2} player x={player.position.x:F2} z={player.position.z:F2} life={game.Player.PlayerLife} ")
			+ FormattableString.Invariant($"visible={(game.Player.GetComponent<Renderer>().enabled ? "yes" : "no")} wheels={(wheels == "" ? "-" : wheels)} ")
			+ FormattableString.Invariant($"road={game.Pool.BuildingsActualSpeed[prefs.PlayerCar]:F2} buildings z={string.Join(",", rows)} ")
			+ (enemy.activeSelf ? FormattableString.Invariant($"enemy z={enemy.transform.position.z:F2} speed={game.Enemy.FinalSpeed:F2}") : "enemy inactive")
			+ FormattableString.Invariant($" truck x={game.Truck.transform.position.x:F2} explosion={(GameObject.Find("Explosion(Clone)") != null ? "yes" : "no")}"));
	}
	else if (command == "tilt" && !float.IsNaN(value))
	{
		// Only x carries the tilt; y and z are reset to 0 each time.
		Input.acceleration = new Vector3(value, 0, 0);
		Console.WriteLine("tilt " + value.ToString(CultureInfo.InvariantCulture));
	}
	else if (command == "touch" || command == "release")
	{
		// Listeners run synchronously inside postNotification, so the engine state printed next
		// already reflects the touch, with no frame in between.
		NotificationCenter.defaultCenter.postNotification(new BoolNotification(NotificationType.OnTouchedScreen, command == "touch"));
		Console.WriteLine("engines " + (game.Player.Engine.emit ? "on" : "off"));
	}
	else if (command == "speedup" && !float.IsNaN(value))
	{
		NotificationCenter.defaultCenter.postNotification(new FloatNotification(NotificationType.OnSpeedUp, value));
		Console.WriteLine("speed up by " + value.ToString(CultureInfo.InvariantCulture));
	}
	else if (command == "hit" && (argument == "back" || argument == "side"))
	{
		// Unity's physics reports a contact only between enabled colliders of active objects.
		if (!game.Enemy.gameObject.activeSelf || !game.Player.collider.enabled)
		{
			// The collider test comes first: with the collider off, the player message is printed
			// even if the enemy is also inactive.
			Console.WriteLine("no contact: " + (game.Player.collider.enabled ? "the enemy is off the road" : "the player cannot be hit yet"));
			continue;
		}
		// "back" gives normal (0,0,-1) and a contact one unit ahead of the player in z. "side"
		// gives normal (1,0,0) and a contact one unit to its left.
		game.Collide(argument == "back");
		Console.WriteLine("hit from the " + argument + ": life " + game.Player.PlayerLife);
	}
	else if (command == "again")
	{
		NotificationCenter.defaultCenter.postNotification(new Notification(NotificationType.OnPressedPlayAgain));
		// No frame runs between the post and this print, so the life shown is whatever the
		// listeners set synchronously.
		Console.WriteLine("play again: life " + game.Player.PlayerLife);
	}
	else if (command == "next" || command == "prev")
	{
		int car = preview.Click(command == "next" ? "NextCar" : "PreviousCar");
		// The panels switch during OnClick, but the camera x printed after these 36 frames shows
		// where it has moved by then.
		Build.Run(0.6f);
		PrintCar(car);
	}
	else if (command == "promo" && (argument == "top" || argument == "mid" || argument == "bot"))
	{
		// SendMessage delivers the click by method name, as an NGUI button would.
		promo.Promo.SendMessage(argument == "top" ? "OnClickCrossPromotionTop" : argument == "mid" ? "OnClickCrossPromotionMid" : "OnClickCrossPromotionBot");
	}
	else if (command == "ask")
	{
		AlleTro.Dialog.Create("Rate us", "Do you like the game?", "YES", "NO").OnComplete = yes => Console.WriteLine("dialog gave " + yes);
		Console.WriteLine("dialog open: yes or no?");
	}
	else if ((command == "yes" || command == "no") && AndroidDialog.open != null)
	{
		// Answer clears AndroidDialog.open before raising OnComplete, so a second "yes" finds no
		// dialog and reaches the else below.
		AndroidDialog.open.Answer(command == "yes" ? AndroidDialogResult.YES : AndroidDialogResult.NO);
	}
	else
	{
		Console.WriteLine(command == "yes" || command == "no" ? "no dialog is open" : Usage);
	}
}

// The features size is whatever the widget holds: 100x100 unless MakePixelPerfect has sized it to
// its texture (256 by 64+16·car).
void PrintCar(int car)
{
	UITexture features = preview.Select.Features[car].GetComponent<UITexture>();
	Console.WriteLine(FormattableString.Invariant($"car {car}, camera x {preview.Select.transform.position.x:F2}, features {features.width}x{features.height}"));
}
