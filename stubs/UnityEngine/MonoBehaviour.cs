// Stand-in for the Unity engine (assembly UnityEngine), written from the project's callers:
// MonoBehaviour (messages, coroutines, Invoke) and the yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		static Dictionary<Type, Dictionary<string, MethodInfo>> messageCache = new Dictionary<Type, Dictionary<string, MethodInfo>>();

		internal bool awoken;
		internal bool started;
		// OnEnable was called and OnDisable not since
		internal bool enabledState;

		public static void print(object message)
		{
			Debug.Log(message);
		}

		// ---- messages ----

		// The method a message of this name calls: instance, any access, declared here or in a base
		// class; without parameters first, else with one.
		internal static MethodInfo FindMessage(Type type, string methodName)
		{
			Dictionary<string, MethodInfo> cache;
			lock (messageCache)
			{
				if (!messageCache.TryGetValue(type, out cache))
				{
					cache = new Dictionary<string, MethodInfo>();
					messageCache[type] = cache;
				}
				MethodInfo found;
				if (cache.TryGetValue(methodName, out found)) return found;
				found = null;
				for (Type t = type; t != null && t != typeof(MonoBehaviour) && found == null; t = t.BaseType)
				{
					MethodInfo oneParam = null;
					foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					{
						if (m.Name != methodName || m.IsGenericMethodDefinition) continue;
						int n = m.GetParameters().Length;
						if (n == 0) { found = m; break; }
						if (n == 1 && oneParam == null) oneParam = m;
					}
					if (found == null) found = oneParam;
				}
				cache[methodName] = found;
				return found;
			}
		}

		internal static void LogCallbackException(Exception e)
		{
			while (e is TargetInvocationException && e.InnerException != null) e = e.InnerException;
			// the GUI's way to leave OnGUI early is not an error
			if (e.GetType().Name == "ExitGUIException") return;
			Debug.LogException(e);
		}

		// Calls the message if the behaviour has it; exceptions are logged. Returns whether it has it.
		internal bool CallMessage(string methodName, object value)
		{
			MethodInfo m = FindMessage(GetType(), methodName);
			if (m == null) return false;
			object result;
			try
			{
				result = m.Invoke(this, m.GetParameters().Length == 0 ? null : new object[] { value });
			}
			catch (Exception e)
			{
				LogCallbackException(e);
				return true;
			}
			// Start (and the like) may be a coroutine
			if (result is IEnumerator && gameObject != null && gameObject.activeInHierarchy)
				StartCoroutine((IEnumerator)result);
			return true;
		}

		internal bool CallMessage(string methodName)
		{
			return CallMessage(methodName, null);
		}

		// Used by the GUI passes to call OnGUI (private methods too).
		internal bool InvokeMessage(string methodName)
		{
			return CallMessage(methodName, null);
		}

		internal bool HasMessage(string methodName)
		{
			return FindMessage(GetType(), methodName) != null;
		}

		// ---- lifecycle ----

		// Awake when the object is active the first time, OnEnable/OnDisable when the enabled-and-active
		// state changes; leaving the active hierarchy stops the coroutines.
		internal void SyncState()
		{
			if (destroyed || gameObject == null) return;
			bool active = gameObject.activeInHierarchy;
			if (active && !awoken)
			{
				awoken = true;
				CallMessage("Awake");
				if (destroyed) return;
				active = gameObject.activeInHierarchy;
			}
			bool should = active && awoken && enabled;
			if (should && !enabledState)
			{
				enabledState = true;
				CallMessage("OnEnable");
			}
			else if (!should && enabledState)
			{
				enabledState = false;
				CallMessage("OnDisable");
			}
			if (!active) StopAllCoroutines();
		}

		internal override void OnEnabledChanged()
		{
			if (!PlayerLoop.building) SyncState();
		}

		internal override void BeforeDestroy()
		{
			if (enabledState)
			{
				enabledState = false;
				CallMessage("OnDisable");
			}
			if (awoken) CallMessage("OnDestroy");
			StopAllCoroutines();
			CancelInvoke();
			PlayerLoop.Unregister(this);
		}

		// ---- coroutines ----

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null) throw new NullReferenceException("routine is null");
			if (destroyed || gameObject == null || !gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine(this, routine);
			PlayerLoop.coroutines.Add(c);
			c.Step();
			return c;
		}

		public Coroutine StartCoroutine(string methodName)
		{
			return StartCoroutine(methodName, null);
		}

		public Coroutine StartCoroutine(string methodName, object value)
		{
			MethodInfo m = FindMessage(GetType(), methodName);
			if (m == null || !typeof(IEnumerator).IsAssignableFrom(m.ReturnType))
			{
				Debug.LogError("Coroutine '" + methodName + "' couldn't be started!");
				return null;
			}
			IEnumerator routine;
			try
			{
				routine = (IEnumerator)m.Invoke(this, m.GetParameters().Length == 0 ? null : new object[] { value });
			}
			catch (TargetInvocationException e)
			{
				throw e.InnerException;
			}
			Coroutine c = StartCoroutine(routine);
			if (c != null) c.methodName = methodName;
			return c;
		}

		public void StopCoroutine(IEnumerator routine)
		{
			foreach (Coroutine c in PlayerLoop.coroutines.ToArray())
				if (c.owner == this && c.root == routine) c.Stop();
		}

		public void StopCoroutine(Coroutine routine)
		{
			if (routine != null && routine.owner == this) routine.Stop();
		}

		public void StopCoroutine(string methodName)
		{
			foreach (Coroutine c in PlayerLoop.coroutines.ToArray())
				if (c.owner == this && c.methodName == methodName) c.Stop();
		}

		public void StopAllCoroutines()
		{
			foreach (Coroutine c in PlayerLoop.coroutines.ToArray())
				if (c.owner == this) c.Stop();
		}

		// ---- Invoke ----

		public void Invoke(string methodName, float time)
		{
			PlayerLoop.invokes.Add(new PlayerLoop.InvokeEntry(this, methodName, Time.time + time, -1f));
		}

		public void InvokeRepeating(string methodName, float time, float repeatRate)
		{
			PlayerLoop.invokes.Add(new PlayerLoop.InvokeEntry(this, methodName, Time.time + time, repeatRate));
		}

		public void CancelInvoke()
		{
			PlayerLoop.invokes.RemoveAll(e => e.behaviour == this);
		}

		public void CancelInvoke(string methodName)
		{
			PlayerLoop.invokes.RemoveAll(e => e.behaviour == this && e.methodName == methodName);
		}

		public bool IsInvoking()
		{
			return PlayerLoop.invokes.Exists(e => e.behaviour == this);
		}

		public bool IsInvoking(string methodName)
		{
			return PlayerLoop.invokes.Exists(e => e.behaviour == this && e.methodName == methodName);
		}
	}

	public class YieldInstruction
	{
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;

		public WaitForSeconds(float _seconds)
		{
			seconds = _seconds;
		}
	}

	public sealed class WaitForEndOfFrame : YieldInstruction
	{
	}

	// A running coroutine: a stack of iterators (a yielded IEnumerator runs nested) and what it waits on.
	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator root;
		internal string methodName;
		internal Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done;
		internal object wait;
		internal int waitFrame;
		internal float waitUntil;

		internal Coroutine(MonoBehaviour _owner, IEnumerator _routine)
		{
			owner = _owner;
			root = _routine;
			stack.Push(_routine);
		}

		// Runs until the next yield that waits, or the end.
		internal void Step()
		{
			wait = null;
			while (!done)
			{
				if (stack.Count == 0)
				{
					Finish();
					return;
				}
				IEnumerator top = stack.Peek();
				bool moved;
				try
				{
					moved = top.MoveNext();
				}
				catch (Exception e)
				{
					MonoBehaviour.LogCallbackException(e);
					Finish();
					return;
				}
				if (done) return;
				if (!moved)
				{
					stack.Pop();
					continue;
				}
				object y = top.Current;
				if (y is IEnumerator)
				{
					stack.Push((IEnumerator)y);
					continue;
				}
				wait = y;
				waitFrame = Time.frameCount;
				if (y is WaitForSeconds) waitUntil = Time.time + ((WaitForSeconds)y).seconds;
				return;
			}
		}

		internal bool IsReady(bool endOfFrame)
		{
			if (done) return false;
			if (wait is WaitForEndOfFrame) return endOfFrame;
			if (endOfFrame) return false;
			if (wait is WaitForSeconds) return Time.frameCount > waitFrame && Time.time >= waitUntil;
			if (wait is WWW) return ((WWW)wait).isDone;
			if (wait is Coroutine) return ((Coroutine)wait).done;
			return Time.frameCount > waitFrame;
		}

		void Finish()
		{
			done = true;
			PlayerLoop.coroutines.Remove(this);
			// a coroutine waiting on this one goes on at once
			foreach (Coroutine c in PlayerLoop.coroutines.ToArray())
				if (!c.done && c.wait == this) c.Step();
		}

		internal void Stop()
		{
			done = true;
			PlayerLoop.coroutines.Remove(this);
		}
	}
}
