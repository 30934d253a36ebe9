// Stand-in for Unity's engine API (Object.Instantiate: cloning hierarchies and serialized fields)
// written for running the project's code on .NET.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    // Which fields Unity's serializer would keep; shared by Instantiate and JsonUtility.
    internal static class Serialization
    {
        internal static readonly Assembly StubAssembly = typeof(Object).Assembly;
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly Dictionary<Type, FieldInfo[]> cache = new Dictionary<Type, FieldInfo[]>();

        internal static bool IsPlainSerializable(Type t) =>
            !t.IsPrimitive && !t.IsEnum && t != typeof(string) && !typeof(Object).IsAssignableFrom(t)
            && !typeof(Delegate).IsAssignableFrom(t) && t.IsDefined(typeof(SerializableAttribute), false)
            && !(t.Namespace ?? "").StartsWith("System");

        internal static bool IsSerializableType(Type t, bool inCollection = false)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return !inCollection && t.GetArrayRank() == 1 && IsSerializableType(t.GetElementType(), true);
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                return !inCollection && IsSerializableType(t.GetGenericArguments()[0], true);
            if (t.Assembly == StubAssembly && t.IsValueType) return true;
            return IsPlainSerializable(t) && !t.IsAbstract;
        }

        // Serialized fields of `type` (base classes first), stopping at the engine's own base classes.
        internal static FieldInfo[] Fields(Type type)
        {
            lock (cache)
            {
                if (cache.TryGetValue(type, out var result)) return result;
                var chain = new List<Type>();
                for (var t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(Component)
                     && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
                    chain.Insert(0, t);
                var list = new List<FieldInfo>();
                foreach (var t in chain)
                {
                    bool stub = t.Assembly == StubAssembly;
                    foreach (var f in t.GetFields(Flags))
                    {
                        if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                        // Auto-property backing fields are skipped here even when marked [field:
                        // SerializeField], unlike Unity, which serializes such a field.
                        if (f.IsDefined(typeof(CompilerGeneratedAttribute), false) && !stub) continue;
                        if (!stub && !(f.IsPublic || f.IsDefined(typeof(SerializeField), false))) continue;
                        if (!stub && !IsSerializableType(f.FieldType)) continue;
                        list.Add(f);
                    }
                }
                return cache[type] = list.ToArray();
            }
        }
    }

    internal static class Cloner
    {
        internal static Object Instantiate(Object original, Transform parent, bool worldSpace)
        {
            if (Object.IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.gameObject;
            if (src == null)
            {
                // Any other Object is copied here with MemberwiseClone, so the copy shares arrays,
                // lists and nested objects with the original and keeps its non-serialized fields
                // too, unlike Unity, which builds the copy from the original's serialized fields
                // alone and deep-copies plain serializable data.
                var copy = (Object)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(original, null);
                copy.instanceId = Object.NewId();
                copy.name = original.name + "(Clone)";
                return copy;
            }

            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            var pairs = new List<(Component, Component)>();
            GameObject clone;
            Runtime.suspendDepth++;
            try
            {
                clone = CloneTree(src, map, pairs);
                foreach (var (a, b) in pairs)
                {
                    foreach (var f in Serialization.Fields(a.GetType())) f.SetValue(b, MapValue(f.GetValue(a), map, 0));
                    if (a is Behaviour ba) ((Behaviour)b).enabled = ba.enabled;
                }
                clone.name = src.name + "(Clone)";
                var t = clone.transform;
                if (parent != null)
                {
                    t.SetParent(parent, false);
                    if (worldSpace) { t.position = src.transform.position; t.rotation = src.transform.rotation; }
                }
                else
                {
                    t.localPosition = src.transform.position;
                    t.localRotation = src.transform.rotation;
                }
            }
            finally { Runtime.suspendDepth--; }

            if (clone.IsLive && Runtime.deferDepth == 0 && clone.activeInHierarchy) Runtime.SyncHierarchy(clone);
            return original is GameObject ? clone : (Object)map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<object, object> map, List<(Component, Component)> pairs)
        {
            var go = new GameObject(src.name) { tag = src.tag, layer = src.layer, activeSelfFlag = src.activeSelfFlag };
            map[src] = go;
            RectTransform st = src.rectTransform, dt = go.rectTransform;
            map[st] = dt;
            dt.localPosition = st.localPosition;
            dt.localRotation = st.localRotation;
            dt.localScale = st.localScale;
            dt.sizeDelta = st.sizeDelta;
            foreach (var c in src.components)
            {
                if (c is Transform || c.destroyed) continue;
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.owner = go;
                go.components.Add(copy);
                Runtime.ComponentAdded(copy);
                map[c] = copy;
                pairs.Add((c, copy));
            }
            foreach (var child in st.children)
            {
                if (child.owner.destroyed) continue;
                var cc = CloneTree(child.owner, map, pairs);
                cc.rectTransform.parentTransform = dt;
                dt.children.Add(cc.rectTransform);
            }
            return go;
        }

        static object MapValue(object v, Dictionary<object, object> map, int depth)
        {
            switch (v)
            {
                // A null field of a plain [Serializable] class type stays null in the clone here,
                // unlike Unity, whose serializer does not keep such fields null and gives the
                // clone a new default instance.
                case null: return null;
                case string _: return v;
                case Object o: return map.TryGetValue(o, out var m) ? m : o;
            }
            var t = v.GetType();
            if (t.IsArray && t.GetArrayRank() == 1)
            {
                var a = (Array)v;
                var na = Array.CreateInstance(t.GetElementType(), a.Length);
                for (int i = 0; i < a.Length; i++) na.SetValue(MapValue(a.GetValue(i), map, depth + 1), i);
                return na;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                var nl = (IList)Activator.CreateInstance(t);
                foreach (var x in (IList)v) nl.Add(MapValue(x, map, depth + 1));
                return nl;
            }
            if (!t.IsValueType && depth < 10 && Serialization.IsPlainSerializable(t))
            {
                var n = t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                    ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
                foreach (var f in Serialization.Fields(t)) f.SetValue(n, MapValue(f.GetValue(v), map, depth + 1));
                return n;
            }
            return v;
        }
    }
}
