// Stand-in for the Unity engine (UnityEngine.Object.Instantiate): copies a GameObject with its
// children and components. Fields are copied as the engine's serializer would: public and
// [SerializeField] fields of types it can serialize (numbers, strings, enums, engine structs,
// object references, arrays and List<> of those, [Serializable] classes copied member by member);
// private unmarked fields keep the values the component's constructor gave them. Built-in engine
// components (namespace UnityEngine) are copied field by field. References to objects inside the
// copied hierarchy point to their copies; references outside it stay. The copies get Awake and
// OnEnable once the whole hierarchy is built, if active. Any other object (a material, a texture)
// is copied member by member.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Cloner
	{
		const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
		const int MaxDepth = 10;
		static readonly MethodInfo s_memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

		internal static Object Clone(Object original, Vector3? position, Quaternion? rotation, Transform parent = null)
		{
			if (original == null)
				throw new ArgumentException("The Object you want to instantiate is null.");

			GameObject source = original as GameObject ?? (original is Component ? ((Component)original).gameObject : null);
			if (source == null)
			{
				if (original is Component)
					throw new ArgumentException("Instantiate: the component " + original.GetType().Name + " is not on a GameObject");
				Object asset = (Object)s_memberwiseClone.Invoke(original, null);
				asset.NewIdentity();
				asset.name = original.name + "(Clone)";
				return asset;
			}

			Dictionary<object, Object> map = new Dictionary<object, Object>(ReferenceEqualityComparer.Instance);
			List<Component[]> pairs = new List<Component[]>();
			GameObject root = CloneTree(source, map, pairs);
			root.name = source.name + "(Clone)";
			foreach (Component[] pair in pairs)
				CopyFields(pair[0], pair[1], pair[0].GetType(), map, 0);

			// The copy has no parent and keeps the original's place in the world; under a parent it
			// keeps its local place.
			root.transform.localPosition = position ?? (parent != null ? source.transform.localPosition : source.transform.position);
			root.transform.localRotation = rotation ?? (parent != null ? source.transform.localRotation : source.transform.rotation);
			root.transform.localScale = parent != null ? source.transform.localScale : source.transform.lossyScale;
			if (parent != null)
				root.transform.SetParent(parent, false);

			foreach (Component[] pair in pairs)
				if (!pair[1].m_destroyed && pair[1].gameObject != null && !pair[1].gameObject.m_destroyed)
					EngineLoop.ComponentAdded(pair[1]);

			return map[original];
		}

		static GameObject CloneTree(GameObject source, Dictionary<object, Object> map, List<Component[]> pairs)
		{
			GameObject copy = new GameObject(source.name, source.transform is RectTransform);
			copy.tag = source.tag;
			copy.layer = source.layer;
			copy.m_activeSelf = source.m_activeSelf;
			map[source] = copy;
			map[source.transform] = copy.transform;
			copy.transform.localPosition = source.transform.localPosition;
			copy.transform.localRotation = source.transform.localRotation;
			copy.transform.localScale = source.transform.localScale;

			foreach (Component c in source.m_components)
			{
				if (c is Transform || c.m_destroyed)
					continue;
				Component cc = Component.Create(c.GetType(), copy);
				if (c is Behaviour)
					((Behaviour)cc).enabled = ((Behaviour)c).enabled;
				copy.m_components.Add(cc);
				map[c] = cc;
				pairs.Add(new[] { c, cc });
			}
			foreach (Transform child in source.transform.m_children)
			{
				if (child.gameObject.m_destroyed)
					continue;
				GameObject childCopy = CloneTree(child.gameObject, map, pairs);
				childCopy.transform.SetParent(copy.transform, false);
			}
			return copy;
		}

		static bool IsEngineBase(Type t)
		{
			return t == typeof(Object) || t == typeof(Component) || t == typeof(Behaviour) || t == typeof(MonoBehaviour) || t == typeof(Transform);
		}

		static bool IsEngineType(Type t) { return t.Namespace != null && t.Namespace.StartsWith("UnityEngine", StringComparison.Ordinal); }

		static void CopyFields(object from, object to, Type type, Dictionary<object, Object> map, int depth)
		{
			for (Type t = type; t != null && t != typeof(object) && !IsEngineBase(t); t = t.BaseType)
			{
				bool engine = IsEngineType(t);
				foreach (FieldInfo f in t.GetFields(Fields))
				{
					if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false) || typeof(Delegate).IsAssignableFrom(f.FieldType))
						continue;
					bool serialized = Serializable(f.FieldType) && (f.IsPublic || f.IsDefined(typeof(SerializeField), false));
					if (serialized)
						f.SetValue(to, CopyValue(f.GetValue(from), map, depth));
					else if (engine)
						f.SetValue(to, f.GetValue(from));
				}
			}
		}

		// The types the engine's serializer keeps (by declared type).
		static bool Serializable(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t))
				return true;
			if (t.IsArray)
				return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
				return Serializable(t.GetGenericArguments()[0]);
			if (t.IsValueType && IsEngineType(t))
				return true;
			return t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && !t.IsInterface && !t.IsGenericType
				&& !(t.Namespace ?? "").StartsWith("System", StringComparison.Ordinal);
		}

		static object CopyValue(object value, Dictionary<object, Object> map, int depth)
		{
			if (value == null)
				return null;
			if (value is Object)
			{
				Object mapped;
				return map != null && map.TryGetValue(value, out mapped) ? mapped : value;
			}
			Type t = value.GetType();
			if (t.IsPrimitive || t.IsEnum || value is string || (t.IsValueType && IsEngineType(t)))
				return value;
			if (depth >= MaxDepth)
				return null;
			Array array = value as Array;
			if (array != null)
			{
				Array copy = (Array)array.Clone();
				for (int i = 0; i < copy.Length; ++i)
					copy.SetValue(CopyValue(array.GetValue(i), map, depth + 1), i);
				return copy;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList list = (IList)Activator.CreateInstance(t);
				foreach (object item in (IList)value)
					list.Add(CopyValue(item, map, depth + 1));
				return list;
			}
			object clone = s_memberwiseClone.Invoke(value, null);
			CopyFields(value, clone, t, map, depth + 1);
			return clone;
		}
	}
}
