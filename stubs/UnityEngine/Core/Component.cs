// Stand-in for UnityEngine (Unity engine): Component, Behaviour and MonoBehaviour, with the messages
// (Awake, OnEnable, Start, Update, ..., OnDestroy) that the player loop sends them, and coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public class Component : Object
	{
		[ThreadStatic] private static GameObject s_owner;
		private GameObject m_gameObject;
		internal bool m_awoken;

		public Component() { m_gameObject = s_owner; s_owner = null; }

		internal static Component Create(Type type, GameObject owner)
		{
			if (!typeof(Component).IsAssignableFrom(type) || type.IsAbstract)
				throw new ArgumentException("AddComponent asking for invalid type " + type.Name);
			s_owner = owner;
			try
			{
				if (type.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null)
					return (Component)Activator.CreateInstance(type, true);
				// A script with only constructors that take arguments: Unity still creates it, so the
				// nearest base's parameterless constructor runs on a bare instance.
				object bare = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(type);
				Type t = type.BaseType;
				ConstructorInfo ctor;
				while ((ctor = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null)) == null) t = t.BaseType;
				ctor.Invoke(bare, null);
				return (Component)bare;
			}
			catch (TargetInvocationException e) { throw e.InnerException; }
			finally { s_owner = null; }
		}

		internal Component CloneInto(GameObject owner)
		{
			// Every field is copied and shared by reference; Unity copies only serialized fields,
			// deep-copying serialized lists and classes.
			Component copy = (Component)ShallowCopy();
			copy.ResetIdentity("");
			copy.m_gameObject = owner;
			copy.m_awoken = false;
			copy.ResetCopiedState();
			return copy;
		}

		internal virtual void ResetCopiedState() { }

		internal void RemapReferences(Dictionary<Object, Object> map)
		{
			// Only fields typed as Object are remapped; Unity also remaps references held in
			// arrays, lists and serialized nested classes.
			for (Type t = GetType(); t != typeof(MonoBehaviour) && t != typeof(Component) && t != null; t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (typeof(Object).IsAssignableFrom(f.FieldType) && f.GetValue(this) is Object o && map.TryGetValue(o, out Object mapped))
						f.SetValue(this, mapped);
		}

		internal override string NameGet() { return m_gameObject != null ? m_gameObject.name : base.NameGet(); }
		internal override void NameSet(string value) { if (m_gameObject != null) m_gameObject.name = value; else base.NameSet(value); }

		public GameObject gameObject { get { return m_gameObject; } }
		public Transform transform { get { return m_gameObject.transform; } }
		public string tag { get { return m_gameObject.tag; } set { m_gameObject.tag = value; } }
		public bool CompareTag(string t) { return m_gameObject.CompareTag(t); }

		public T GetComponent<T>() { return m_gameObject.GetComponent<T>(); }
		public Component GetComponent(Type type) { return m_gameObject.GetComponent(type); }
		public T[] GetComponents<T>() { return m_gameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>() { return m_gameObject.GetComponentInChildren<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive) { return m_gameObject.GetComponentInChildren<T>(includeInactive); }
		public T[] GetComponentsInChildren<T>() { return m_gameObject.GetComponentsInChildren<T>(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return m_gameObject.GetComponentsInChildren<T>(includeInactive); }
		public void GetComponentsInChildren<T>(List<T> results) { m_gameObject.GetComponentsInChildren(results); }
		public void GetComponentsInChildren<T>(bool includeInactive, List<T> results) { m_gameObject.GetComponentsInChildren(includeInactive, results); }
		public T GetComponentInParent<T>() { return m_gameObject.GetComponentInParent<T>(); }
		public T[] GetComponentsInParent<T>() { return m_gameObject.GetComponentsInParent<T>(); }
		public T[] GetComponentsInParent<T>(bool includeInactive) { return m_gameObject.GetComponentsInParent<T>(includeInactive); }

		internal virtual void Activate() { }
		internal virtual void Deactivate() { }
		internal virtual void Teardown(bool wasActive) { m_destroyed = true; }

		internal override void DestroyNow()
		{
			if (m_destroyed) return;
			// Destroying a Transform takes its whole game object here; Unity refuses and logs an
			// error instead.
			if (this is Transform) { m_gameObject.DestroyNow(); return; }
			Teardown(m_gameObject.activeInHierarchy);
			m_gameObject.RemoveComponent(this);
		}
	}

	public class Behaviour : Component
	{
		private bool m_enabled = true;
		internal bool m_enableSent;

		public bool enabled
		{
			get { return m_enabled; }
			set
			{
				if (m_enabled == value) return;
				m_enabled = value;
				if (!m_awoken || !gameObject.activeInHierarchy) return;
				if (value) SendEnable();
				else SendDisable();
			}
		}

		public bool isActiveAndEnabled { get { return m_enabled && m_awoken && gameObject.activeInHierarchy; } }

		internal override void ResetCopiedState() { m_enableSent = false; }

		internal override void Activate()
		{
			if (!m_awoken)
			{
				m_awoken = true;
				Messages.Send(this, "Awake");
				if (m_destroyed || !gameObject.activeInHierarchy) return;
			}
			if (m_enabled) SendEnable();
		}

		internal override void Deactivate()
		{
			if (m_enabled) SendDisable();
		}

		internal virtual void SendEnable()
		{
			if (m_enableSent) return;
			m_enableSent = true;
			Messages.Send(this, "OnEnable");
		}

		internal virtual void SendDisable()
		{
			if (!m_enableSent) return;
			m_enableSent = false;
			Messages.Send(this, "OnDisable");
		}

		internal override void Teardown(bool wasActive)
		{
			if (wasActive && m_enableSent) SendDisable();
			m_destroyed = true;
			if (m_awoken) Messages.Send(this, "OnDestroy");
		}
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool m_started;
		internal readonly List<Coroutine> m_coroutines = new List<Coroutine>();

		public MonoBehaviour() { PlayerLoop.Register(this); }

		internal override void ResetCopiedState()
		{
			base.ResetCopiedState();
			m_started = false;
			typeof(MonoBehaviour).GetField("m_coroutines", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(this, new List<Coroutine>());
			PlayerLoop.Register(this);
		}

		public bool useGUILayout { get; set; }

		public static void print(object message) { Debug.Log(message); }

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			if (routine == null) throw new NullReferenceException("routine is null");
			if (!gameObject.activeInHierarchy)
			{
				Debug.LogError("Coroutine couldn't be started because the the game object '" + name + "' is inactive!");
				return null;
			}
			var co = new Coroutine(this, routine);
			m_coroutines.Add(co);
			PlayerLoop.AddCoroutine(co);
			co.Advance();
			return co;
		}

		public Coroutine StartCoroutine(string methodName)
		{
			MethodInfo m = Messages.Find(GetType(), methodName, 0);
			return m == null ? null : StartCoroutine((IEnumerator)m.Invoke(this, null));
		}

		public void StopCoroutine(Coroutine routine) { if (routine != null) routine.Stop(); }
		public void StopCoroutine(IEnumerator routine) { foreach (Coroutine c in m_coroutines.ToArray()) if (c.Root == routine) c.Stop(); }
		public void StopAllCoroutines() { foreach (Coroutine c in m_coroutines.ToArray()) c.Stop(); }

		internal override void Deactivate()
		{
			base.Deactivate();
			StopAllCoroutines();
		}

		internal override void Teardown(bool wasActive)
		{
			StopAllCoroutines();
			base.Teardown(wasActive);
		}
	}

	// Finds and calls the engine messages a script declares, of any visibility, as Unity does; an
	// exception thrown by a message is logged and the loop goes on.
	internal static class Messages
	{
		private static readonly Dictionary<(Type, string, int), MethodInfo> s_cache = new Dictionary<(Type, string, int), MethodInfo>();

		internal static MethodInfo Find(Type type, string name, int argCount)
		{
			var key = (type, name, argCount);
			if (s_cache.TryGetValue(key, out MethodInfo found)) return found;
			for (Type t = type; found == null && t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length == argCount && !m.IsAbstract) { found = m; break; }
			s_cache[key] = found;
			return found;
		}

		internal static bool Has(Component c, string name) { return Find(c.GetType(), name, 0) != null; }

		internal static object Send(Component c, string name, params object[] args)
		{
			MethodInfo m = Find(c.GetType(), name, args.Length);
			if (m == null) return null;
			try
			{
				object result = m.Invoke(c, args);
				if (result is IEnumerator routine && c is MonoBehaviour mb && mb.gameObject.activeInHierarchy) mb.StartCoroutine(routine);
				return result;
			}
			catch (TargetInvocationException e)
			{
				Debug.LogException(e.InnerException);
				return null;
			}
		}
	}
}
