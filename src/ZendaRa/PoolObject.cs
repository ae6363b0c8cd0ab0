/*
 * Poolable marker component with a pool name, an isPooled flag hidden from the Inspector, and an
 * empty virtual InitOnce for subclasses.
 */
using UnityEngine;
using UnityEngine.Events;

namespace ZendaRa
{
    /// <summary>
    /// Poolable object.
    /// </summary>
    [DisallowMultipleComponent]
    [AddComponentMenu("")]
    public class PoolObject : MonoBehaviour
    {
        [HideInInspector]
        public string poolName;

        [HideInInspector]
        public bool isPooled = false;


        virtual public void InitOnce()
        {


        }


    }
}
