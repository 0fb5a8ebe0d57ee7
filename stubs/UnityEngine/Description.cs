// Stand-in for the Unity engine's scene and prefab loading: builds GameObject trees from the JSON object
// descriptions (DESIGN.md section 3) and sets component fields by reflection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using LitJson;

namespace UnityEngine
{
	internal sealed class Description
	{
		static readonly Dictionary<string, Type> types = new Dictionary<string, Type>();
		static bool gameLoaded;
		const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

		readonly string file;
		readonly bool prefab;
		readonly List<GameObject> tops = new List<GameObject>();
		readonly List<Action> wiring = new List<Action>();

		Description(string file, bool prefab)
		{
			this.file = Path.GetFileName(Path.GetDirectoryName(file)) + "/" + Path.GetFileName(file);
			this.prefab = prefab;
		}

		/// <summary>Builds a clone of the template under parent (null: a root); Awake runs afterwards.</summary>
		internal static GameObject Instantiate(GameObject template, GameObject parent)
		{
			Description d = new Description(template.source, true);
			GameObject go;
			EngineHost.building++;
			try {
				go = d.Build(template.template, parent == null ? null : parent.transform, "");
				go.name = template.name + "(Clone)";
				// Every clone's local position is set to zero here. Unity's Object.Instantiate
				// keeps the prefab root's position.
				go.transform.localPosition = new Vector3(0, 0, 0);
				d.Wire();
			} finally {
				EngineHost.building--;
			}
			EngineHost.Activate(go);
			return go;
		}

		/// <summary>Builds every root of a scene file; Awake runs afterwards.</summary>
		internal static void BuildScene(string file)
		{
			Description d = new Description(file, false);
			JsonData roots = JsonMapper.ToObject(File.ReadAllText(file))["roots"];
			EngineHost.building++;
			try {
				for (int i = 0; i < roots.Count; i++) d.Build(roots[i], null, "");
				d.Wire();
			} finally {
				EngineHost.building--;
			}
			foreach (GameObject go in d.tops) EngineHost.Activate(go);
		}

		GameObject Build(JsonData node, Transform parent, string parentPath)
		{
			string name = node.ContainsKey("name") ? (string)node["name"] : "GameObject";
			string path = parentPath == "" ? name : parentPath + "/" + name;
			GameObject go = new GameObject(name, null);
			if ((object)parent != null) go.transform.SetParent(parent, false);
			if (parentPath == "") tops.Add(go);
			if (node.ContainsKey("active")) go.SetActive((bool)node["active"]);
			if (node.ContainsKey("tag")) go.tag = (string)node["tag"];
			if (node.ContainsKey("position")) go.transform.localPosition = ToVector(node["position"]);
			if (node.ContainsKey("components")) {
				JsonData comps = node["components"];
				foreach (string typeName in comps.Keys) {
					Type t = ComponentType(typeName);
					if (t == null) throw new InvalidOperationException(file + ": node '" + path + "': unknown component type " + typeName);
					Component c = t == typeof(Transform) ? go.transform : (Component)Activator.CreateInstance(t, true);
					if (c != go.transform) go.Attach(c);
					JsonData fields = comps[typeName];
					foreach (string field in fields.Keys) {
						JsonData value = fields[field];
						string where = file + ": node '" + path + "': " + typeName + "." + field;
						wiring.Add(() => {
							try {
								SetMember(c, field, value, where);
							} catch (Exception e) when (!(e is InvalidOperationException)) {
								throw new InvalidOperationException(where + ": " + e.Message, e);
							}
						});
					}
				}
			}
			if (node.ContainsKey("children")) {
				JsonData children = node["children"];
				for (int i = 0; i < children.Count; i++) Build(children[i], go.transform, path);
			}
			return go;
		}

		void Wire()
		{
			foreach (Action a in wiring) a();
		}

