// Stand-in for the Unity engine (assembly UnityEngine), written from the project's callers:
// the base of every engine object. A destroyed object compares equal to null and tests false.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		static int nextInstanceID = 1;

		string objectName = string.Empty;
		internal int instanceID;
		internal bool destroyed;
		internal bool markedForDestroy;

		public Object()
		{
			instanceID = nextInstanceID++;
		}

		public virtual string name
		{
			get { return objectName; }
			set { objectName = value; }
		}

		public int GetInstanceID()
		{
			return instanceID;
		}

		internal static bool IsNull(Object o)
		{
			return ReferenceEquals(o, null) || o.destroyed;
		}

		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			if (an || bn) return an && bn;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public static implicit operator bool(Object o)
		{
			return !IsNull(o);
		}

		public override bool Equals(object other)
		{
			if (other == null) return destroyed;
			return ReferenceEquals(this, other);
		}

		public override int GetHashCode()
		{
			return instanceID;
		}

		public override string ToString()
		{
			return name + " (" + GetType().FullName + ")";
		}

		// Called when the object is really destroyed (end of frame for Destroy, at once for DestroyImmediate).
		internal virtual void OnDestroyObject()
		{
			destroyed = true;
		}

		public static void Destroy(Object obj)
		{
			Destroy(obj, 0f);
		}

		public static void Destroy(Object obj, float t)
		{
			if (IsNull(obj)) return;
			PlayerLoop.ScheduleDestroy(obj, Time.time + t);
		}

		public static void DestroyImmediate(Object obj)
		{
			DestroyImmediate(obj, false);
		}

		/// <summary>
		/// allowDestroyingAssets is ignored in this stub, which destroys any object at once, unlike
		/// Unity, which refuses to destroy an asset unless the argument is true.
		/// </summary>
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
		{
			if (IsNull(obj)) return;
			obj.OnDestroyObject();
		}

		public static T Instantiate<T>(T original) where T : Object
		{
			return (T)Instantiate((Object)original);
		}

		public static T Instantiate<T>(T original, Transform parent) where T : Object
		{
			return (T)Instantiate((Object)original, parent, false);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			return (T)Instantiate((Object)original, position, rotation);
		}

		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
		{
			return (T)Instantiate((Object)original, position, rotation, parent);
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
		{
			Object clone = Instantiate(original);
			Transform t = TransformOf(clone);
			if (t != null) { t.position = position; t.rotation = rotation; }
			return clone;
		}

		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent)
		{
			Object clone = Instantiate(original, parent, false);
			Transform t = TransformOf(clone);
			if (t != null) { t.position = position; t.rotation = rotation; }
			return clone;
		}

		public static Object Instantiate(Object original, Transform parent)
		{
			return Instantiate(original, parent, false);
		}

		public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace)
		{
			Object clone = Instantiate(original);
			Transform t = TransformOf(clone);
			if (t != null && parent != null) t.SetParent(parent, instantiateInWorldSpace);
			return clone;
		}

		static Transform TransformOf(Object o)
		{
			if (o is GameObject) return ((GameObject)o).transform;
			if (o is Component) return ((Component)o).transform;
			return null;
		}

		public static Object Instantiate(Object original)
		{
			if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			if (original is Component)
			{
				Component c = (Component)original;
				GameObject goClone = (GameObject)Instantiate(c.gameObject);
				int index = c.gameObject.components.IndexOf(c);
				return goClone.components[index];
			}
			if (original is GameObject)
				return GameObject.CloneHierarchy((GameObject)original);
			Object copy = original.CloneAsset();
			copy.name = original.name + "(Clone)";
			return copy;
		}

		// Copy of a non-scene object (texture, material, mesh, ...).
		internal virtual Object CloneAsset()
		{
			Object copy = (Object)MemberwiseClone();
			copy.instanceID = nextInstanceID++;
			copy.destroyed = false;
			copy.markedForDestroy = false;
			return copy;
		}

		// ---- copying of serialized fields, as cloning a prefab does ----

		internal static bool IsSerializedField(FieldInfo f)
		{
			if (f.IsStatic || f.IsInitOnly || f.IsLiteral || f.IsNotSerialized) return false;
			if (!f.IsPublic && f.GetCustomAttributes(typeof(SerializeField), true).Length == 0) return false;
			return true;
		}

		internal static IEnumerable<FieldInfo> SerializedFields(Type t)
		{
			List<FieldInfo> fields = new List<FieldInfo>();
			for (Type tt = t; tt != null && tt != typeof(MonoBehaviour) && tt != typeof(Behaviour) && tt != typeof(Component) && tt != typeof(Object) && tt != typeof(object); tt = tt.BaseType)
				foreach (FieldInfo f in tt.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (IsSerializedField(f)) fields.Add(f);
			return fields;
		}

		internal static object CopyValue(object value, Dictionary<Object, Object> remap, int depth)
		{
			if (value == null) return null;
			if (value is Object)
			{
				Object mapped;
				if (remap.TryGetValue((Object)value, out mapped)) return mapped;
				return value;
			}
			Type t = value.GetType();
			if (t.IsPrimitive || t.IsEnum || value is string || depth > 8) return value;
			if (t.IsArray)
			{
				Array a = (Array)value;
				if (a.Rank != 1) return a.Clone();
				Array copy = Array.CreateInstance(t.GetElementType(), a.Length);
				for (int i = 0; i < a.Length; i++) copy.SetValue(CopyValue(a.GetValue(i), remap, depth + 1), i);
				return copy;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)value;
				IList copy = (IList)Activator.CreateInstance(t);
				foreach (object item in list) copy.Add(CopyValue(item, remap, depth + 1));
				return copy;
			}
			if (t.IsValueType)
			{
				if (t.Namespace == "UnityEngine") return value;
				object boxed = value;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
					if (IsSerializedField(f)) f.SetValue(boxed, CopyValue(f.GetValue(value), remap, depth + 1));
				return boxed;
			}
			if (t.IsSerializable && t.GetConstructor(Type.EmptyTypes) != null && !(value is Delegate))
			{
				object copy = Activator.CreateInstance(t, true);
				for (Type tt = t; tt != null && tt != typeof(object); tt = tt.BaseType)
					foreach (FieldInfo f in tt.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
						if (IsSerializedField(f)) f.SetValue(copy, CopyValue(f.GetValue(value), remap, depth + 1));
				return copy;
			}
			return value;
		}
	}
}
