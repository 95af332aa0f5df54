// Stand-in for the Unity engine (headless): UnityEngine.JsonUtility. Public and [SerializeField] fields of [Serializable]
// classes (the root class need not be), arrays, List<T> and nested classes; a field missing from the JSON keeps its default.
// Parsing is System.Text.Json's (JsonNode).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public static class JsonUtility
    {
        const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        public static T FromJson<T>(string json) => (T)FromJson(json, typeof(T));

        static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            if (!(JsonNode.Parse(json) is JsonObject o)) throw new ArgumentException("JSON must represent an object type.");
            object obj = Activator.CreateInstance(type, true);
            Fill(obj, o);
            return obj;
        }

        public static string ToJson(object obj)
        {
            if (obj == null) return "";
            // Strings, primitives, enums and lists passed as the root are written directly as a
            // JSON value or array, unlike Unity, which serializes the root's public instance
            // fields and so gives an empty object for them.
            return Write(obj).ToJsonString();
        }

        static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            var chain = new List<Type>();
            for (Type t = type; t != null && t != typeof(object) && t != typeof(Object) && t != typeof(ValueType); t = t.BaseType) chain.Insert(0, t);
            foreach (Type t in chain)
                foreach (FieldInfo f in t.GetFields(Fields))
                    if (Engine.IsSerialized(f) && !f.IsInitOnly && Serializable(f.FieldType)) yield return f;
        }

        static bool Serializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return true;
            if (t.IsArray) return t.GetArrayRank() == 1 && Serializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return Serializable(t.GetGenericArguments()[0]);
            if (typeof(Object).IsAssignableFrom(t) || typeof(Delegate).IsAssignableFrom(t) || t.IsAbstract || t.IsGenericType) return false;
            return t.IsDefined(typeof(SerializableAttribute), false) || (t.IsValueType && t.Assembly == typeof(Object).Assembly);
        }

        static void Fill(object obj, JsonObject o)
        {
            foreach (FieldInfo f in SerializedFields(obj.GetType()))
                if (o.TryGetPropertyValue(f.Name, out JsonNode v)) f.SetValue(obj, Read(v, f.FieldType));
        }

        static object Read(JsonNode v, Type t)
        {
            if (v == null) return t == typeof(string) ? "" : t.IsValueType ? Activator.CreateInstance(t) : null;
            if (t.IsArray)
            {
                Type et = t.GetElementType();
                JsonArray ja = v as JsonArray ?? new JsonArray();
                Array a = Array.CreateInstance(et, ja.Count);
                for (int i = 0; i < ja.Count; i++) a.SetValue(Read(ja[i], et), i);
                return a;
            }
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
            {
                Type et = t.GetGenericArguments()[0];
                var list = (IList)Activator.CreateInstance(t);
                if (v is JsonArray ja) foreach (JsonNode e in ja) list.Add(Read(e, et));
                return list;
            }
            if (v is JsonObject jo)
            {
                if (t.IsPrimitive || t.IsEnum || t == typeof(string)) return t == typeof(string) ? "" : Activator.CreateInstance(t);
                object n = Activator.CreateInstance(t, true);
                Fill(n, jo);
                return n;
            }
            if (!(v is JsonValue)) return t.IsValueType ? Activator.CreateInstance(t) : null;
            JsonElement e2 = v.GetValue<JsonElement>();
            string raw = e2.ValueKind == JsonValueKind.String ? e2.GetString() : e2.GetRawText();
            if (t == typeof(string)) return raw;
            if (t == typeof(bool)) return e2.ValueKind == JsonValueKind.True || (e2.ValueKind == JsonValueKind.String && bool.TryParse(raw, out bool b) && b);
            if (t.IsEnum)
                return long.TryParse(raw, NumberStyles.Integer, CultureInfo.InvariantCulture, out long l) ? Enum.ToObject(t, l) : Enum.Parse(t, raw);
            if (t == typeof(float) || t == typeof(double))
                return Convert.ChangeType(double.Parse(raw, NumberStyles.Float, CultureInfo.InvariantCulture), t, CultureInfo.InvariantCulture);
            if (t.IsPrimitive)
                return Convert.ChangeType(Math.Truncate(decimal.Parse(raw, NumberStyles.Float, CultureInfo.InvariantCulture)), t, CultureInfo.InvariantCulture);
            return t.IsValueType ? Activator.CreateInstance(t) : null;
        }

        static JsonNode Write(object v)
        {
            switch (v)
            {
                case null: return null;
                case string s: return JsonValue.Create(s);
                case bool b: return JsonValue.Create(b);
                case float f: return JsonValue.Create(f);
                case double d: return JsonValue.Create(d);
                case Enum e: return JsonValue.Create(Convert.ToInt64(e, CultureInfo.InvariantCulture));
                case char c: return JsonValue.Create((int)c);
            }
            Type t = v.GetType();
            if (t.IsPrimitive) return JsonNode.Parse(Convert.ToString(v, CultureInfo.InvariantCulture));
            if (v is IList list)
            {
                var a = new JsonArray();
                foreach (object e in list) a.Add(Write(e));
                return a;
            }
            var o = new JsonObject();
            foreach (FieldInfo f in SerializedFields(t))
            {
                object fv = f.GetValue(v);
                if (fv == null)
                {
                    Type ft = f.FieldType;
                    fv = ft == typeof(string) ? "" : ft.IsArray ? Array.CreateInstance(ft.GetElementType(), 0)
                        : ft.IsGenericType ? Activator.CreateInstance(ft) : Activator.CreateInstance(ft, true);
                }
                o[f.Name] = Write(fv);
            }
            return o;
        }
    }
}
