// Stand-in for the Unity engine's Component, Transform and BoxCollider.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Component : Object
	{
		internal GameObject go;

		public GameObject gameObject { get { return go; } }

		public Transform transform { get { return go.transform; } }

		public override string name { get { return go.name; } set { go.name = value; } }

		public T GetComponent<T>()
		{
			return go.GetComponent<T>();
		}
	}

	/// <summary>Position and place in the hierarchy. Positions ignore rotation and scale.</summary>
	public class Transform : Component
	{
		internal Transform parentT;
		internal readonly List<Transform> children = new List<Transform>();

		public Vector3 localPosition { get; set; }

		public Quaternion localRotation { get; set; } = new Quaternion(0, 0, 0, 1);

		public Vector3 localScale { get; set; } = new Vector3(1, 1, 1);

		public Vector3 position
		{
			get { return (object)parentT == null ? localPosition : parentT.position + localPosition; }
			set { localPosition = (object)parentT == null ? value : value - parentT.position; }
		}

		/// <summary>
		/// Read-only in this stub, whereas Unity's Transform.rotation can also be set.
		/// </summary>
		public Quaternion rotation
		{
			get { return (object)parentT == null ? localRotation : parentT.rotation * localRotation; }
		}

		/// <summary>Re-parents, keeping the world position.</summary>
		public Transform parent
		{
			get { return parentT; }
			set { SetParent(value, true); }
		}

		internal void SetParent(Transform p, bool keepWorld)
		{
			Vector3 world = position;
			if ((object)parentT != null) parentT.children.Remove(this);
			else EngineHost.roots.Remove(go);
			parentT = p;
			if ((object)p != null) p.children.Add(this);
			else if (go.template == null && !go.destroyed) EngineHost.roots.Add(go);
			if (keepWorld) position = world;
			EngineHost.Activate(go);
		}

		public int childCount { get { return children.Count; } }

		public Transform GetChild(int index)
		{
			return children[index];
		}

		/// <summary>Direct child by name (inactive ones too); "A/B" walks down.</summary>
		public Transform FindChild(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/')) {
				t = t.children.Find(c => c.go.name == part);
				if ((object)t == null) return null;
			}
			return t;
		}
	}

	public class BoxCollider : Component
	{
		/// <summary>Whether the collider takes touches.</summary>
		public bool enabled { get; set; } = true;
	}
}
