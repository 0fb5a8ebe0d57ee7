// Stand-in only: the host side of the stand-in engine, used by the stand-in player and the tests. It loads
// scenes, runs frames (Start, Update, Invokes, coroutines, end-of-frame destroys and level loads), delivers
// clicks and writes the object tree as text. Script exceptions are printed and counted, never thrown.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
	public static class EngineHost
	{
		internal static readonly List<GameObject> roots = new List<GameObject>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<Coroutine> routines = new List<Coroutine>();
		internal static readonly List<Invocation> invokes = new List<Invocation>();
		internal static readonly List<Object> doomed = new List<Object>();
		static readonly Dictionary<Tuple<Type, string>, MethodInfo> methods = new Dictionary<Tuple<Type, string>, MethodInfo>();
		internal static string pendingLevel;
		internal static int building;
		static double now;
		static int frame;

		static EngineHost()
		{
			Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
		}

		/// <summary>The folder holding Resources/ and Scenes/.</summary>
		public static string Root { get; set; } = Directory.GetCurrentDirectory();

		/// <summary>What Application.persistentDataPath gives.</summary>
		public static string DataPath { get; set; } = Path.Combine(Path.GetTempPath(), "xueliu-data");

		/// <summary>Script exceptions caught since the start or the last Reset.</summary>
		public static int Errors { get; private set; }

		/// <summary>Destroys every root not kept by DontDestroyOnLoad, then builds Scenes/&lt;name&gt;.json.</summary>
		public static void LoadScene(string name)
		{
			foreach (GameObject go in roots.ToArray()) {
				if (!go.keep) DestroyNow(go);
			}
			Description.BuildScene(Path.Combine(Root, "Scenes", name + ".json"));
		}

		/// <summary>One frame: Start where due, Update, due Invokes, coroutines, then destroys and a pending level.</summary>
		public static void Frame(float deltaTime)
		{
			Time.deltaTime = deltaTime;
			now += deltaTime;
			frame++;
			for (int i = 0; i < behaviours.Count; i++) {
				MonoBehaviour b = behaviours[i];
				if (b.awoken && !b.started && !b.destroyed && b.gameObject.activeInHierarchy) {
					b.started = true;
					Call(b, "Start");
				}
			}
			int count = behaviours.Count;
			for (int i = 0; i < count; i++) {
				MonoBehaviour b = behaviours[i];
				if (b.started && !b.destroyed && b.gameObject.activeInHierarchy) Call(b, "Update");
			}
			foreach (Invocation inv in invokes.ToArray()) {
				if (!invokes.Contains(inv) || inv.frame == frame || now + 1e-4 < inv.at) continue;
				if (inv.rate < 0) invokes.Remove(inv); else inv.at += inv.rate;
				Call(inv.owner, inv.method);
			}
			foreach (Coroutine c in routines.ToArray()) {
				if (!c.done && c.frame < frame && now + 1e-4 >= c.resumeAt && (c.waitFor == null || c.waitFor.done)) Step(c);
			}
			routines.RemoveAll(c => c.done);
			while (doomed.Count > 0) {
				Object[] list = doomed.ToArray();
				doomed.Clear();
				foreach (Object o in list) DestroyNow(o);
			}
			behaviours.RemoveAll(b => b.destroyed);
			if (pendingLevel != null) {
				string level = pendingLevel;
				pendingLevel = null;
				LoadScene(level);
			}
		}

		/// <summary>A touch on an active object: its UIEventListener.onClick, then the "OnClick" message.
		/// Nothing happens when the object is inactive or its BoxCollider is disabled.</summary>
		public static void Click(GameObject go)
		{
			if (go == null || !go.activeInHierarchy) return;
			BoxCollider box = go.GetComponent<BoxCollider>();
			if (box != null && !box.enabled) return;
			UIEventListener l = go.GetComponent<UIEventListener>();
			if (l != null && l.onClick != null) Guard(() => l.onClick(go));
			foreach (Component c in go.components.ToArray()) Call(c, "OnClick");
		}

		/// <summary>Clicks the active object at that path; false when there is none.</summary>
		public static bool Click(string path)
		{
			GameObject go = GameObject.Find(path);
			if (go == null) return false;
			Click(go);
			return true;
		}

		/// <summary>Drags the item's UIDragDropItem onto surface; the drop happens in its next Update.</summary>
		public static void Drag(GameObject item, GameObject surface)
		{
			UIDragDropItem d = item.GetComponent<UIDragDropItem>();
			d.dropSurface = surface;
			d.dropPending = true;
		}

		/// <summary>Every root's tree as text.</summary>
		public static string Show()
		{
			StringBuilder sb = new StringBuilder();
			foreach (GameObject go in roots) Show(go, 0, sb);
			return sb.ToString();
		}

		/// <summary>One line per object, indented by depth: name, (inactive), "label", [sprite], w=width, @x,y.</summary>
		public static string Show(GameObject root)
		{
			StringBuilder sb = new StringBuilder();
			Show(root, 0, sb);
			return sb.ToString();
		}

		/// <summary>Destroys everything at once and forgets all engine state (for tests).</summary>
		public static void Reset()
		{
			foreach (GameObject go in roots.ToArray()) DestroyNow(go);
			roots.Clear();
			behaviours.Clear();
			routines.Clear();
			invokes.Clear();
			doomed.Clear();
			Resources.cache.Clear();
			PlayerPrefs.prefs = null;
			pendingLevel = null;
			now = 0;
			frame = 0;
			Time.deltaTime = 0;
			Errors = 0;
		}

		static void Show(GameObject go, int depth, StringBuilder sb)
		{
			sb.Append(' ', depth * 2).Append(go.name);
			if (!go.activeSelf) sb.Append(" (inactive)");
			UILabel label = go.GetComponent<UILabel>();
			if (label != null && label.text != null) sb.Append(" \"").Append(label.text).Append('"');
			UISprite sprite = go.GetComponent<UISprite>();
			if (sprite != null && !string.IsNullOrEmpty(sprite.spriteName)) sb.Append(" [").Append(sprite.spriteName).Append(']');
			UIWidget w = go.GetComponent<UIWidget>();
			if (w != null && w.width != 0) sb.Append(" w=").Append(w.width);
			Vector3 p = go.transform.localPosition;
			if (p.x != 0 || p.y != 0) sb.Append(" @").Append(p.x.ToString(CultureInfo.InvariantCulture)).Append(',').Append(p.y.ToString(CultureInfo.InvariantCulture));
			sb.Append('\n');
			foreach (Transform t in go.transform.children) Show(t.gameObject, depth + 1, sb);
		}

		internal static GameObject Instantiate(GameObject template, GameObject parent)
		{
			return Description.Instantiate(template, parent);
		}

		/// <summary>Runs Awake on the components below go that are now active and have not had it.</summary>
		internal static void Activate(GameObject go)
		{
			if (building > 0 || !go.activeInHierarchy) return;
			foreach (Component c in go.components.ToArray()) {
				MonoBehaviour b = c as MonoBehaviour;
				if (b == null || b.awoken || !go.activeInHierarchy) continue;
				b.awoken = true;
				Call(b, "Awake");
			}
			foreach (Transform t in go.transform.children.ToArray()) Activate(t.gameObject);
		}

		/// <summary>Coroutines stop when their object goes inactive.</summary>
		internal static void Deactivated()
		{
			foreach (Coroutine c in routines) {
				if (!c.owner.gameObject.activeInHierarchy) c.done = true;
			}
		}

		internal static void Broadcast(GameObject go, string method)
		{
			if (!go.activeInHierarchy) return;
			foreach (Component c in go.components.ToArray()) Call(c, method);
			foreach (Transform t in go.transform.children.ToArray()) Broadcast(t.gameObject, method);
		}

		internal static GameObject Find(string path)
		{
			string[] parts = path.Split('/');
			foreach (GameObject go in roots.ToArray()) {
				GameObject found = Find(go, parts);
				if (found != null) return found;
			}
			return null;
		}

		static GameObject Find(GameObject go, string[] parts)
		{
			if (!go.activeSelf || go.destroyed) return null;
			if (go.name == parts[parts.Length - 1]) {
				Transform t = go.transform.parent;
				int i = parts.Length - 2;
				for (; i >= 0 && parts[i] != "" && (object)t != null && t.gameObject.name == parts[i]; i--) t = t.parent;
				if (i < 0 || i == 0 && parts[0] == "" && (object)t == null) return go;
			}
			foreach (Transform c in go.transform.children) {
				GameObject found = Find(c.gameObject, parts);
				if (found != null) return found;
			}
			return null;
		}

		internal static void AddInvoke(MonoBehaviour owner, string method, float time, float rate)
		{
			invokes.Add(new Invocation { owner = owner, method = method, at = now + time, rate = rate, frame = frame });
		}

		/// <summary>Advances a coroutine to its next yield.</summary>
		internal static void Step(Coroutine c)
		{
			if (c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) {
				c.done = true;
				return;
			}
			try {
				while (true) {
					if (!c.stack.Peek().MoveNext()) {
						c.stack.Pop();
						if (c.stack.Count == 0) {
							c.done = true;
							return;
						}
						continue;
					}
					object y = c.stack.Peek().Current;
					c.frame = frame;
					c.resumeAt = y is WaitForSeconds ? now + ((WaitForSeconds)y).seconds : 0;
					c.waitFor = y as Coroutine;
					if (!(y is System.Collections.IEnumerator)) return;
					c.stack.Push((System.Collections.IEnumerator)y);
				}
			} catch (Exception e) {
				c.done = true;
				Report(e);
			}
		}

		internal static void DestroyLater(Object o)
		{
			if (o != null && !doomed.Contains(o)) doomed.Add(o);
		}

		internal static void DestroyNow(Object o)
		{
			if (o == null) return;
			Component comp = o as Component;
			if (comp is Transform) o = comp.gameObject;
			else if ((object)comp != null) {
				Kill(comp);
				comp.gameObject.components.Remove(comp);
				return;
			}
			GameObject go = o as GameObject;
			if ((object)go == null) {
				o.destroyed = true;
				return;
			}
			foreach (Component c in go.components.ToArray()) Kill(c);
			foreach (Transform t in go.transform.children.ToArray()) DestroyNow(t.gameObject);
			if ((object)go.transform.parentT != null) go.transform.parentT.children.Remove(go.transform);
			roots.Remove(go);
			go.destroyed = true;
		}

		static void Kill(Component c)
		{
			MonoBehaviour b = c as MonoBehaviour;
			if ((object)b != null && b.awoken && !b.destroyed) Call(b, "OnDestroy");
			c.destroyed = true;
			invokes.RemoveAll(i => ReferenceEquals(i.owner, c));
			foreach (Coroutine r in routines) {
				if (ReferenceEquals(r.owner, c)) r.done = true;
			}
		}

		/// <summary>Calls the parameterless method of that name (private or inherited) if the type has one.</summary>
		internal static void Call(Component target, string method)
		{
			Tuple<Type, string> key = Tuple.Create(target.GetType(), method);
			MethodInfo m;
			if (!methods.TryGetValue(key, out m)) {
				for (Type t = key.Item1; m == null && t != null; t = t.BaseType) {
					m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				}
				methods[key] = m;
			}
			if (m != null) Guard(() => m.Invoke(target, null));
		}

		static void Guard(Action a)
		{
			try {
				a();
			} catch (Exception e) {
				Report(e is TargetInvocationException && e.InnerException != null ? e.InnerException : e);
			}
		}

		static void Report(Exception e)
		{
			Errors++;
			Console.Out.WriteLine("Exception: " + e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace);
			Console.Out.Flush();
		}
	}

	internal sealed class Invocation
	{
		internal MonoBehaviour owner;
		internal string method;
		internal double at;
		internal float rate;
		internal int frame;
	}
}
