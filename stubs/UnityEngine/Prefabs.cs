// Stand-in for the Unity engine's prefab assets: Resources.Load<GameObject>(path) reads
// <EngineLoop.ResourcesRoot>/<path>.prefab, a plain JSON description of the prefab (not Unity's own
// format), and gives the prefab as an asset: a GameObject tree that is in no scene (never active,
// never awakened, found by no Find), which Object.Instantiate copies into the scene.
//
// A node:  { "name": "Screen", "active": true, "tag": "Untagged",
//            "components": { "SettingsView": { "field": value, ... }, "UIPanel": {} },
//            "children": [ node, ... ] }
// A component is named by its class (simple or full name). A field's value is a JSON value of the
// field's type (an asset such as an Animator's runtimeAnimatorController by its fields), or for an
// object of the hierarchy (a GameObject or a component):
//   a node           a child named after the field (or its own "name") holding the field's component
//   "a/b"            the object at that path below the prefab's root
//   {"prefab": "p"}  the prefab asset at Resources/p (a template the code instantiates)
// and for an array or list of them: a list of such values, or a number N (N blank children).
//
// What the engine's serializer does with fields a prefab leaves empty is done here too: a string
// is "", an array or list is empty, a [Serializable] class is a new instance. Beyond that, as a
// stand-in, each empty GameObject, Transform or component field of the game's own components gets a
// blank widget: the child named after the field (made when the description has none), with the
// field's component on it; a game's own component made so gets its own fields the same way. A field
// that the description sets to null, or one hidden from the editor ([HideInInspector]), stays empty.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Newtonsoft.Json.Linq;

namespace UnityEngine
{
	internal static class Prefabs
	{
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		const int MaxDepth = 3;
		static readonly Dictionary<string, Type> s_types = new Dictionary<string, Type>();
		// The fields that a description sets to null (the component, the field's name).
		static int s_loading;
		static readonly HashSet<(object, string)> s_leftEmpty = new HashSet<(object, string)>(new LeftEmptyComparer());

		class LeftEmptyComparer : IEqualityComparer<(object, string)>
		{
			public bool Equals((object, string) a, (object, string) b) { return ReferenceEquals(a.Item1, b.Item1) && a.Item2 == b.Item2; }
			public int GetHashCode((object, string) a) { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(a.Item1) ^ a.Item2.GetHashCode(); }
		}

		static string FileOf(string path)
		{
			return Path.Combine(EngineLoop.ResourcesRoot, path + ".prefab");
		}

		// The prefab at path, or null when there is none.
		internal static GameObject Load(string path)
		{
			string file = FileOf(path);
			if (!File.Exists(file))
				return null;
			JObject node = JObject.Parse(File.ReadAllText(file));
			s_loading++;
			GameObject root = Build(node, Path.GetFileName(path), null);
			root.name = Path.GetFileName(path);
			root.m_activeSelf = node.Value<bool?>("active") ?? true;
			List<Action> fill = new List<Action>();
			Fill(root, node, root, fill);
			foreach (Action f in fill)
				f();
			s_loading--;
			foreach (Component c in AllComponents(root))
				if (!IsEngine(c.GetType()))
					FillEmpty(c, c.GetType(), c.gameObject, 0);
			if (s_loading == 0)
				s_leftEmpty.Clear();
			return root;
		}

		// The objects and components of the description (fields are set once every object is there).
		static GameObject Build(JObject node, string name, GameObject parent)
		{
			// A node that lists a RectTransform is a uGUI object: that is its transform.
			JObject components = node["components"] as JObject;
			GameObject go = new GameObject(node.Value<string>("name") ?? name, components != null && components["RectTransform"] != null, true);
			go.m_activeSelf = node.Value<bool?>("active") ?? true;
			go.tag = node.Value<string>("tag") ?? "Untagged";
			if (parent != null)
				go.transform.SetParent(parent.transform, false);
			if (components != null)
				foreach (JProperty p in components.Properties())
					Add(go, TypeOf(p.Name));
			JArray children = node["children"] as JArray;
			if (children != null)
				foreach (JObject child in children)
					Build(child, "GameObject", go);
			return go;
		}

		static Component Add(GameObject go, Type type)
		{
			return go.GetComponent(type) ?? go.AddComponent(type);
		}

		static void Fill(GameObject go, JObject node, GameObject root, List<Action> fill)
		{
			JObject components = node["components"] as JObject;
			if (components != null)
				foreach (JProperty p in components.Properties())
				{
					Type type = TypeOf(p.Name);
					Component c = go.GetComponent(type);
					foreach (JProperty field in ((JObject)p.Value).Properties())
					{
						FieldInfo f = FieldOf(type, field.Name);
						JToken value = field.Value;
						if (value.Type == JTokenType.Null)
							s_leftEmpty.Add((c, f.Name));
						fill.Add(() => f.SetValue(c, Value(f.FieldType, value, f.Name, go, root)));
					}
				}
			JArray children = node["children"] as JArray;
			if (children != null)
				for (int i = 0; i < children.Count; i++)
					Fill(go.transform.m_children[i].gameObject, (JObject)children[i], root, fill);
		}

		static object Value(Type type, JToken value, string name, GameObject owner, GameObject root)
		{
			if (value.Type == JTokenType.Null)
				return null;
			if (IsSceneObject(type))
				return Reference(type, value, name, owner, root);
			Type element = ElementOf(type);
			if (element != null && IsSceneObject(element))
			{
				List<object> items = new List<object>();
				if (value.Type == JTokenType.Integer)
					for (int i = 0; i < (int)value; i++)
						items.Add(Reference(element, new JObject(), name + i, owner, root));
				else
					for (int i = 0; i < ((JArray)value).Count; i++)
						items.Add(Reference(element, value[i], name + i, owner, root));
				return Collection(type, element, items);
			}
			return value.ToObject(type);
		}

