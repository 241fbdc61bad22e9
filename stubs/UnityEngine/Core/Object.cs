// Stand-in for UnityEngine (Unity engine): the base of every engine object, with Unity's rule that a
// destroyed object compares equal to null and is false in `if (obj)`.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public class Object
	{
		private static int s_nextInstanceID = 1;
		private readonly int m_instanceID = s_nextInstanceID++;
		private string m_name = "";
		internal bool m_destroyed;

		public string name
		{
			get { return NameGet(); }
			set { NameSet(value); }
		}

		internal virtual string NameGet() { return m_name; }
		internal virtual void NameSet(string value) { m_name = value; }

		public HideFlags hideFlags { get; set; }

		public int GetInstanceID() { return m_instanceID; }

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public override bool Equals(object other) { return other is Object o ? this == o : other == null && !Alive(this); }
		public override int GetHashCode() { return m_instanceID; }

		internal static bool Alive(Object o) { return (object)o != null && !o.m_destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			if ((object)a == (object)b) return true;
			if ((object)a == null) return !Alive(b);
			if ((object)b == null) return !Alive(a);
			return false;
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static implicit operator bool(Object o) { return Alive(o); }

		// Unity destroys after the current frame's updates; the player loop carries it out.
		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (!Alive(obj)) return;
			PlayerLoop.QueueDestroy(obj, t);
		}

		public static void DestroyImmediate(Object obj) { DestroyImmediate(obj, false); }
		public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
		{
			if (!Alive(obj)) return;
			obj.DestroyNow();
		}

		internal virtual void DestroyNow() { m_destroyed = true; }

		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Instantiate((Object)original, parent); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Instantiate((Object)original, position, rotation); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object { return (T)Instantiate((Object)original, position, rotation, parent); }

		public static Object Instantiate(Object original) { return Clone(original, null, null, null); }
		public static Object Instantiate(Object original, Transform parent) { return Clone(original, parent, null, null); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) { return Clone(original, null, position, rotation); }
		public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) { return Clone(original, parent, position, rotation); }

		private static Object Clone(Object original, Transform parent, Vector3? position, Quaternion? rotation)
		{
			if (!Alive(original)) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject sourceGo = original as GameObject ?? (original as Component)?.gameObject;
			if (sourceGo == null)
			{
				// A shallow copy, so reference fields are shared with the original; Unity's
				// Instantiate copies serialized fields into the new object.
				Object copy = (Object)original.MemberwiseClone();
				copy.ResetIdentity(original.name + "(Clone)");
				return copy;
			}
			GameObject clone = GameObject.CloneHierarchy(sourceGo, parent, position, rotation);
			if (original is GameObject) return clone;
			int index = Array.IndexOf(sourceGo.GetComponents<Component>(), (Component)original);
			return clone.GetComponents<Component>()[index];
		}

		internal Object ShallowCopy() { return (Object)MemberwiseClone(); }

		internal void ResetIdentity(string newName)
		{
			typeof(Object).GetField("m_instanceID", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(this, s_nextInstanceID++);
			m_name = newName;
			m_destroyed = false;
		}

		public static T FindObjectOfType<T>() where T : Object { return FindObjectsOfType<T>().FirstOrDefault(); }
		public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }
		public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }

		// Like Unity: only objects of active GameObjects (and enabled behaviours are not required).
		public static Object[] FindObjectsOfType(Type type)
		{
			var found = new List<Object>();
			foreach (GameObject go in GameObject.s_all.ToArray())
			{
				if (!Alive(go) || !go.activeInHierarchy) continue;
				if (type.IsInstanceOfType(go)) found.Add(go);
				foreach (Component c in go.m_components)
					if (Alive(c) && type.IsInstanceOfType(c)) found.Add(c);
			}
			// Unity hands back an array of the requested type, so callers may cast it.
			Array typed = Array.CreateInstance(type, found.Count);
			for (int i = 0; i < found.Count; i++) typed.SetValue(found[i], i);
			return (Object[])typed;
		}
	}

	public enum HideFlags
	{
		None = 0,
		HideInHierarchy = 1,
		HideInInspector = 2,
		DontSaveInEditor = 4,
		NotEditable = 8,
		DontSaveInBuild = 16,
		DontUnloadUnusedAsset = 32,
		DontSave = 52,
		HideAndDontSave = 61
	}
}
