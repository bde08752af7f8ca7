// Stand-in for the Unity engine's Resources: prefabs and assets read from Resources/*.json beside the program; art is blank.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Resources
    {
        internal static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();
        static readonly Dictionary<string, Type> s_Types = new Dictionary<string, Type>();
        static readonly JsonElement s_Empty = JsonDocument.Parse("{}").RootElement.Clone();
        static readonly JsonDocumentOptions s_Options = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };

        static string Root => Path.Combine(AppContext.BaseDirectory, "Resources");

        public static Object Load(string path) => Load(path, typeof(Object));
        public static T Load<T>(string path) where T : Object => (T)Load(path, typeof(T));

        public static Object Load(string path, Type systemTypeInstance)
        {
            var t = systemTypeInstance;
            bool fromFile = t == typeof(Object) || t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t) || typeof(ScriptableObject).IsAssignableFrom(t);
            // Any type other than Object, GameObject, a component or a ScriptableObject never
            // touches the disk: a new blank instance is made and cached under the path plus the
            // type's full name. So a path with no asset behind it still returns an object, where
            // Unity's Resources.Load returns null for a missing asset.
            if (!fromFile)
            {
                string key = path + "|" + t.FullName;
                if (!s_Cache.TryGetValue(key, out var art) || !art)
                {
                    art = (Object)Serial.Create(t);
                    art.name = Path.GetFileName(path);
                    s_Cache[key] = art;
                }
                return art;
            }
            var obj = LoadFile(path);
            if (obj is GameObject go)
                return t == typeof(Object) || t == typeof(GameObject) ? go : typeof(Component).IsAssignableFrom(t) ? go.GetComponent(t) : null;
            return obj != null && t.IsInstanceOfType(obj) ? obj : null;
        }

        public static T[] LoadAll<T>(string path) where T : Object
        {
            var list = new List<T>();
            var dir = Path.Combine(Root, path);
            if (Directory.Exists(dir))
                foreach (var file in Directory.GetFiles(dir, "*.json", SearchOption.AllDirectories))
                {
                    var rel = Path.GetRelativePath(Root, file);
                    if (Load(rel.Substring(0, rel.Length - 5).Replace('\\', '/'), typeof(T)) is T item) list.Add(item);
                }
            return list.ToArray();
        }

        /// <summary>
        /// Returns an operation already marked done and releases nothing; Unity's version unloads
        /// unreferenced assets and completes asynchronously.
        /// </summary>
        public static AsyncOperation UnloadUnusedAssets() => new AsyncOperation { isDone = true };

        static Object LoadFile(string path)
        {
            if (s_Cache.TryGetValue(path, out var cached) && cached) return cached;
            var file = Path.Combine(Root, path + ".json");
            if (!File.Exists(file)) return null;
            using var doc = JsonDocument.Parse(File.ReadAllText(file), s_Options);
            var e = doc.RootElement;
            Object result;
            if (e.TryGetProperty("components", out _) || e.TryGetProperty("children", out _))
                result = LoadPrefab(e, path);
            else
            {
                var type = FindType(e.GetProperty("type").GetString());
                if (type == null) { Debug.LogError("Resources: " + path + " names the missing type " + e.GetProperty("type").GetString()); return null; }
                var so = ScriptableObject.CreateInstance(type);
                so.name = Path.GetFileName(path);
                s_Cache[path] = so;
                if (e.TryGetProperty("fields", out var fields))
                    Serial.ReadObject(so, type, fields, References(null), 0);
                result = so;
            }
            s_Cache[path] = result;
            return result;
        }

        internal static Type FindType(string fullName)
        {
            if (s_Types.TryGetValue(fullName, out var t)) return t;
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
                if ((t = asm.GetType(fullName)) != null) break;
            if (t == null)
                try { t = System.Reflection.Assembly.Load("Game").GetType(fullName); } catch (IOException) { }
            return s_Types[fullName] = t;
        }

        static GameObject LoadPrefab(JsonElement e, string path)
        {
            var pending = new List<(Component, Type, JsonElement)>();
            var root = Build(e, pending);
            if (!e.TryGetProperty("name", out _)) root.name = Path.GetFileName(path);
            s_Cache[path] = root;
            var refs = References(root);
            foreach (var (c, type, fields) in pending)
                Serial.ReadObject(c, type, fields, refs, 0);
            return root;
        }

        static GameObject Build(JsonElement e, List<(Component, Type, JsonElement)> pending)
        {
            var go = new GameObject(e.TryGetProperty("name", out var n) ? n.GetString() : "GameObject", true);
            if (e.TryGetProperty("active", out var a)) go.m_ActiveSelf = a.GetBoolean();
            if (e.TryGetProperty("tag", out var tag) && tag.GetString() != "") go.tag = tag.GetString();
            if (e.TryGetProperty("layer", out var layer)) go.layer = layer.GetInt32();
            var rt = (RectTransform)go.transform;
            if (e.TryGetProperty("position", out var p)) rt.localPosition = new Vector3(p[0].GetSingle(), p[1].GetSingle(), p[2].GetSingle());
            if (e.TryGetProperty("anchoredPosition", out var ap)) rt.anchoredPosition = new Vector2(ap[0].GetSingle(), ap[1].GetSingle());
            if (e.TryGetProperty("scale", out var s)) rt.localScale = new Vector3(s[0].GetSingle(), s[1].GetSingle(), s[2].GetSingle());
            var claimed = new HashSet<Component> { rt };
            if (e.TryGetProperty("components", out var comps))
                foreach (var ce in comps.EnumerateArray())
                {
                    var type = FindType(ce.GetProperty("type").GetString());
                    // A component whose type can't be found is skipped after the warning and left
                    // off the object entirely; Unity keeps a missing-script entry on the object in
                    // its place.
                    if (type == null) { Debug.LogWarning("The referenced script (" + ce.GetProperty("type").GetString() + ") on " + go.name + " is missing!"); continue; }
                    Component c = null;
                    foreach (var existing in go.m_Components)
                        if (existing.GetType() == type && (existing is Transform || !claimed.Contains(existing))) { c = existing; break; }
                    c ??= go.AddComponent(type);
                    claimed.Add(c);
                    if (ce.TryGetProperty("enabled", out var en))
                    {
                        if (c is Behaviour b) b.m_Enabled = en.GetBoolean();
                        else if (c is Renderer r) r.enabled = en.GetBoolean();
                    }
                    pending.Add((c, type, ce.TryGetProperty("fields", out var f) ? f : s_Empty));
                }
            if (e.TryGetProperty("children", out var children))
                foreach (var ch in children.EnumerateArray())
                    Build(ch, pending).transform.SetParentRaw(go.transform);
            return go;
        }

        // {"$ref":"Path/From/Root"} inside the prefab, {"$asset":"a/b"} another resource; left-out references get blanks.
        static Serial.Refs References(GameObject root)
        {
            var refs = new Serial.Refs();
            refs.Resolve = (e, t) =>
            {
                if (e.ValueKind == JsonValueKind.Object && e.TryGetProperty("$ref", out var r) && root != null)
                {
                    var path = r.GetString();
                    var target = path == "" ? root.transform : root.transform.Find(path);
                    if (target == null) { Debug.LogError("Resources: no object at " + path + " in " + root.name); return null; }
                    return Pick(target.gameObject, t);
                }
                if (e.ValueKind == JsonValueKind.Object && e.TryGetProperty("$asset", out var asset))
                {
                    var loaded = Load(asset.GetString(), t == typeof(GameObject) || typeof(Component).IsAssignableFrom(t) ? typeof(GameObject) : t);
                    return loaded is GameObject go ? Pick(go, t) : loaded;
                }
                Debug.LogError("Resources: a reference must be {\"$ref\":...} or {\"$asset\":...}: " + e);
                return null;
            };
            // A serialized reference that the file leaves out is filled with a blank object from
            // Blank, while a Unity asset loads an unassigned reference as null.
            refs.Blank = Blank;
            return refs;
        }

        static Object Pick(GameObject go, Type t) => t == typeof(GameObject) || t == typeof(Object) ? go : go.GetComponent(t);

        static Object Blank(Type t, int depth)
        {
            if (t.IsAbstract || depth > 3) return null;
            if (t == typeof(GameObject)) return new GameObject("Blank", true);
            if (typeof(Component).IsAssignableFrom(t))
            {
                var go = new GameObject(t.Name, true);
                var c = go.AddComponent(t);
                var refs = new Serial.Refs { Blank = (bt, d) => Blank(bt, d + depth + 1) };
                foreach (var f in Serial.Fields(t)) f.SetValue(c, Serial.FillBlank(f.FieldType, f.GetValue(c), refs, 0));
                return c;
            }
            var obj = typeof(ScriptableObject).IsAssignableFrom(t) ? ScriptableObject.CreateInstance(t) : (Object)Serial.Create(t);
            obj.name = "Blank";
            return obj;
        }
    }
}
