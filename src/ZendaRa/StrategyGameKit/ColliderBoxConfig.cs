/*
 * Resource paths to the square and circle collider box prefabs.
 */
using UnityEngine;
namespace ZendaRa.StrategyGameKit
{
    [System.Serializable]
    public class ColliderBoxConfig
    {
        public string squreBoxPrefabPath;
        public string circleBoxPrefabPath;
    }
}
