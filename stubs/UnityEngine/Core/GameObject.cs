// Stand-in for UnityEngine (Unity engine): GameObject with active state, hierarchy, tag, layer, scene
// and its components.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal static readonly List<GameObject> s_all = new List<GameObject>();
		internal readonly List<Component> m_components = new List<Component>();
		private bool m_activeSelf = true;
		internal int m_sceneHandle;
		private Transform m_transform;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name, params Type[] components)
		{
			base.name = name;
			m_sceneHandle = SceneManager.ActiveHandle;
			s_all.Add(this);
			m_transform = (Transform)AddComponent(typeof(Transform));
			foreach (Type t in components) AddComponent(t);
		}

		public Transform transform { get { return m_transform; } }
		public GameObject gameObject { get { return this; } }
		/// <summary>
		/// Any string is accepted and compared here; Unity reports an error for a tag that is not
		/// defined in the Tag Manager.
		/// </summary>
		public string tag { get; set; } = "Untagged";
		/// <summary>
		/// Any int is kept here; Unity reports an error for a layer outside 0 to 31.
		/// </summary>
		public int layer { get; set; }
		public bool isStatic { get; set; }
		public bool activeSelf { get { return m_activeSelf; } }

		public bool activeInHierarchy
		{
			get
			{
				if (!m_activeSelf || m_destroyed) return false;
				Transform parent = m_transform?.parent;
				return (object)parent == null || parent.gameObject.activeInHierarchy;
			}
		}

		public Scene scene
		{
			get
			{
				Transform root = m_transform.root;
				return new Scene(root.gameObject.m_sceneHandle);
			}
		}

		public bool CompareTag(string t) { return tag == t; }

		public void SetActive(bool value)
		{
			if (m_activeSelf == value) return;
			List<GameObject> subtree = Subtree();
			bool[] before = subtree.Select(g => g.activeInHierarchy).ToArray();
			m_activeSelf = value;
			for (int i = 0; i < subtree.Count; i++)
			{
				bool now = subtree[i].activeInHierarchy;
				if (now != before[i]) subtree[i].ActiveChanged(now);
			}
		}

		// Awake/OnEnable when an object becomes active in the hierarchy, OnDisable when it stops being.
		internal void ActiveChanged(bool nowActive)
		{
			foreach (Component c in m_components.ToArray())
			{
				if (!Alive(c)) continue;
				if (nowActive) c.Activate();
				else c.Deactivate();
			}
		}

		internal List<GameObject> Subtree()
		{
			var list = new List<GameObject> { this };
			foreach (Transform child in m_transform.m_children.ToArray()) list.AddRange(child.gameObject.Subtree());
			return list;
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type componentType)
		{
			Component c = Component.Create(componentType, this);
			m_components.Add(c);
			foreach (object attr in componentType.GetCustomAttributes(typeof(RequireComponent), true))
				foreach (Type required in ((RequireComponent)attr).Types)
					if (required != null && GetComponent(required) == null) AddComponent(required);
			if (activeInHierarchy) c.Activate();
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type) { return m_components.FirstOrDefault(c => Alive(c) && type.IsInstanceOfType(c)); }
		public Component GetComponent(string type) { return m_components.FirstOrDefault(c => Alive(c) && c.GetType().Name == type); }
		public T[] GetComponents<T>() { return m_components.Where(c => Alive(c) && c is T).Cast<T>().ToArray(); }
		public void GetComponents<T>(List<T> results) { results.Clear(); results.AddRange(GetComponents<T>()); }
		public Component[] GetComponents(Type type) { return m_components.Where(c => Alive(c) && type.IsInstanceOfType(c)).ToArray(); }

		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }
		public Component GetComponentInChildren(Type type) { return (Component)GetComponentsInChildren(type, false).FirstOrDefault(); }
		public Component[] GetComponentsInChildren(Type type) { return GetComponentsInChildren(type, false); }
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return GetComponentsInChildren(typeof(T), includeInactive).Cast<T>().ToArray(); }
		public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) { results.Clear(); results.AddRange(GetComponentsInChildren<T>(includeInactive)); }
		public void GetComponentsInChildren<T>(List<T> results) { GetComponentsInChildren(false, results); }

		public Component[] GetComponentsInChildren(Type type, bool includeInactive)
		{
			return Subtree().Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.GetComponents(type)).ToArray();
		}

		public T GetComponentInParent<T>() { return GetComponentsInParent<T>(false).FirstOrDefault(); }
		public T[] GetComponentsInParent<T>() { return GetComponentsInParent<T>(false); }

		public T[] GetComponentsInParent<T>(bool includeInactive)
		{
			var found = new List<T>();
			for (Transform t = m_transform; (object)t != null; t = t.parent)
				if (includeInactive || t.gameObject.activeInHierarchy) found.AddRange(t.gameObject.GetComponents<T>());
			return found.ToArray();
		}

		public static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				string[] parts = name.TrimStart('/').Split(new[] { '/' }, 2);
				GameObject root = s_all.FirstOrDefault(g => Alive(g) && g.activeInHierarchy && (object)g.transform.parent == null && g.name == parts[0]);
				Transform found = root == null ? null : parts.Length > 1 ? root.transform.Find(parts[1]) : root.transform;
				return found != null && found.gameObject.activeInHierarchy ? found.gameObject : null;
			}
			return s_all.FirstOrDefault(g => Alive(g) && g.activeInHierarchy && g.name == name);
		}

		public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }
		public static GameObject FindGameObjectWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }
		public static GameObject[] FindGameObjectsWithTag(string tag) { return s_all.Where(g => Alive(g) && g.activeInHierarchy && g.tag == tag).ToArray(); }

		internal override void DestroyNow()
		{
			if (m_destroyed) return;
			foreach (Transform child in m_transform.m_children.ToArray()) child.gameObject.DestroyNow();
			bool wasActive = activeInHierarchy;
			foreach (Component c in m_components.ToArray()) c.Teardown(wasActive);
			m_transform.SetParent(null, false);
			m_destroyed = true;
			s_all.Remove(this);
		}

		internal void RemoveComponent(Component c) { m_components.Remove(c); }

		// Instantiate: a copy of the hierarchy; component fields that point into the original point into the copy.
		internal static GameObject CloneHierarchy(GameObject source, Transform parent, Vector3? position, Quaternion? rotation)
		{
			var map = new Dictionary<Object, Object>();
			GameObject clone = CopyInactive(source, map);
			clone.name = source.name + "(Clone)";
			foreach (Object copy in map.Values)
				if (copy is Component c && !(c is Transform)) c.RemapReferences(map);
			if (parent != null) clone.transform.SetParent(parent, false);
			else clone.m_sceneHandle = SceneManager.ActiveHandle;
			if (position.HasValue) clone.transform.position = position.Value;
			if (rotation.HasValue) clone.transform.rotation = rotation.Value;
			foreach (GameObject g in clone.Subtree())
			{
				g.m_activeSelf = ((GameObject)map.First(kv => kv.Value == g).Key).m_activeSelf;
			}
			foreach (GameObject g in clone.Subtree())
				if (g.activeInHierarchy) g.ActiveChanged(true);
			return clone;
		}

		private static GameObject CopyInactive(GameObject source, Dictionary<Object, Object> map)
		{
			var copy = new GameObject(source.name) { tag = source.tag, layer = source.layer };
			copy.m_activeSelf = false;
			map[source] = copy;
			Transform st = source.transform, ct = copy.transform;
			map[st] = ct;
			ct.localPosition = st.localPosition;
			ct.localRotation = st.localRotation;
			ct.localScale = st.localScale;
			foreach (Component c in source.m_components)
				if (!(c is Transform) && Alive(c)) { Component cc = c.CloneInto(copy); copy.m_components.Add(cc); map[c] = cc; }
			foreach (Transform child in st.m_children)
			{
				GameObject childCopy = CopyInactive(child.gameObject, map);
				childCopy.transform.SetParent(ct, false);
			}
			return copy;
		}
	}
}
