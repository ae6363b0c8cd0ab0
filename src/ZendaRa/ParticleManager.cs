/*
 * Plays the particle effects that ZendaRaData.particleObjectArray lists by type. Each effect comes
 * from ResourceManager's pool for its prefab path. An effect not marked notDestroy goes back to
 * the pool by itself after EFFECT_TIME seconds; the others are returned by whoever keeps them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace ZendaRa
{
    public class ParticleManager : MonoBehaviour
    {
        const float EFFECT_TIME = 2f;
        const int POOL_SIZE = 10;

        public static ParticleManager Instance;

        private Dictionary<ParticleType, ParticleObject> particleDictionary = new Dictionary<ParticleType, ParticleObject>();

        void Awake()
        {
            Instance = this;
            foreach (ParticleObject particleObject in ZendaRaData.Instance.particleObjectArray)
            {
                particleDictionary[particleObject.particleType] = particleObject;
            }
        }

        public GameObject PlayEffect(ParticleType type, Vector3 position)
        {
            return PlayEffect(type, position, null, 1);
        }

        /// <summary>
        /// The effect follows parent (none: the scene root) and faces direction along x (1 right,
        /// -1 left).
        /// </summary>
        public GameObject PlayEffect(ParticleType type, Vector3 position, Transform parent, int direction)
        {
            GameObject obj = GetEffect(type);
            if (obj != null)
            {
                obj.transform.position = position;
                obj.transform.SetParent(parent, true);
                if (parent != null && parent.lossyScale.x < 0)
                {
                    direction = -direction;
                }
                Vector3 scale = obj.transform.localScale;
                obj.transform.localScale = new Vector3(Mathf.Abs(scale.x) * direction, scale.y, scale.z);
            }
            return obj;
        }

        public GameObject PlayEffect(ParticleType type, Vector3 position, Quaternion rotation)
        {
            GameObject obj = GetEffect(type);
            if (obj != null)
            {
                obj.transform.position = position;
                obj.transform.rotation = rotation;
            }
            return obj;
        }

        GameObject GetEffect(ParticleType type)
        {
            ParticleObject particleObject;
            if (!particleDictionary.TryGetValue(type, out particleObject))
            {
                Debug.LogError("No particle effect for " + type);
                return null;
            }
            GameObject obj = ResourceManager.Instance.GetObjectFromPool(particleObject.path, true, POOL_SIZE);
            if (obj != null && !particleObject.notDestroy)
            {
                StartCoroutine(ReturnLater(obj));
            }
            return obj;
        }

        IEnumerator ReturnLater(GameObject obj)
        {
            yield return new WaitForSeconds(EFFECT_TIME);
            // An effect whose parent has been destroyed is gone with it.
            ResourceManager.Instance.ReturnObjectToPool(obj);
        }
    }
}
