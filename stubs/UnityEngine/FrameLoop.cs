// Stand-in for the Unity engine (UnityEngine.dll): the player loop, which the host calls once a frame.
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public static class FrameLoop
	{
		internal class Routine
		{
			public Component owner;
			public IEnumerator body;
			public float until;
			public int frame;
			public WWW download;
		}

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly Dictionary<GameObject, float> destroys = new Dictionary<GameObject, float>();
		private static readonly List<Routine> routines = new List<Routine>();
		private static int frame;

		/// <summary>The coroutines still waiting to go on.</summary>
		public static int RunningCoroutines { get { return routines.Count; } }

		/// <summary>
		/// Runs one frame of the given length: OnEnable and Start for components not yet started,
		/// FixedUpdate, the rigidbody step, Update, coroutines, LateUpdate, then due destroys.
		/// Only the components of active objects run.
		/// </summary>
		public static void Step(float seconds)
		{
			frame++;
			Time.deltaTime = seconds;
			Time.time += seconds;
			List<Component> live = objects.Where(o => o.activeInHierarchy).SelectMany(o => o.components).ToList();
			foreach (Component component in live.Where(c => !c.started && c.gameObject.activeInHierarchy))
			{
				if (!component.enableSent)
				{
					component.enableSent = true;
					component.Send("OnEnable", null);
				}
				component.started = true;
				component.Send("Start", null);
			}
			Send(live, "FixedUpdate");
			foreach (Rigidbody body in live.OfType<Rigidbody>())
			{
				body.Step(seconds);
			}
			Send(live, "Update");
			foreach (Routine routine in routines.ToArray())
			{
				if (!routine.owner.gameObject.activeInHierarchy)
				{
					routines.Remove(routine);
				}
				else if (routine.frame < frame && Time.time >= routine.until && (routine.download == null || routine.download.isDone))
				{
					routines.Remove(routine);
					Resume(routine);
				}
			}
			Send(live, "LateUpdate");
			foreach (GameObject due in destroys.Where(d => d.Value <= Time.time).Select(d => d.Key).ToList())
			{
				DestroyNow(due);
			}
		}

		/// <summary>Destroys every object, stops every coroutine and sets the clock back to 0.</summary>
		public static void Clear()
		{
			foreach (GameObject o in objects.ToList())
			{
				DestroyNow(o);
			}
			routines.Clear();
			Time.time = 0;
		}

		static void Send(List<Component> live, string message)
		{
			foreach (Component component in live)
			{
				if (component.gameObject.activeInHierarchy && (!(component is Behaviour b) || b.enabled))
				{
					component.Send(message, null);
				}
			}
		}

		internal static void Resume(Routine routine)
		{
			if (Component.Call(() => routine.body.MoveNext()) is true)
			{
				object wait = routine.body.Current;
				routine.until = wait is WaitForSeconds delay ? Time.time + delay.seconds : 0;
				routine.download = wait as WWW;
				routine.frame = frame;
				routines.Add(routine);
			}
		}

		static void DestroyNow(GameObject target)
		{
			destroys.Remove(target);
			if (!objects.Contains(target))
			{
				return;
			}
			foreach (Transform child in target.transform)
			{
				DestroyNow(child.gameObject);
			}
			target.Notify(false);
			foreach (Component component in target.components)
			{
				component.Send("OnDestroy", null);
			}
			target.transform.parent = null;
			objects.Remove(target);
		}
	}
}
