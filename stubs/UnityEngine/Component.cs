// Stand-in for the Unity engine (assembly UnityEngine), written from the project's callers:
// Component (a part of a GameObject) and Behaviour (a component that can be enabled).
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject ownerObject;

		public Component()
		{
			// AddComponent sets this before it runs the constructor, so field initialisers see their object
			GameObject owner = GameObject.constructingFor;
			GameObject.constructingFor = null;
			// A component made with new outside AddComponent stays without a game object here, and
			// no warning is logged. Unity, by contrast, warns when a MonoBehaviour is created with
			// new.
			if (owner != null) owner.Attach(this);
		}

		public GameObject gameObject
		{
			get { return ownerObject; }
		}

		public Transform transform
		{
			get { return ownerObject != null ? ownerObject.transform : null; }
		}

		public override string name
		{
			get { return ownerObject != null ? ownerObject.name : base.name; }
			set { if (ownerObject != null) ownerObject.name = value; else base.name = value; }
		}

		public string tag
		{
			get { return ownerObject.tag; }
			set { ownerObject.tag = value; }
		}

		public T GetComponent<T>() { return ownerObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return ownerObject.GetComponent(type); }
		public T[] GetComponents<T>() { return ownerObject.GetComponents<T>(); }
		public Component[] GetComponents(Type type) { return ownerObject.GetComponents(type); }
		public T GetComponentInChildren<T>() { return ownerObject.GetComponentInChildren<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive) { return ownerObject.GetComponentInChildren<T>(includeInactive); }
		public Component GetComponentInChildren(Type type) { return ownerObject.GetComponentInChildren(type); }
		public T[] GetComponentsInChildren<T>() { return ownerObject.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return ownerObject.GetComponentsInChildren<T>(includeInactive); }
		public Component[] GetComponentsInChildren(Type type) { return ownerObject.GetComponentsInChildren(type); }
		public Component[] GetComponentsInChildren(Type type, bool includeInactive) { return ownerObject.GetComponentsInChildren(type, includeInactive); }
		public T GetComponentInParent<T>() { return ownerObject.GetComponentInParent<T>(); }
		public Component GetComponentInParent(Type type) { return ownerObject.GetComponentInParent(type); }

		internal override void OnDestroyObject()
		{
			if (destroyed) return;
			if (this is Transform && ownerObject != null && !ownerObject.destroyed)
			{
				Debug.LogError("Can't destroy Transform component of '" + ownerObject.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead.");
				return;
			}
			BeforeDestroy();
			base.OnDestroyObject();
			if (ownerObject != null) ownerObject.components.Remove(this);
		}

		// OnDisable/OnDestroy for behaviours, cleanup for others
		internal virtual void BeforeDestroy()
		{
		}

		internal virtual Component CloneInto(GameObject target)
		{
			return target.AddComponentForClone(GetType());
		}

		// Copies the state into a clone made by Instantiate: the serialized fields of project
		// components (deep, references inside the cloned hierarchy remapped), all fields of engine components.
		internal void CopyFieldsTo(Component target, Dictionary<Object, Object> remap)
		{
			Type t = GetType();
			bool engine = t.Assembly == typeof(Component).Assembly;
			for (Type tt = t; tt != null && tt != typeof(MonoBehaviour) && tt != typeof(Behaviour) && tt != typeof(Component); tt = tt.BaseType)
			{
				foreach (FieldInfo f in tt.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsStatic || f.IsLiteral) continue;
					object value = f.GetValue(this);
					if (engine)
					{
						Object mapped;
						if (value is Object && remap.TryGetValue((Object)value, out mapped)) value = mapped;
						// arrays of its own (a renderer's materials), not shared with the original
						if (value is Array) value = CopyValue(value, remap, 8);
						f.SetValue(target, value);
					}
					else if (IsSerializedField(f))
					{
						f.SetValue(target, CopyValue(value, remap, 0));
					}
				}
			}
			if (this is Behaviour) ((Behaviour)target).enabled = ((Behaviour)this).enabled;
		}
	}

	public class Behaviour : Component
	{
		bool behaviourEnabled = true;

		public bool enabled
		{
			get { return behaviourEnabled; }
			set
			{
				if (behaviourEnabled == value) return;
				behaviourEnabled = value;
				OnEnabledChanged();
			}
		}

		public bool isActiveAndEnabled
		{
			get { return !destroyed && behaviourEnabled && ownerObject != null && ownerObject.activeInHierarchy; }
		}

		internal virtual void OnEnabledChanged()
		{
		}
	}
}
