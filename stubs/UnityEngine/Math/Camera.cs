// Stand-in for UnityEngine.Camera (Unity engine): the screen <-> world mapping; draws nothing.
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        // Defaults of a 2D project's camera.
        public bool orthographic = true;
        public float orthographicSize = 5f;

        float aspectOverride = -1f;

        // The first enabled camera on an active object tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (Camera cam in FindObjectsOfType<Camera>())
                    if (cam.enabled && cam.gameObject.tag == "MainCamera")
                        return cam;
                return null;
            }
        }

        public int pixelWidth => Screen.width;
        public int pixelHeight => Screen.height;

        public float aspect
        {
            get => aspectOverride > 0f ? aspectOverride : (float)pixelWidth / Math.Max(pixelHeight, 1);
            set => aspectOverride = value;
        }

        // Screen pixels (z = distance from the camera) to world space.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            float h = orthographicSize;
            var local = new Vector3((position.x / pixelWidth * 2f - 1f) * h * aspect, (position.y / pixelHeight * 2f - 1f) * h, position.z);
            return transform.position + transform.rotation * local;
        }

        // World space to screen pixels; z is the distance in front of the camera.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float h = orthographicSize;
            if (h == 0f)
                return new Vector3(pixelWidth / 2f, pixelHeight / 2f, local.z);
            return new Vector3((local.x / (h * aspect) + 1f) * 0.5f * pixelWidth, (local.y / h + 1f) * 0.5f * pixelHeight, local.z);
        }
    }
}
