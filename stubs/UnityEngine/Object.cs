// Stand-in for the Unity engine's Object: the base of everything the engine owns. A destroyed object compares
// equal to null ("fake null"), as the game's singletons expect.
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;

		public virtual string name { get; set; }

		public static bool operator ==(Object a, Object b)
		{
			bool an = (object)a == null || a.destroyed;
			bool bn = (object)b == null || b.destroyed;
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b)
		{
			return !(a == b);
		}

		public override bool Equals(object other)
		{
			return (other == null || other is Object) && this == (Object)other;
		}

		public override int GetHashCode()
		{
			return RuntimeHelpers.GetHashCode(this);
		}

		/// <summary>Destroys a GameObject or component at the end of the frame.</summary>
		public static void Destroy(Object obj)
		{
			EngineHost.DestroyLater(obj);
		}

		/// <summary>Keeps the root of the target's hierarchy alive across level loads.</summary>
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target is Component ? ((Component)target).gameObject : target as GameObject;
			if (go == null) return;
			Transform t = go.transform;
			while ((object)t.parent != null) t = t.parent;
			t.gameObject.keep = true;
		}
	}
}
