/*
 * Parallax for the fight background; it sits on the root of the stage's background prefab. Each
 * layer follows the camera's x by its own share, so far layers drift slower than the ground, and
 * grows toward its maxScale as the camera zooms out so that it still fills the screen.
 */
using System;
using UnityEngine;

namespace ZendaRa
{
    public class BackGroundManager : MonoBehaviour
    {
        [Serializable]
        public class Layer
        {
            public Transform layer;
            /// <summary>
            /// Share of the camera's movement the layer follows: 0 stays with the ground, 1 stays
            /// on screen.
            /// </summary>
            public float follow;
            /// <summary>
            /// Scale at the widest zoom (zoom factor 1).
            /// </summary>
            public float maxScale = 1f;
        }

        public static BackGroundManager Instance;

        public Layer[] layers;

        private Vector3[] startPositions;
        private Vector3[] startScales;

        void Awake()
        {
            Instance = this;
            startPositions = new Vector3[layers.Length];
            startScales = new Vector3[layers.Length];
            for (int i = 0; i < layers.Length; i++)
            {
                startPositions[i] = layers[i].layer.localPosition;
                startScales[i] = layers[i].layer.localScale;
            }
        }

        void OnDestroy()
        {
            if (Instance == this)
            {
                Instance = null;
            }
        }

        /// <summary>
        /// zoom is 0 at the closest view and 1 at the widest; direction is the way the scenery
        /// slides across the screen (Right while the camera goes left).
        /// </summary>
        public void LayerScaleAndMove(float zoom, float cameraX, Direction direction)
        {
            for (int i = 0; i < layers.Length; i++)
            {
                Transform layer = layers[i].layer;
                layer.localPosition = startPositions[i] + new Vector3(cameraX * layers[i].follow, 0, 0);
                layer.localScale = startScales[i] * Mathf.Lerp(1f, layers[i].maxScale, zoom);
            }
        }
    }
}
