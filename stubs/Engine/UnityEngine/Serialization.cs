// Stand-in for the Unity engine's serialization rules, shared by Instantiate, JsonUtility and Resources.
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Text.Json;

namespace UnityEngine
{
    internal static class Serial
    {
        const int MaxDepth = 10;
        const BindingFlags Declared = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
        static readonly ConcurrentDictionary<Type, FieldInfo[]> s_Fields = new ConcurrentDictionary<Type, FieldInfo[]>();
        static readonly HashSet<Type> s_EngineBases = new HashSet<Type> { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(ScriptableObject) };

        internal static bool IsEngine(Type t) => t.Assembly == typeof(Object).Assembly;
        internal static bool IsObject(Type t) => typeof(Object).IsAssignableFrom(t);

        // Fields Unity would serialize, base classes first: public or [SerializeField], not static,
        // readonly or [NonSerialized], of a serializable type. In the stand-ins' own classes the
        // backing fields of public get/set properties count too (they stand for the engine's m_ fields).
        internal static FieldInfo[] Fields(Type type) => s_Fields.GetOrAdd(type, t =>
        {
            var chain = new List<Type>();
            for (var c = t; c != null && c != typeof(object) && c != typeof(ValueType); c = c.BaseType)
                if (!s_EngineBases.Contains(c)) chain.Insert(0, c);
            var list = new List<FieldInfo>();
            foreach (var c in chain)
                foreach (var f in c.GetFields(Declared))
                {
                    if (f.IsInitOnly || f.IsLiteral || f.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    bool named = f.IsPublic || f.IsDefined(typeof(SerializeField), false) || IsEngine(c) && IsPublicAutoProperty(c, f);
                    if (named && IsSerializable(f.FieldType)) list.Add(f);
                }
            return list.ToArray();
        });

        static bool IsPublicAutoProperty(Type c, FieldInfo f)
        {
            if (!f.Name.StartsWith("<") || !f.Name.EndsWith(">k__BackingField")) return false;
            var p = c.GetProperty(f.Name.Substring(1, f.Name.IndexOf('>') - 1), Declared);
            return p != null && p.GetMethod?.IsPublic == true && p.SetMethod?.IsPublic == true;
        }

        internal static Type Element(Type t) =>
            t.IsArray && t.GetArrayRank() == 1 ? t.GetElementType() :
            t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;

        internal static bool IsSerializable(Type t)
        {
            if (t.IsPrimitive) return t != typeof(IntPtr) && t != typeof(UIntPtr);
            if (t == typeof(string) || t.IsEnum || IsObject(t)) return true;
            var el = Element(t);
            if (el != null) return Element(el) == null && IsSerializable(el);
            return IsPlain(t);
        }

        // A [Serializable] class or struct of the game or the stand-ins, serialized by value.
        internal static bool IsPlain(Type t) =>
            !t.IsAbstract && !t.IsInterface && !t.IsGenericParameter && !typeof(Delegate).IsAssignableFrom(t)
            && t.IsDefined(typeof(SerializableAttribute), false) && !(t.Namespace ?? "").StartsWith("System");

        internal static object Create(Type t)
        {
            if (t.IsValueType) return Activator.CreateInstance(t);
            return t.GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
                ? Activator.CreateInstance(t, true) : RuntimeHelpers.GetUninitializedObject(t);
        }

        // ---- Instantiate ----

        internal static void CopyComponents(Dictionary<Object, Object> map)
        {
            foreach (var kv in new List<KeyValuePair<Object, Object>>(map))
                if (kv.Key is Component src)
                {
                    CopyFields(src, kv.Value, src.GetType(), map, 0);
                    if (src is Behaviour b) ((Behaviour)kv.Value).m_Enabled = b.m_Enabled;
                }
        }

        internal static ScriptableObject CloneScriptable(ScriptableObject so)
        {
            var copy = ScriptableObject.CreateInstance(so.GetType());
            CopyFields(so, copy, so.GetType(), new Dictionary<Object, Object>(), 0);
            return copy;
        }

        static void CopyFields(object src, object dst, Type t, Dictionary<Object, Object> map, int depth)
        {
            foreach (var f in Fields(t)) f.SetValue(dst, CopyValue(f.GetValue(src), f.FieldType, map, depth));
        }

        static object CopyValue(object v, Type t, Dictionary<Object, Object> map, int depth)
        {
            if (IsObject(t)) return v is Object o && map.TryGetValue(o, out var mapped) ? mapped : v;
            if (t == typeof(string)) return v ?? "";
            if (t.IsPrimitive || t.IsEnum) return v;
            var el = Element(t);
            if (el != null)
            {
                var src = v as IList;
                int n = src?.Count ?? 0;
                var dst = t.IsArray ? Array.CreateInstance(el, n) : (IList)Activator.CreateInstance(t);
                for (int i = 0; i < n; i++)
                {
                    var e = CopyValue(src[i], el, map, depth);
                    if (t.IsArray) dst[i] = e; else dst.Add(e);
                }
                return dst;
            }
            if (depth >= MaxDepth) return v;
            var copy = Create(t);
            if (v != null) CopyFields(v, copy, t, map, depth + 1);
            return copy;
        }

        // ---- Reading JSON (JsonUtility rules; Resources adds references and blanks) ----

        internal sealed class Refs
        {
            internal Func<JsonElement, Type, Object> Resolve;
            internal Func<Type, int, Object> Blank;
        }

        internal static void ReadObject(object target, Type t, JsonElement obj, Refs refs, int depth)
        {
            if (refs != null && IsEngine(t))
                foreach (var prop in obj.EnumerateObject())
                {
                    var p = t.GetProperty(prop.Name, BindingFlags.Instance | BindingFlags.Public);
                    if (p != null && p.SetMethod?.IsPublic == true && p.GetIndexParameters().Length == 0)
                        p.SetValue(target, ReadValue(prop.Value, p.PropertyType, p.CanRead ? p.GetValue(target) : null, refs, depth));
                }
            foreach (var f in Fields(t))
            {
                if (obj.TryGetProperty(f.Name, out var e)) f.SetValue(target, ReadValue(e, f.FieldType, f.GetValue(target), refs, depth));
                else if (refs != null) f.SetValue(target, FillBlank(f.FieldType, f.GetValue(target), refs, depth));
            }
        }

        internal static object ReadValue(JsonElement e, Type t, object current, Refs refs, int depth)
        {
            var kind = e.ValueKind;
            if (IsObject(t)) return refs == null ? current : kind == JsonValueKind.Null ? null : refs.Resolve(e, t);
            if (t == typeof(string)) return kind == JsonValueKind.String ? e.GetString() : kind == JsonValueKind.Null ? "" : current;
            if (t == typeof(bool)) return kind == JsonValueKind.True ? true : kind == JsonValueKind.False ? false : current;
            if (t.IsEnum)
            {
                if (kind == JsonValueKind.Number && e.TryGetInt64(out long n)) return Enum.ToObject(t, n);
                if (kind == JsonValueKind.String && Enum.TryParse(t, e.GetString(), out var named)) return named;
                return current;
            }
            if (t.IsPrimitive)
            {
                if (kind != JsonValueKind.Number) return current;
                try
                {
                    if (t == typeof(float)) return (float)e.GetDouble();
                    if (t == typeof(double)) return e.GetDouble();
                    if (t == typeof(char)) return (char)e.GetInt32();
                    return e.TryGetInt64(out long l) ? Convert.ChangeType(l, t) : Convert.ChangeType(Math.Truncate(e.GetDouble()), t);
                }
                catch (OverflowException) { return current; }
            }
            var el = Element(t);
            if (el != null)
            {
                if (kind == JsonValueKind.Null) return t.IsArray ? Array.CreateInstance(el, 0) : Activator.CreateInstance(t);
                if (kind != JsonValueKind.Array) return current;
                var items = new List<object>();
                foreach (var item in e.EnumerateArray()) items.Add(ReadValue(item, el, null, refs, depth));
                var list = t.IsArray ? Array.CreateInstance(el, items.Count) : (IList)Activator.CreateInstance(t);
                for (int i = 0; i < items.Count; i++)
                    if (t.IsArray) list[i] = items[i]; else list.Add(items[i]);
                return list;
            }
            if (depth >= MaxDepth) return current;
            if (kind == JsonValueKind.Null) return current ?? Create(t);
            if (kind != JsonValueKind.Object) return current;
            var inst = current ?? Create(t);
            ReadObject(inst, t, e, refs, depth + 1);
            return inst;
        }

        // A serialized field the data leaves out: references get blank objects, nested data is filled in.
        internal static object FillBlank(Type t, object current, Refs refs, int depth)
        {
            if (IsObject(t)) return current is Object ? current : refs.Blank(t, depth);
            if (t == typeof(string)) return current ?? "";
            if (t.IsPrimitive || t.IsEnum) return current;
            var el = Element(t);
            if (el != null) return current ?? (t.IsArray ? Array.CreateInstance(el, 0) : Activator.CreateInstance(t));
            if (depth >= MaxDepth) return current;
            var inst = current ?? Create(t);
            foreach (var f in Fields(t)) f.SetValue(inst, FillBlank(f.FieldType, f.GetValue(inst), refs, depth + 1));
            return inst;
        }
    }
}