		static object Reference(Type type, JToken value, string name, GameObject owner, GameObject root)
		{
			GameObject go;
			if (value.Type == JTokenType.String)
				go = Find(root, (string)value);
			else if (value["prefab"] != null)
				go = Load((string)value["prefab"]);
			else
			{
				go = Build((JObject)value, name, owner);
				List<Action> fill = new List<Action>();
				Fill(go, (JObject)value, root, fill);
				foreach (Action f in fill)
					f();
			}
			if (go == null)
				throw new ArgumentException("prefab: no object " + value + " for " + name);
			if (type == typeof(GameObject))
				return go;
			return go.GetComponent(type) ?? Add(go, type);
		}

		static GameObject Find(GameObject root, string path)
		{
			Transform t = root.transform;
			foreach (string part in path.Split('/'))
			{
				Transform next = null;
				foreach (Transform child in t.m_children)
					if (child.name == part)
						next = child;
				if (next == null)
					return null;
				t = next;
			}
			return t.gameObject;
		}

		// What the serializer gives an empty field, and the stand-in's blank widgets.
		static void FillEmpty(object target, Type type, GameObject owner, int depth)
		{
			for (Type t = type; t != null && t != typeof(object) && !IsEngine(t); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(Fields))
				{
					if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false) || (!f.IsPublic && !f.IsDefined(typeof(SerializeField), false)))
						continue;
					if (f.GetValue(target) != null || s_leftEmpty.Contains((target, f.Name)))
						continue;
					Type ft = f.FieldType;
					Type element = ElementOf(ft);
					if (ft == typeof(string))
						f.SetValue(target, "");
					else if (element != null && (IsObjectType(element) || element.IsValueType || element == typeof(string) || IsSerializableClass(element)))
						f.SetValue(target, Collection(ft, element, new List<object>()));
					else if (IsSerializableClass(ft) && depth < MaxDepth)
					{
						object value = Activator.CreateInstance(ft, true);
						FillEmpty(value, ft, owner, depth + 1);
						f.SetValue(target, value);
					}
					else if (owner != null && depth < MaxDepth && Widget(ft) && !f.IsDefined(typeof(HideInInspector), false))
						f.SetValue(target, BlankWidget(ft, f.Name, owner, depth));
				}
		}

		static bool Widget(Type t)
		{
			return t == typeof(GameObject) || (typeof(Component).IsAssignableFrom(t) && !t.IsAbstract
				&& t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour));
		}

		static object BlankWidget(Type type, string name, GameObject owner, int depth)
		{
			GameObject go = Find(owner, name);
			bool made = go == null;
			if (made)
			{
				go = new GameObject(name, type == typeof(RectTransform), true);
				go.transform.SetParent(owner.transform, false);
			}
			if (type == typeof(GameObject))
				return go;
			Component c = go.GetComponent(type);
			if (c == null)
			{
				c = Add(go, type);
				if (!IsEngine(type))
					FillEmpty(c, type, go, depth + 1);
			}
			return c;
		}

		static IEnumerable<Component> AllComponents(GameObject go)
		{
			foreach (Component c in go.m_components.ToArray())
				yield return c;
			foreach (Transform child in go.transform.m_children.ToArray())
				foreach (Component c in AllComponents(child.gameObject))
					yield return c;
		}

		static bool IsObjectType(Type t) { return typeof(Object).IsAssignableFrom(t); }

		// An object of the hierarchy (any other engine object, e.g. an animator's controller, is an
		// asset described by its fields).
		static bool IsSceneObject(Type t) { return t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t); }

		static bool IsEngine(Type t) { return t.Assembly == typeof(Object).Assembly; }

		static bool IsSerializableClass(Type t)
		{
			return t.IsClass && !t.IsAbstract && t.IsDefined(typeof(SerializableAttribute), false) && !t.IsGenericType
				&& !(t.Namespace ?? "").StartsWith("System", StringComparison.Ordinal) && t.GetConstructor(Type.EmptyTypes) != null;
		}

		static Type ElementOf(Type t)
		{
			if (t.IsArray)
				return t.GetElementType();
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
				return t.GetGenericArguments()[0];
			return null;
		}

		static object Collection(Type type, Type element, List<object> items)
		{
			if (type.IsArray)
			{
				Array array = Array.CreateInstance(element, items.Count);
				for (int i = 0; i < items.Count; i++)
					array.SetValue(items[i], i);
				return array;
			}
			IList list = (IList)Activator.CreateInstance(type);
			foreach (object item in items)
				list.Add(item);
			return list;
		}

		static FieldInfo FieldOf(Type type, string name)
		{
			for (Type t = type; t != null; t = t.BaseType)
			{
				FieldInfo f = t.GetField(name, Fields);
				if (f != null)
					return f;
			}
			throw new ArgumentException("prefab: " + type.Name + " has no field " + name);
		}

		// A component class by its full or simple name, in any loaded assembly.
		static Type TypeOf(string name)
		{
			Type found;
			if (s_types.TryGetValue(name, out found))
				return found;
			foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
			{
				Type[] types;
				try { types = a.GetTypes(); }
				catch (ReflectionTypeLoadException e) { types = e.Types; }
				foreach (Type t in types)
					if (t != null && typeof(Component).IsAssignableFrom(t) && (t.FullName == name || t.Name == name))
					{
						if (found != null && found != t)
							throw new ArgumentException("prefab: component " + name + " is ambiguous (" + found.FullName + ", " + t.FullName + ")");
						found = t;
					}
			}
			if (found == null)
				throw new ArgumentException("prefab: no component class " + name);
			s_types[name] = found;
			return found;
		}
	}
}
