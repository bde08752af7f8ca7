// Stand-in for the Unity engine's Object: lifetime, null comparison, Instantiate, Destroy, DontDestroyOnLoad.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Identity comes from a process-wide counter that is bumped on each construction and each
    /// CloneAsset. A destroyed flag makes the bool conversion and == treat the object as null.
    /// Instantiate clones a GameObject tree through a map from originals to copies, then places the
    /// root and enters it into the scene.
    /// </summary>
    public class Object
    {
        static int s_NextId;

        [NonSerialized] internal bool m_Destroyed;
        /// <summary>
        /// IDs count up from 1 and stay positive, whereas Unity gives objects created at runtime
        /// negative instance IDs.
        /// </summary>
        [NonSerialized] int m_Id = System.Threading.Interlocked.Increment(ref s_NextId);
        [NonSerialized] string m_Name = "";

        public virtual string name { get => m_Name; set => m_Name = value; }

        public int GetInstanceID() => m_Id;

        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.m_Destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = !a, bNull = !b;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);

        public override bool Equals(object other) => other is Object o ? this == o : other == null && !this;
        public override int GetHashCode() => m_Id;
        public override string ToString() => name + " (" + GetType().FullName + ")";

        // Called for art/asset objects that Instantiate copies as a whole.
        internal virtual Object CloneAsset()
        {
            var copy = (Object)MemberwiseClone();
            copy.m_Id = System.Threading.Interlocked.Increment(ref s_NextId);
            return copy;
        }

        public static void Destroy(Object obj) => Destroy(obj, 0);

        public static void Destroy(Object obj, float t)
        {
            if (!obj) return;
            EngineLoop.QueueDestroy(obj, t);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject go) go.DestroyNow();
            else if (obj is Component c) c.DestroyNow();
            else obj.m_Destroyed = true;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (!go) return;
            go.transform.root.gameObject.m_DontDestroyOnLoad = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            foreach (var go in EngineLoop.SceneObjects())
                if (go.activeInHierarchy)
                    foreach (var c in go.m_Components)
                        if (c is T t && !c.m_Destroyed) return t;
            return null;
        }

        public static Object Instantiate(Object original) => Instantiate<Object>(original);

        public static T Instantiate<T>(T original) where T : Object => Clone(original, null, false, null);

        public static T Instantiate<T>(T original, Transform parent) where T : Object => Clone(original, parent, false, null);

        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object =>
            Clone(original, parent, worldPositionStays, null);

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object =>
            Clone(original, null, true, (position, rotation));

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object =>
            Clone(original, parent, true, (position, rotation));

        static T Clone<T>(T original, Transform parent, bool worldPositionStays, (Vector3, Quaternion)? pose) where T : Object
        {
            if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null)
            {
                Object copy = original is ScriptableObject so ? Serial.CloneScriptable(so) : original.CloneAsset();
                copy.name = original.name + "(Clone)";
                return (T)copy;
            }

            var map = new Dictionary<Object, Object>();
            GameObject root = source.CloneTree(map);
            root.name = source.name + "(Clone)";
            Serial.CopyComponents(map);
            Transform rt = root.transform, st = source.transform;
            if (pose == null && parent == null && st.parent != null)
                pose = (st.position, st.rotation);
            if (parent != null)
                rt.SetParentRaw(parent);
            if (pose != null)
            {
                rt.position = pose.Value.Item1;
                rt.rotation = pose.Value.Item2;
            }
            else if (parent != null && worldPositionStays)
            {
                rt.position = st.position;
                rt.rotation = st.rotation;
            }
            if (parent == null || parent.gameObject.m_InScene)
                root.EnterScene();
            return original is GameObject ? (T)(Object)root : (T)map[original];
        }
    }
}
