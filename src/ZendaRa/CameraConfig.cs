/*
 * Settings for CameraMove's three modes: following the player, shaking and zooming. They are set
 * on the camera in the fight scene.
 */
using System;

namespace ZendaRa
{
    /// <summary>
    /// 跟随目标移动的配置
    /// </summary>
    [Serializable]
    public class CameraMoveToPlayerConfig
    {
        /// <summary>
        /// Share of the remaining distance and size closed each frame.
        /// </summary>
        public float speedLerp;
        /// <summary>
        /// Band the camera's y is kept in.
        /// </summary>
        public float yMin;
        public float yMax;
        /// <summary>
        /// Orthographic size band: the closest and the widest view.
        /// </summary>
        public float orthogMin;
        public float orthogMax;
    }

    /// <summary>
    /// 震动的配置
    /// </summary>
    [Serializable]
    public class CameraShakeConfig
    {
        public float shakeTime;
        /// <summary>
        /// Largest vertical offset added in one frame.
        /// </summary>
        public float shakeAmount;
        /// <summary>
        /// How much faster than real time the shake runs out.
        /// </summary>
        public float decreaseFactor;
    }

    /// <summary>
    /// 缩放的配置
    /// </summary>
    [Serializable]
    public class ZoomConfig
    {
        public float zoomTime;
        public float zoomSpeed;
        /// <summary>
        /// Orthographic size zoomed in to.
        /// </summary>
        public float orthogMin;
        /// <summary>
        /// Time scale eased to while zooming.
        /// </summary>
        public float timeScale;
    }
}
