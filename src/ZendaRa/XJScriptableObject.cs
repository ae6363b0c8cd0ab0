/*
 * Base data asset type whose empty, overridable Init runs after loading.
 */
using UnityEngine;

namespace ZendaRa
{
    public class XJScriptableObject : ScriptableObject
    {
        public virtual void Init()
        {
            
        }
    }
}
