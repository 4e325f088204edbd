// Stand-in for the Unity engine's UnityEngine.JsonUtility (core module): JSON for the fields the
// engine serializes (public or [SerializeField], not [NonSerialized]) of plain classes and structs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;
using System.Text.Json;

namespace UnityEngine
{
    public static class JsonUtility
    {
        public static string ToJson(object obj) { return ToJson(obj, false); }

        public static string ToJson(object obj, bool prettyPrint)
        {
            if (obj == null) return "";
            using (MemoryStream ms = new MemoryStream())
            {
                using (Utf8JsonWriter w = new Utf8JsonWriter(ms, new JsonWriterOptions { Indented = prettyPrint }))
                {
                    WriteObject(w, obj);
                }
                return Encoding.UTF8.GetString(ms.ToArray());
            }
        }

        public static T FromJson<T>(string json) { return (T)FromJson(json, typeof(T)); }

        public static object FromJson(string json, Type type)
        {
            if (string.IsNullOrEmpty(json)) return null;
            using (JsonDocument doc = JsonDocument.Parse(json))
            {
                if (doc.RootElement.ValueKind != JsonValueKind.Object)
                    throw new ArgumentException("JSON must represent an object type.");
                // Unity's FromJson throws for MonoBehaviour and ScriptableObject types and
                // requires FromJsonOverwrite for them; this stub builds any type through
                // Activator, including a non-public constructor.
                object target = Activator.CreateInstance(type, true);
                return ReadObject(doc.RootElement, target);
            }
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            if (string.IsNullOrEmpty(json) || objectToOverwrite == null) return;
            using (JsonDocument doc = JsonDocument.Parse(json))
                ReadObject(doc.RootElement, objectToOverwrite);
        }

        static IEnumerable<FieldInfo> SerializedFields(Type type)
        {
            List<Type> chain = new List<Type>();
            for (Type t = type; t != null && t != typeof(object) && t != typeof(ValueType) && t != typeof(Object) && t != typeof(Component) && t != typeof(Behaviour) && t != typeof(MonoBehaviour); t = t.BaseType)
                chain.Insert(0, t);
            foreach (Type t in chain)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                {
                    if ((f.Attributes & FieldAttributes.NotSerialized) != 0 || f.IsInitOnly) continue;
                    // Non-public fields are serialized without [SerializeField] whenever their
                    // declaring type lives in this stub's own assembly; Unity serializes only
                    // public fields and those marked [SerializeField].
                    if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true) && t.Assembly != typeof(JsonUtility).Assembly) continue;
                    if (f.Name.Contains("<")) continue;
                    yield return f;
                }
            }
        }

        static void WriteObject(Utf8JsonWriter w, object obj)
        {
            w.WriteStartObject();
            foreach (FieldInfo f in SerializedFields(obj.GetType()))
            {
                object v = f.GetValue(obj);
                if (!CanWrite(f.FieldType)) continue;
                w.WritePropertyName(f.Name);
                WriteValue(w, v, f.FieldType);
            }
            w.WriteEndObject();
        }

        static bool CanWrite(Type t)
        {
            if (typeof(Delegate).IsAssignableFrom(t) || t.IsInterface) return false;
            if (t.IsGenericType && t.GetGenericTypeDefinition() != typeof(List<>)) return false;
            return true;
        }

        static Type ElementType(Type t)
        {
            if (t.IsArray) return t.GetElementType();
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return t.GetGenericArguments()[0];
            return null;
        }

        static void WriteValue(Utf8JsonWriter w, object v, Type t)
        {
            if (t == typeof(string)) { w.WriteStringValue((string)v ?? ""); return; }
            if (t == typeof(bool)) { w.WriteBooleanValue((bool)v); return; }
            if (t.IsEnum) { w.WriteNumberValue(Convert.ToInt64(v)); return; }
            if (t == typeof(float)) { w.WriteNumberValue((float)v); return; }
            if (t == typeof(double)) { w.WriteNumberValue((double)v); return; }
            if (t == typeof(decimal)) { w.WriteNumberValue((decimal)v); return; }
            if (t.IsPrimitive)
            {
                if (t == typeof(ulong)) w.WriteNumberValue((ulong)v);
                else if (t == typeof(char)) w.WriteNumberValue((char)v);
                else w.WriteNumberValue(Convert.ToInt64(v, CultureInfo.InvariantCulture));
                return;
            }
            if (typeof(Object).IsAssignableFrom(t))
            {
                w.WriteStartObject();
                w.WriteNumber("instanceID", v is Object && (Object)v != null ? ((Object)v).GetInstanceID() : 0);
                w.WriteEndObject();
                return;
            }
            Type et = ElementType(t);
            if (et != null)
            {
                w.WriteStartArray();
                if (v != null)
                    foreach (object item in (IEnumerable)v) WriteValue(w, item, et);
                w.WriteEndArray();
                return;
            }
            if (v == null) v = Activator.CreateInstance(t, true);
            WriteObject(w, v);
        }

        static object ReadObject(JsonElement e, object target)
        {
            foreach (FieldInfo f in SerializedFields(target.GetType()))
            {
                JsonElement value;
                if (!e.TryGetProperty(f.Name, out value) || !CanWrite(f.FieldType)) continue;
                f.SetValue(target, ReadValue(value, f.FieldType, f.GetValue(target)));
            }
            return target;
        }

        static object ReadValue(JsonElement e, Type t, object current)
        {
            if (t == typeof(string)) return e.ValueKind == JsonValueKind.String ? e.GetString() : e.ValueKind == JsonValueKind.Null ? null : e.GetRawText();
            if (t == typeof(bool)) return e.ValueKind == JsonValueKind.True || (e.ValueKind == JsonValueKind.Number && e.GetDouble() != 0);
            if (t.IsEnum)
            {
                if (e.ValueKind == JsonValueKind.String) return Enum.Parse(t, e.GetString());
                return Enum.ToObject(t, e.GetInt64());
            }
            if (t.IsPrimitive || t == typeof(decimal))
            {
                if (e.ValueKind != JsonValueKind.Number) return current;
                if (t == typeof(float)) return (float)e.GetDouble();
                if (t == typeof(double)) return e.GetDouble();
                if (t == typeof(decimal)) return e.GetDecimal();
                return Convert.ChangeType(e.GetDouble(), t, CultureInfo.InvariantCulture);
            }
            if (typeof(Object).IsAssignableFrom(t)) return current;
            Type et = ElementType(t);
            if (et != null)
            {
                if (e.ValueKind != JsonValueKind.Array) return current;
                List<object> items = new List<object>();
                foreach (JsonElement item in e.EnumerateArray()) items.Add(ReadValue(item, et, et.IsValueType ? Activator.CreateInstance(et) : null));
                if (t.IsArray)
                {
                    Array a = Array.CreateInstance(et, items.Count);
                    for (int i = 0; i < items.Count; i++) a.SetValue(items[i], i);
                    return a;
                }
                IList list = (IList)Activator.CreateInstance(t);
                foreach (object item in items) list.Add(item);
                return list;
            }
            if (e.ValueKind != JsonValueKind.Object) return current;
            object target = current ?? Activator.CreateInstance(t, true);
            return ReadObject(e, target);
        }
    }
}
