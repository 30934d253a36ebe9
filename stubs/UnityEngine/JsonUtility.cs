// Stand-in for Unity's engine API (JsonUtility: fields only, Unity's serialization rules)
// written for running the project's code on .NET.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace UnityEngine
{
    public static class JsonUtility
    {
        public static string ToJson(object obj, bool prettyPrint = false)
        {
            if (obj == null) return "";
            using var stream = new MemoryStream();
            using (var w = new Utf8JsonWriter(stream, new JsonWriterOptions { Indented = prettyPrint, IndentSize = 4, Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
                WriteObject(w, obj, 0);
            return Encoding.UTF8.GetString(stream.ToArray());
        }

        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));

        public static object FromJson(string json, Type type)
        {
            if (type == null) throw new ArgumentNullException(nameof(type));
            if (string.IsNullOrEmpty(json)) return type.IsValueType ? Activator.CreateInstance(type) : null;
            var obj = New(type);
            Parse(json, obj);
            return obj;
        }


        static void Parse(string json, object target)
        {
            using var doc = JsonDocument.Parse(json, new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip });
            if (doc.RootElement.ValueKind != JsonValueKind.Object) throw new ArgumentException("JSON must represent an object type.");
            ReadInto(doc.RootElement, target);
        }

        static object New(Type t)
        {
            if (t.IsValueType) return Activator.CreateInstance(t);
            // Only Component types are refused here, so a ScriptableObject or other
            // UnityEngine.Object type is still created, unlike Unity's FromJson, which supports
            // only plain classes and structs.
            if (typeof(Component).IsAssignableFrom(t))
                throw new ArgumentException("Cannot deserialize JSON to new instances of type '" + t.Name + "'.");
            return t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
        }

        // ---- writing ----

        static void WriteObject(Utf8JsonWriter w, object obj, int depth)
        {
            w.WriteStartObject();
            if (depth < 10)
                foreach (var f in Serialization.Fields(obj.GetType()))
                {
                    // Fields holding a UnityEngine.Object are left out of the JSON here, unlike
                    // Unity, which writes such a reference as an object holding its instanceID.
                    if (typeof(Object).IsAssignableFrom(f.FieldType)) continue;
                    w.WritePropertyName(f.Name);
                    WriteValue(w, f.GetValue(obj), f.FieldType, depth);
                }
            w.WriteEndObject();
        }

        static void WriteValue(Utf8JsonWriter w, object v, Type t, int depth)
        {
            if (t == typeof(string)) { w.WriteStringValue((string)v ?? ""); return; }
            if (t.IsEnum) { w.WriteNumberValue(Convert.ToInt64(v)); return; }
            switch (v)
            {
                case bool b: w.WriteBooleanValue(b); return;
                case float f: WriteFloat(w, f); return;
                case double d: if (double.IsFinite(d)) w.WriteNumberValue(d); else w.WriteStringValue(d.ToString(CultureInfo.InvariantCulture)); return;
            }
            if (t.IsPrimitive) { w.WriteNumberValue(Convert.ToInt64(v)); return; }
            if (t == typeof(Vector2)) { var p = (Vector2)v; WriteFloats(w, ("x", p.x), ("y", p.y)); return; }
            if (t == typeof(Vector3)) { var p = (Vector3)v; WriteFloats(w, ("x", p.x), ("y", p.y), ("z", p.z)); return; }
            if (t == typeof(Color)) { var c = (Color)v; WriteFloats(w, ("r", c.r), ("g", c.g), ("b", c.b), ("a", c.a)); return; }
            if (t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)))
            {
                var et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                w.WriteStartArray();
                // Arrays and lists of UnityEngine.Object come out as empty arrays here, while
                // Unity writes an instanceID entry for each element.
                if (v != null && !typeof(Object).IsAssignableFrom(et))
                    foreach (var x in (IList)v) WriteValue(w, x, et, depth + 1);
                w.WriteEndArray();
                return;
            }
            WriteObject(w, v ?? New(t), depth + 1);
        }

        static void WriteFloat(Utf8JsonWriter w, float f)
        {
            if (float.IsFinite(f)) w.WriteNumberValue(f);
            else w.WriteStringValue(f.ToString(CultureInfo.InvariantCulture));
        }

        static void WriteFloats(Utf8JsonWriter w, params (string name, float value)[] parts)
        {
            w.WriteStartObject();
            foreach (var (n, f) in parts) { w.WritePropertyName(n); WriteFloat(w, f); }
            w.WriteEndObject();
        }

        // ---- reading ----

        static void ReadInto(JsonElement e, object target)
        {
            foreach (var f in Serialization.Fields(target.GetType()))
            {
                if (typeof(Object).IsAssignableFrom(f.FieldType) || !e.TryGetProperty(f.Name, out var p)) continue;
                try { f.SetValue(target, ReadValue(p, f.FieldType, f.GetValue(target))); }
                catch (Exception ex) when (ex is FormatException || ex is InvalidOperationException || ex is OverflowException)
                {
                    Debug.LogWarning("JsonUtility: cannot read field " + f.Name + ": " + ex.Message);
                }
            }
        }

        static object ReadValue(JsonElement e, Type t, object current)
        {
            if (t == typeof(string)) return e.ValueKind == JsonValueKind.String ? e.GetString() : e.ValueKind == JsonValueKind.Null ? "" : e.GetRawText();
            if (t == typeof(bool)) return e.ValueKind == JsonValueKind.True || (e.ValueKind == JsonValueKind.Number && e.GetDouble() != 0);
            if (t.IsEnum) return Enum.ToObject(t, e.ValueKind == JsonValueKind.String ? long.Parse(e.GetString(), CultureInfo.InvariantCulture) : (long)e.GetDouble());
            if (t.IsPrimitive) return ReadNumber(e, t);
            if (t.IsArray || (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)))
            {
                var et = t.IsArray ? t.GetElementType() : t.GetGenericArguments()[0];
                var items = new List<object>();
                if (e.ValueKind == JsonValueKind.Array)
                    foreach (var x in e.EnumerateArray()) items.Add(ReadValue(x, et, null));
                if (t.IsArray)
                {
                    var a = Array.CreateInstance(et, items.Count);
                    for (int i = 0; i < items.Count; i++) a.SetValue(items[i], i);
                    return a;
                }
                var list = (IList)Activator.CreateInstance(t);
                foreach (var x in items) list.Add(x);
                return list;
            }
            if (e.ValueKind != JsonValueKind.Object) return current ?? New(t);
            if (t == typeof(Vector2)) return new Vector2(F(e, "x"), F(e, "y"));
            if (t == typeof(Vector3)) return new Vector3(F(e, "x"), F(e, "y"), F(e, "z"));
            if (t == typeof(Color)) return new Color(F(e, "r"), F(e, "g"), F(e, "b"), F(e, "a"));
            var obj = current ?? New(t);
            ReadInto(e, obj);
            return obj;
        }

        static float F(JsonElement e, string name) =>
            e.TryGetProperty(name, out var p) ? (float)ReadNumber(p, typeof(float)) : 0f;

        static object ReadNumber(JsonElement e, Type t)
        {
            double d;
            if (e.ValueKind == JsonValueKind.Number) d = e.GetDouble();
            else if (e.ValueKind == JsonValueKind.String) d = double.Parse(e.GetString(), CultureInfo.InvariantCulture);
            else if (e.ValueKind == JsonValueKind.True || e.ValueKind == JsonValueKind.False) d = e.ValueKind == JsonValueKind.True ? 1 : 0;
            else d = 0;
            if (t == typeof(float)) return (float)d;
            if (t == typeof(double)) return d;
            if (t == typeof(long) && e.ValueKind == JsonValueKind.Number && e.TryGetInt64(out var l)) return l;
            return Convert.ChangeType(Math.Truncate(d), t, CultureInfo.InvariantCulture);
        }
    }
}
