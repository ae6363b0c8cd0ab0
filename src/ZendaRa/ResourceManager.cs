/*
 * Pools GameObjects by resource path. An object is made from the prefab at that path, or, for a
 * pool without a prefab (such as "damage_box"), as an empty object with the pool's component. It
 * carries a PoolObject naming its pool, whose InitOnce runs once when it is made. A returned
 * object is switched off and kept for the next request, up to the pool's size; past that, and for
 * objects of no pool, it is destroyed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Object = UnityEngine.Object;

namespace ZendaRa
{
    public class ResourceManager : Singleton<ResourceManager>
    {
        class Pool
        {
            public int size;
            public Stack<PoolObject> idle = new Stack<PoolObject>();
        }

        private Dictionary<string, Pool> poolDictionary = new Dictionary<string, Pool>();

        /// <summary>
        /// An active object of the pool at path, at the scene root; null when none is spare and
        /// autoCreate is off. poolSize is how many returned objects the pool keeps. componentType
        /// is the PoolObject type a new object gets when its prefab has none; withoutPrefab makes
        /// the object from that type alone.
        /// </summary>
        public GameObject GetObjectFromPool(string path, bool autoCreate = true, int poolSize = 1, Type componentType = null, bool withoutPrefab = false)
        {
            Pool pool;
            if (!poolDictionary.TryGetValue(path, out pool))
            {
                pool = new Pool();
                poolDictionary.Add(path, pool);
            }
            pool.size = Mathf.Max(pool.size, poolSize);

            while (pool.idle.Count > 0)
            {
                PoolObject pooled = pool.idle.Pop();
                // Objects kept under a scene that has since been unloaded are gone.
                if (pooled != null)
                {
                    pooled.isPooled = false;
                    pooled.transform.SetParent(null);
                    pooled.gameObject.SetActive(true);
                    return pooled.gameObject;
                }
            }
            if (!autoCreate)
            {
                return null;
            }

            GameObject obj;
            if (withoutPrefab)
            {
                obj = new GameObject(path);
            }
            else
            {
                GameObject prefab = Resources.Load<GameObject>(path);
                if (prefab == null)
                {
                    Debug.LogError("No prefab at " + path);
                    return null;
                }
                obj = Object.Instantiate(prefab);
                obj.SetActive(true);
            }
            PoolObject poolObject = obj.GetComponent<PoolObject>();
            if (poolObject == null)
            {
                poolObject = (PoolObject)obj.AddComponent(componentType ?? typeof(PoolObject));
            }
            poolObject.poolName = path;
            poolObject.InitOnce();
            return obj;
        }

        public void ReturnObjectToPool(GameObject obj)
        {
            if (obj == null)
            {
                return;
            }
            PoolObject poolObject = obj.GetComponent<PoolObject>();
            Pool pool = null;
            if (poolObject != null && poolObject.isPooled)
            {
                return;
            }
            if (poolObject != null && poolDictionary.TryGetValue(poolObject.poolName, out pool) && pool.idle.Count < pool.size)
            {
                poolObject.isPooled = true;
                obj.SetActive(false);
                pool.idle.Push(poolObject);
            }
            else
            {
                Object.Destroy(obj);
            }
        }
    }
}