		void SetMember(object target, string member, JsonData value, string where)
		{
			Type type = target.GetType();
			for (Type t = type; t != null; t = t.BaseType) {
				FieldInfo f = t.GetField(member, Members);
				if (f != null) {
					f.SetValue(target, Convert(value, f.FieldType, where));
					return;
				}
			}
			PropertyInfo p = type.GetProperty(member, BindingFlags.Instance | BindingFlags.Public);
			if (p == null || !p.CanWrite) throw new InvalidOperationException(where + ": " + type.Name + " has no field or property " + member);
			p.SetValue(target, Convert(value, p.PropertyType, where));
		}

		object Convert(JsonData v, Type t, string where)
		{
			if (v == null) return null;
			if (t == typeof(GameObject)) return Resolve((string)v, where);
			if (typeof(Component).IsAssignableFrom(t)) {
				Component c = Resolve((string)v, where).GetComponent(t);
				if (c == null) throw new InvalidOperationException(where + ": object '" + (string)v + "' has no " + t.Name);
				return c;
			}
			if (typeof(Object).IsAssignableFrom(t)) return Resources.Load((string)v, t);
			if (t == typeof(Vector3) && v.IsArray) return ToVector(v);
			if (t.IsArray || t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) {
				Type e = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
				IList list = t.IsArray ? Array.CreateInstance(e, v.Count) : (IList)Activator.CreateInstance(t);
				for (int i = 0; i < v.Count; i++) {
					object item = Convert(v[i], e, where + "[" + i + "]");
					if (t.IsArray) list[i] = item; else list.Add(item);
				}
				return list;
			}
			if (t.IsEnum) return v.IsString ? Enum.Parse(t, (string)v) : Enum.ToObject(t, (int)v);
			if (v.IsObject) {
				object o = Activator.CreateInstance(t);
				foreach (string key in v.Keys) SetMember(o, key, v[key], where + "." + key);
				return o;
			}
			object raw = v.IsString ? (string)v : v.IsBoolean ? (bool)v : v.IsInt ? (int)v : v.IsLong ? (long)v : (object)(double)v;
			return System.Convert.ChangeType(raw, t, CultureInfo.InvariantCulture);
		}

		/// <summary>"" is the prefab root; otherwise a path of names from the top of the file.</summary>
		GameObject Resolve(string path, string where)
		{
			Transform t = null;
			if (prefab) {
				t = path == "" ? tops[0].transform : tops[0].transform.FindChild(path);
			} else {
				string[] parts = path.Split(new[] { '/' }, 2);
				// A scene reference is found by its path of names, first in this file's tops and
				// then in every existing root, and the first match wins. In Unity a serialized
				// reference points at one object and does not depend on names.
				GameObject top = tops.Concat(EngineHost.roots).FirstOrDefault(g => g.name == parts[0]);
				if (top != null) t = parts.Length == 1 ? top.transform : top.transform.FindChild(parts[1]);
			}
			if ((object)t == null) throw new InvalidOperationException(where + ": no object at path '" + path + "'");
			return t.gameObject;
		}

		static Vector3 ToVector(JsonData p)
		{
			return new Vector3(ToFloat(p[0]), ToFloat(p[1]), p.Count > 2 ? ToFloat(p[2]) : 0);
		}

		static float ToFloat(JsonData n)
		{
			return n.IsDouble ? (float)(double)n : n.IsLong ? (long)n : (int)n;
		}

		/// <summary>A component type by simple name, from the engine, the add-ons or the game (assembly XueLiu).</summary>
		static Type ComponentType(string name)
		{
			Type found;
			if (types.TryGetValue(name, out found)) return found;
			if (!gameLoaded) {
				gameLoaded = true;
				try {
					Assembly.Load(new AssemblyName("XueLiu"));
				} catch (FileNotFoundException) {
				}
			}
			Assembly engine = typeof(Component).Assembly;
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies()) {
				if (a != engine && !a.GetReferencedAssemblies().Any(n => n.Name == engine.GetName().Name)) continue;
				found = a.GetTypes().FirstOrDefault(x => x.Name == name && typeof(Component).IsAssignableFrom(x));
				if (found != null) break;
			}
			if (found != null) types[name] = found;
			return found;
		}
	}
}
