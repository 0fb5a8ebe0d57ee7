// Stand-in for the Unity engine's GameObject: a named node with components, an active flag and a Transform.
using System;
using System.Collections.Generic;
using LitJson;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool keep;
		internal JsonData template;
		internal string source;
		bool active = true;

		internal GameObject(string name, JsonData template)
		{
			this.name = name;
			this.template = template;
			transform = new Transform();
			Attach(transform);
			if (template == null) EngineHost.roots.Add(this);
		}

		public string tag { get; set; } = "Untagged";

		public Transform transform { get; private set; }

		public bool activeSelf { get { return active; } }

		public bool activeInHierarchy
		{
			get {
				for (Transform t = transform; (object)t != null; t = t.parent) {
					if (!t.gameObject.active || t.gameObject.template != null) return false;
				}
				return !destroyed;
			}
		}

		public void SetActive(bool value)
		{
			if (active == value) return;
			active = value;
			if (value) EngineHost.Activate(this); else EngineHost.Deactivated();
		}

		public T GetComponent<T>()
		{
			foreach (Component c in components) {
				if (!c.destroyed && c is T) return (T)(object)c;
			}
			return default(T);
		}

		internal Component GetComponent(Type type)
		{
			foreach (Component c in components) {
				if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			}
			return null;
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type componentType)
		{
			Component c = (Component)Activator.CreateInstance(componentType, true);
			Attach(c);
			EngineHost.Activate(this);
			return c;
		}

		internal void Attach(Component c)
		{
			c.go = this;
			components.Add(c);
			if (c is MonoBehaviour && template == null) EngineHost.behaviours.Add((MonoBehaviour)c);
		}

		/// <summary>Calls the parameterless method of that name on every component here and below.</summary>
		public void BroadcastMessage(string methodName)
		{
			EngineHost.Broadcast(this, methodName);
		}

		/// <summary>Finds an active object by name or by a "A/B/C" path of names.</summary>
		public static GameObject Find(string name)
		{
			return EngineHost.Find(name);
		}
	}
}
