// Stand-in for the Unity engine's Instantiate: copies a hierarchy the way Unity's serializer does. Each component is
// made anew (its field initializers run) and gets the serialized fields of the original; references to objects inside
// the original point inside the copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace StandIn
{
	static class Cloner
	{
		static readonly Assembly _Engine = typeof(Cloner).Assembly;

		internal static Object Instantiate(Object original, Transform parent, bool worldStays, Vector3? position, Quaternion? rotation)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			var go = original as GameObject ?? (original as Component)?.gameObject;
			if (go == null)
			{
				var copy = (Object)Activator.CreateInstance(original.GetType(), true);
				CopyFields(original, copy, new Dictionary<object, object>());
				copy.name = original.name + "(Clone)";
				return copy;
			}
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			var root = CloneTree(go, map);
			root.name = go.name + "(Clone)";
			foreach (var pair in map.ToList())
				if (pair.Key is Transform t) ((Transform)pair.Value).CopyLocal(t);
				else if (pair.Key is Component c) CopyFields(c, pair.Value, map);
			var rt = root.transform;
			if (parent != null) rt.SetParentRaw(parent);
			if (position.HasValue) { rt.position = position.Value; rt.rotation = rotation.Value; }
			else if (worldStays && parent != null) { rt.position = go.transform.position; rt.rotation = go.transform.rotation; }
			Engine.RefreshActive(root);
			return original is GameObject ? root : (Object)map[original];
		}

		static GameObject CloneTree(GameObject src, Dictionary<object, object> map)
		{
			var dst = new GameObject(src.name, src.transform is RectTransform ? new[] { typeof(RectTransform) } : new Type[0]);
			dst._ActiveNotified = false;
			dst.tag = src.tag; dst.layer = src.layer; dst.hideFlags = src.hideFlags;
			if (!src.activeSelf) dst.SetActiveRaw(false);
			map[src] = dst;
			map[src.transform] = dst.transform;
			foreach (var c in src._Components.Skip(1).Where(c => !c._Destroyed))
			{
				var n = (Component)Activator.CreateInstance(c.GetType(), true);
				n._GameObject = dst;
				dst._Components.Add(n);
				map[c] = n;
			}
			foreach (Transform child in src.transform)
				CloneTree(child.gameObject, map).transform.SetParentRaw(dst.transform);
			return dst;
		}

		static bool IsSerialized(FieldInfo f)
		{
			if (f.IsStatic || f.IsLiteral || f.IsNotSerialized || f.IsInitOnly && f.DeclaringType.Assembly != _Engine) return false;
			if (f.DeclaringType.Assembly == _Engine) return true;
			return f.IsPublic || f.IsDefined(typeof(SerializeField), true);
		}

		static IEnumerable<FieldInfo> Fields(Type t)
		{
			for (; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
				foreach (var f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (IsSerialized(f)) yield return f;
		}

		static void CopyFields(object src, object dst, Dictionary<object, object> map)
		{
			foreach (var f in Fields(src.GetType()))
			{
				var v = f.GetValue(src);
				if (TryClone(v, f.FieldType, map, 0, out var c)) f.SetValue(dst, c);
			}
			if (src is Object o) ((Object)dst).name = o.name;
		}

		static bool TryClone(object v, Type declared, Dictionary<object, object> map, int depth, out object result)
		{
			result = v;
			if (v == null) return !(declared.IsClass && declared != typeof(string) && !typeof(Object).IsAssignableFrom(declared) && IsCopyableClass(declared));
			var t = v.GetType();
			if (v is Object uo) { result = map.TryGetValue(uo, out var m) ? m : uo; return true; }
			if (t.IsPrimitive || t.IsEnum || v is string || t.IsValueType) return true;
			if (depth > 10 || v is Delegate) return false;
			if (t.IsArray)
			{
				var a = (Array)v;
				var et = t.GetElementType();
				var n = Array.CreateInstance(et, a.Length);
				for (var i = 0; i < a.Length; i++) if (TryClone(a.GetValue(i), et, map, depth + 1, out var e)) n.SetValue(e, i);
				result = n; return true;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				var et = t.GetGenericArguments()[0];
				var n = (IList)Activator.CreateInstance(t);
				foreach (var x in (IList)v) n.Add(TryClone(x, et, map, depth + 1, out var e) ? e : null);
				result = n; return true;
			}
			if (IsCopyableClass(t))
			{
				// Copies of classes outside the engine assembly are kept in map, so two fields
				// sharing one object in the original share one copy. Unity's serializer, for plain
				// serializable classes without SerializeReference, gives each field its own copy.
				if (map.TryGetValue(v, out var done)) { result = done; return true; }
				var n = Activator.CreateInstance(t, true);
				if (t.Assembly != _Engine) map[v] = n;
				foreach (var f in Fields(t)) if (TryClone(f.GetValue(v), f.FieldType, map, depth + 1, out var e)) f.SetValue(n, e);
				result = n; return true;
			}
			return false;
		}

		static bool IsCopyableClass(Type t) => t.IsDefined(typeof(SerializableAttribute), false) && !t.IsAbstract && !t.IsGenericTypeDefinition
			&& t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null;
	}
}
