// Stand-in for the Unity engine (assembly UnityEngine), written from the project's callers:
// the engine's frame loop, driven by the player stand-in (Unity runs it by itself).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public static class PlayerLoop
	{
		// seconds a frame lasts
		public static float step = 1f / 30f;

		internal static bool building;
		static List<MonoBehaviour> pending = new List<MonoBehaviour>();
		// every live behaviour, in the order they were added
		internal static List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static List<Coroutine> coroutines = new List<Coroutine>();
		internal static List<InvokeEntry> invokes = new List<InvokeEntry>();
		static List<KeyValuePair<Object, float>> toDestroy = new List<KeyValuePair<Object, float>>();

		internal class InvokeEntry
		{
			public MonoBehaviour behaviour;
			public string methodName;
			public float time;
			public float repeatRate;

			public InvokeEntry(MonoBehaviour _behaviour, string _methodName, float _time, float _repeatRate)
			{
				behaviour = _behaviour;
				methodName = _methodName;
				time = _time;
				repeatRate = _repeatRate;
			}
		}

		// Builds the scene: components added inside `build` get no Awake/OnEnable until the end, then
		// every Awake runs (objects active in the hierarchy), then every OnEnable (enabled ones).
		public static void BuildScene(Action build)
		{
			bool wasBuilding = building;
			building = true;
			List<MonoBehaviour> before = TakePending();
			try
			{
				build();
			}
			finally
			{
				building = wasBuilding;
			}
			List<MonoBehaviour> created = TakePending();
			RestorePending(before, false);
			if (wasBuilding)
			{
				pending.AddRange(created);
				return;
			}
			WakeUp(created);
		}

		internal static void Register(MonoBehaviour b)
		{
			behaviours.Add(b);
			if (building) pending.Add(b);
		}

		internal static void Unregister(MonoBehaviour b)
		{
			behaviours.Remove(b);
			pending.Remove(b);
		}

		internal static List<MonoBehaviour> TakePending()
		{
			List<MonoBehaviour> list = pending;
			pending = new List<MonoBehaviour>();
			return list;
		}

		internal static void RestorePending(List<MonoBehaviour> list, bool prepend)
		{
			if (prepend) pending.InsertRange(0, list);
			else pending.AddRange(list);
		}

		internal static void WakeUp(List<MonoBehaviour> created)
		{
			foreach (MonoBehaviour b in created)
			{
				if (b.destroyed || b.awoken || b.gameObject == null || !b.gameObject.activeInHierarchy) continue;
				b.awoken = true;
				b.CallMessage("Awake");
			}
			foreach (MonoBehaviour b in created)
				if (b.awoken) b.SyncState();
		}

		internal static void ScheduleDestroy(Object obj, float time)
		{
			if (obj.markedForDestroy) return;
			obj.markedForDestroy = true;
			toDestroy.Add(new KeyValuePair<Object, float>(obj, time));
		}

		static bool Live(MonoBehaviour b)
		{
			return !b.destroyed && b.gameObject != null && b.enabled && b.gameObject.activeInHierarchy;
		}

		public static void Frames(int n)
		{
			for (int i = 0; i < n; i++) Frame();
		}

		// One frame: input, time, Start, Update, coroutines, Invoke, LateUpdate, the GUI passes,
		// end-of-frame coroutines, then the objects Destroy marked.
		public static void Frame()
		{
			Input.NextFrame();

			Time.frameCount++;
			Time.deltaTime = step * Time.timeScale;
			Time.unscaledDeltaTime = step;
			Time.time += Time.deltaTime;
			Time.unscaledTime += step;
			Time.realtimeSinceStartup += step;

			// Start, once, before the first Update (behaviours added meanwhile too)
			bool anyStarted = true;
			while (anyStarted)
			{
				anyStarted = false;
				foreach (MonoBehaviour b in behaviours.ToArray())
				{
					if (b.started || !b.awoken || !Live(b)) continue;
					b.started = true;
					anyStarted = true;
					b.CallMessage("Start");
				}
			}

			foreach (MonoBehaviour b in behaviours.ToArray())
				if (b.started && Live(b)) b.CallMessage("Update");

			RunCoroutines(false);

			foreach (InvokeEntry e in invokes.ToArray())
			{
				if (!invokes.Contains(e) || Time.time < e.time) continue;
				MonoBehaviour b = e.behaviour;
				if (b.destroyed || b.gameObject == null || !b.gameObject.activeInHierarchy)
				{
					invokes.Remove(e);
					continue;
				}
				if (e.repeatRate > 0f) e.time += e.repeatRate;
				else invokes.Remove(e);
				if (!b.CallMessage(e.methodName))
					Debug.LogError("Trying to Invoke method: " + b.GetType().Name + "." + e.methodName + " couldn't be called.");
			}

			foreach (MonoBehaviour b in behaviours.ToArray())
				if (b.started && Live(b)) b.CallMessage("LateUpdate");

			List<MonoBehaviour> gui = new List<MonoBehaviour>();
			foreach (MonoBehaviour b in behaviours)
				if (b.started && Live(b) && b.HasMessage("OnGUI")) gui.Add(b);
			GUIPasses.Run(gui);

			RunCoroutines(true);

			DestroyMarked();
		}

		// Ends the running scene (every object destroyed, no coroutine, invoke or input left), so a new
		// scene can be built in the same process, as a new start of the player.
		public static void Reset()
		{
			foreach (GameObject go in GameObject.all.ToArray())
				if (!go.destroyed) Object.DestroyImmediate(go);
			behaviours.Clear();
			pending.Clear();
			coroutines.Clear();
			invokes.Clear();
			toDestroy.Clear();
			PlayerInput.Clear();
			Application.quitRequested = false;
		}

		static void RunCoroutines(bool endOfFrame)
		{
			foreach (Coroutine c in coroutines.ToArray())
			{
				if (c.done || !c.IsReady(endOfFrame)) continue;
				if (c.owner.destroyed)
				{
					c.Stop();
					continue;
				}
				c.Step();
			}
		}

		static void DestroyMarked()
		{
			List<KeyValuePair<Object, float>> due = toDestroy.FindAll(p => p.Value <= Time.time);
			toDestroy.RemoveAll(p => p.Value <= Time.time);
			foreach (KeyValuePair<Object, float> p in due)
				if (!p.Key.destroyed) p.Key.OnDestroyObject();
		}
	}

	public static class Time
	{
		public static float deltaTime;
		public static float unscaledDeltaTime;
		public static float time;
		public static float unscaledTime;
		public static float realtimeSinceStartup;
		public static int frameCount;
		public static float timeScale = 1f;
	}
}
