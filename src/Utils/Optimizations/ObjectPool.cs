/*
 * The pool keeps two maps: each pooled prefab to its idle copies, and each copy handed out by a
 * pooled Spawn to its prefab. A prefab is pooled only after CreatePool has been called for it.
 * Before that, Spawn just instantiates it and the later Recycle destroys that copy. Idle copies
 * sit inactive under one root object that survives scene loads.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Utils.Optimizations
{
    /// <summary>
    /// Reuses instances of prefabs. Spawn takes a pooled copy (or makes a new one) and sends it
    /// OnPoolSpawn; Recycle sends OnPoolRecycle and puts the copy back, inactive. A copy that no
    /// pool made is destroyed on Recycle. Copies destroyed elsewhere (e.g. with their scene) are
    /// skipped.
    /// </summary>
    public static class ObjectPool
    {
        /// <summary>
        /// Entries are created only by CreatePool. Each prefab's list works as a stack: Spawn pops
        /// from the end and Recycle pushes onto it.
        /// </summary>
        private static readonly Dictionary<GameObject, List<GameObject>> _pooledObjects = new Dictionary<GameObject, List<GameObject>>();
        /// <summary>
        /// Keyed by the live copy. An entry exists only between a pooled Spawn and its Recycle, so
        /// recycling the same copy twice destroys it the second time.
        /// </summary>
        private static readonly Dictionary<GameObject, GameObject> _spawnedObjects = new Dictionary<GameObject, GameObject>();
        private static Transform _root;

        private static Transform Root
        {
            get
            {
                // The root is made on first use and made again if it has been destroyed.
                // DontDestroyOnLoad keeps the idle copies alive across scene loads.
                if (_root == null)
                {
                    var go = new GameObject("ObjectPool");
                    Object.DontDestroyOnLoad(go);
                    _root = go.transform;
                }
                return _root;
            }
        }

        public static void CreatePool<T>(T prefab, int initialPoolSize) where T : Component
        {
            CreatePool(prefab.gameObject, initialPoolSize);
        }

        public static void CreatePool(GameObject prefab, int initialPoolSize)
        {
            // A prefab that is already pooled is left as it is, so a second call never grows its
            // pool.
            if (prefab == null || _pooledObjects.ContainsKey(prefab))
                return;

            var list = new List<GameObject>();
            _pooledObjects.Add(prefab, list);
            for (int i = 0; i < initialPoolSize; i++)
            {
                var obj = Object.Instantiate(prefab);
                obj.SetActive(false);
                obj.transform.SetParent(Root);
                list.Add(obj);
            }
        }

        public static T Spawn<T>(T prefab) where T : Component
        {
            return Spawn(prefab.gameObject).GetComponent<T>();
        }

        public static T Spawn<T>(T prefab, Transform parent) where T : Component
        {
            return Spawn(prefab.gameObject, parent).GetComponent<T>();
        }

        public static GameObject Spawn(GameObject prefab)
        {
            // Without a parent, the prefab's own local position and rotation are used as the world
            // pose.
            return Spawn(prefab, null, prefab.transform.localPosition, prefab.transform.localRotation);
        }

        public static GameObject Spawn(GameObject prefab, Transform parent)
        {
            return Spawn(prefab, parent, Vector3.zero, Quaternion.identity);
        }

        public static GameObject Spawn(GameObject prefab, Vector3 position)
        {
            return Spawn(prefab, null, position, Quaternion.identity);
        }

        public static GameObject Spawn(GameObject prefab, Vector3 position, Quaternion rotation)
        {
            return Spawn(prefab, null, position, rotation);
        }

        /// <summary>
        /// Position and rotation are local to parent, or world ones without a parent.
        /// </summary>
        public static GameObject Spawn(GameObject prefab, Transform parent, Vector3 position, Quaternion rotation)
        {
            List<GameObject> list;
            // With no pool for the prefab, Spawn returns a plain instance that is neither tracked
            // nor notified.
            if (!_pooledObjects.TryGetValue(prefab, out list))
            {
                var single = Object.Instantiate(prefab);
                Place(single.transform, parent, position, rotation);
                return single;
            }

            GameObject obj = null;
            // Copies destroyed while idle read as null and are dropped here. An emptied stack
            // falls through to a new instance.
            while (obj == null && list.Count > 0)
            {
                obj = list[list.Count - 1];
                list.RemoveAt(list.Count - 1);
            }
            if (obj == null)
                obj = Object.Instantiate(prefab);

            Place(obj.transform, parent, position, rotation);
            // The copy is activated only after placing, so scripts enabled here already see their
            // final parent and pose.
            obj.SetActive(true);
            _spawnedObjects[obj] = prefab;
            Notify(obj, "OnPoolSpawn");
            return obj;
        }

        public static void Recycle<T>(T obj) where T : Component
        {
            Recycle(obj.gameObject);
        }

        public static void Recycle(GameObject obj)
        {
            GameObject prefab;
            if (!_spawnedObjects.TryGetValue(obj, out prefab))
            {
                Object.Destroy(obj);
                return;
            }

            _spawnedObjects.Remove(obj);
            // OnPoolRecycle is sent while the copy is still active and in place, before it is
            // hidden and moved under the root.
            Notify(obj, "OnPoolRecycle");
            obj.SetActive(false);
            obj.transform.SetParent(Root);
            _pooledObjects[prefab].Add(obj);
        }

        /// <summary>
        /// Calls the parameterless method of that name on each script of the object that has one.
        /// </summary>
        private static void Notify(GameObject obj, string methodName)
        {
            foreach (var behaviour in obj.GetComponents<MonoBehaviour>())
            {
                // Only instance methods with no parameters match. DoNotWrapExceptions lets a
                // handler's exception reach the caller as it was thrown.
                var method = behaviour.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
                if (method != null)
                    method.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, null, null);
            }
        }

        private static void Place(Transform transform, Transform parent, Vector3 position, Quaternion rotation)
        {
            // SetParent keeps the world pose, so both local values are set afterwards. With a null
            // parent they act as world values.
            transform.SetParent(parent);
            transform.localPosition = position;
            transform.localRotation = rotation;
        }
    }

    public static class ObjectPoolExtensions
    {
        /// <summary>
        /// Lets a component prefab spawn itself as prefab.Spawn(), through the pooled path.
        /// </summary>
        public static T Spawn<T>(this T prefab) where T : Component
        {
            return ObjectPool.Spawn(prefab);
        }
    }
}
