// Stand-in for the Unity engine (assembly UnityEngine), written from the project's callers:
// GameObject, its components, activation and lookup.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	/// <summary>
	/// Keeps each live GameObject in a static list, with its own Transform and a list of
	/// components, and sets constructingFor only while its Transform or a component is being
	/// constructed. Adding a MonoBehaviour or changing activation calls SyncState on the affected
	/// behaviours, unless PlayerLoop.building is set. CloneHierarchy sets that flag while it
	/// creates the copies and copies their fields through a map from originals to copies, then
	/// wakes the new behaviours or leaves them pending. Destroying goes through the children first,
	/// calls BeforeDestroy on live components, then flags everything destroyed and detaches it;
	/// lookups skip destroyed components.
	/// </summary>
	public sealed class GameObject : Object
	{
		// every live GameObject, in creation order
		internal static List<GameObject> all = new List<GameObject>();
		[ThreadStatic] internal static GameObject constructingFor;

		internal List<Component> components = new List<Component>();
		Transform ownTransform;
		bool selfActive = true;
		/// <summary>
		/// A plain field in this stub, so any string is accepted, unlike Unity, whose tag setter
		/// throws for a tag that is not defined.
		/// </summary>
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string _name)
		{
			name = _name;
			constructingFor = this;
			try { ownTransform = new Transform(); }
			finally { constructingFor = null; }
			all.Add(this);
		}

		public GameObject(string _name, params Type[] _components) : this(_name)
		{
			foreach (Type t in _components) AddComponent(t);
		}

		internal void Attach(Component c)
		{
			c.ownerObject = this;
			components.Add(c);
		}

		public Transform transform
		{
			get { return ownTransform; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public bool activeSelf
		{
			get { return selfActive; }
		}

		public bool activeInHierarchy
		{
			get
			{
				if (destroyed || !selfActive) return false;
				Transform p = ownTransform.parentTransform;
				return p == null || p.gameObject.activeInHierarchy;
			}
		}

		public void SetActive(bool value)
		{
			if (selfActive == value) return;
			selfActive = value;
			RefreshBehaviours();
		}

		// Runs Awake/OnEnable/OnDisable for the behaviours of this subtree whose active state changed.
		internal void RefreshBehaviours()
		{
			if (PlayerLoop.building) return;
			List<MonoBehaviour> list = new List<MonoBehaviour>();
			CollectBehaviours(list);
			foreach (MonoBehaviour b in list) b.SyncState();
		}

		internal void CollectBehaviours(List<MonoBehaviour> list)
		{
			foreach (Component c in components.ToArray())
				if (c is MonoBehaviour && !c.destroyed) list.Add((MonoBehaviour)c);
			foreach (Transform child in ownTransform.children.ToArray())
				child.gameObject.CollectBehaviours(list);
		}

		// ---- components ----

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			Component c = CreateComponent(componentType);
			if (c is MonoBehaviour && !PlayerLoop.building) ((MonoBehaviour)c).SyncState();
			return c;
		}

		internal Component AddComponentForClone(Type componentType)
		{
			return CreateComponent(componentType);
		}

		Component CreateComponent(Type componentType)
		{
			if (componentType == typeof(Transform)) return ownTransform;
			constructingFor = this;
			Component c;
			try { c = (Component)Activator.CreateInstance(componentType, true); }
			catch (TargetInvocationException e) { throw e.InnerException; }
			finally { constructingFor = null; }
			if (c.ownerObject == null) Attach(c);
			if (c is MonoBehaviour) PlayerLoop.Register((MonoBehaviour)c);
			return c;
		}

		static bool Live(Component c)
		{
			return !ReferenceEquals(c, null) && !c.destroyed;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components)
				if (Live(c) && c is T) return (T)(object)c;
			return default(T);
		}

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (Live(c) && type.IsInstanceOfType(c)) return c;
			return null;
		}

		public T[] GetComponents<T>()
		{
			List<T> result = new List<T>();
			foreach (Component c in components)
				if (Live(c) && c is T) result.Add((T)(object)c);
			return result.ToArray();
		}

		public Component[] GetComponents(Type type)
		{
			List<Component> result = new List<Component>();
			foreach (Component c in components)
				if (Live(c) && type.IsInstanceOfType(c)) result.Add(c);
			return result.ToArray();
		}

		void CollectInChildren(Type type, bool includeInactive, List<Component> result, bool firstOnly)
		{
			if (!includeInactive && !activeInHierarchy) return;
			foreach (Component c in components)
				if (Live(c) && type.IsInstanceOfType(c)) { result.Add(c); if (firstOnly) return; }
			foreach (Transform child in ownTransform.children)
			{
				child.gameObject.CollectInChildren(type, includeInactive, result, firstOnly);
				if (firstOnly && result.Count > 0) return;
			}
		}

		public T GetComponentInChildren<T>()
		{
			return GetComponentInChildren<T>(false);
		}

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			List<Component> result = new List<Component>();
			CollectInChildren(typeof(T), includeInactive, result, true);
			return result.Count > 0 ? (T)(object)result[0] : default(T);
		}

		public Component GetComponentInChildren(Type type)
		{
			List<Component> result = new List<Component>();
			CollectInChildren(type, false, result, true);
			return result.Count > 0 ? result[0] : null;
		}

		public T[] GetComponentsInChildren<T>()
		{
			return GetComponentsInChildren<T>(false);
		}

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<Component> found = new List<Component>();
			CollectInChildren(typeof(T), includeInactive, found, false);
			T[] result = new T[found.Count];
			for (int i = 0; i < found.Count; i++) result[i] = (T)(object)found[i];
			return result;
		}

		public Component[] GetComponentsInChildren(Type type)
		{
			return GetComponentsInChildren(type, false);
		}

		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			List<Component> found = new List<Component>();
			CollectInChildren(type, includeInactive, found, false);
			return found.ToArray();
		}

		public T GetComponentInParent<T>()
		{
			Component c = GetComponentInParent(typeof(T));
			return c != null ? (T)(object)c : default(T);
		}

		public Component GetComponentInParent(Type type)
		{
			for (Transform t = ownTransform; t != null; t = t.parentTransform)
			{
				if (!t.gameObject.activeInHierarchy) continue;
				Component c = t.gameObject.GetComponent(type);
				if (c != null) return c;
			}
			return null;
		}

		// ---- lookup ----

		// An active GameObject by name, or by a path "a/b/c" from a root.
		public static GameObject Find(string _name)
		{
			if (_name == null) return null;
			string[] parts = _name.Trim('/').Split('/');
			bool fromRoot = _name.StartsWith("/");
			foreach (GameObject go in all.ToArray())
			{
				if (go.destroyed || !go.activeInHierarchy || go.name != parts[parts.Length - 1]) continue;
				Transform t = go.transform;
				bool match = true;
				for (int i = parts.Length - 2; i >= 0; i--)
				{
					t = t.parentTransform;
					if (t == null || t.name != parts[i]) { match = false; break; }
				}
				if (match && fromRoot && t.parentTransform != null) match = false;
				if (match) return go;
			}
			return null;
		}

		// ---- lifetime ----

		internal override void OnDestroyObject()
		{
			if (destroyed) return;
			// children first, then own components
			foreach (Transform child in ownTransform.children.ToArray())
				child.gameObject.OnDestroyObject();
			foreach (Component c in components.ToArray())
			{
				if (c.destroyed) continue;
				c.BeforeDestroy();
			}
			foreach (Component c in components.ToArray())
				c.destroyed = true;
			Transform p = ownTransform.parentTransform;
			if (p != null) p.children.Remove(ownTransform);
			ownTransform.parentTransform = null;
			destroyed = true;
			all.Remove(this);
		}

		internal static GameObject CloneHierarchy(GameObject original)
		{
			Dictionary<Object, Object> remap = new Dictionary<Object, Object>();
			List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
			bool wasBuilding = PlayerLoop.building;
			GameObject root;
			// create the objects and components first (lifecycle deferred), then copy fields, then wake them
			PlayerLoop.building = true;
			List<MonoBehaviour> pendingBefore = PlayerLoop.TakePending();
			try
			{
				root = CloneObjects(original, null, remap, pairs);
				root.name = original.name + "(Clone)";
				foreach (KeyValuePair<Component, Component> p in pairs)
					p.Key.CopyFieldsTo(p.Value, remap);
			}
			finally
			{
				PlayerLoop.building = wasBuilding;
			}
			if (wasBuilding)
			{
				PlayerLoop.RestorePending(pendingBefore, true);
			}
			else
			{
				List<MonoBehaviour> created = PlayerLoop.TakePending();
				PlayerLoop.RestorePending(pendingBefore, false);
				PlayerLoop.WakeUp(created);
			}
			return root;
		}

		static GameObject CloneObjects(GameObject source, Transform parent, Dictionary<Object, Object> remap, List<KeyValuePair<Component, Component>> pairs)
		{
			GameObject go = new GameObject(source.name);
			go.tag = source.tag;
			go.layer = source.layer;
			go.selfActive = source.selfActive;
			remap[source] = go;
			remap[source.transform] = go.transform;
			if (parent != null) go.transform.SetParent(parent, false);
			go.transform.localPosition = source.transform.localPosition;
			go.transform.localRotation = source.transform.localRotation;
			go.transform.localScale = source.transform.localScale;
			foreach (Component c in source.components)
			{
				if (c.destroyed || c is Transform) continue;
				Component copy = c.CloneInto(go);
				remap[c] = copy;
				pairs.Add(new KeyValuePair<Component, Component>(c, copy));
			}
			foreach (Transform child in source.transform.children)
				if (!child.destroyed) CloneObjects(child.gameObject, go.transform, remap, pairs);
			return go;
		}
	}
}
