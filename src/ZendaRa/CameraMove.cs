/*
 * Drives the game camera through three modes chosen by SetCameraMode: following a target, shaking,
 * and zooming. Update reads the current mode every frame and eases position, orthographic size
 * and, for zoom, Time.timeScale toward that mode's goal. Shakes and zooms are timed by coroutines
 * that hand control back to follow mode when they finish, reusing the last stored target. While
 * following, it passes its zoom level and direction to BackGroundManager so background layers can
 * move and scale with the camera. Other code reaches it through the static Instance.
 */
using DG.Tweening;
using System;
using System.Collections;
using UnityEngine;

namespace ZendaRa
{
    public class CameraMove : MonoBehaviour
    {
        /// <summary>
        /// Set in Awake, so the most recently awakened camera becomes Instance.
        /// </summary>
        public static CameraMove Instance;

        private void Awake()
        {
            Instance = this;
        }

        private void OnDestroy()
        {
            Instance = null;
        }

        /// <summary>
        /// 摄像头的模式 : 1、跟随目标移动    2、震动    3、缩放
        /// </summary>
        private CameraMode cameraMode;        
        private Transform targetTransform;
        private Transform opponentTransform;
        private Camera mainCamera;
        private float cameraPositionZ;

        /// <summary>
        /// 摄像头的初始正交模式
        /// </summary>
        private float orthSize;
        /// <summary>
        /// Half of the screen's height-to-width ratio; for example, a 1080 by 1920 screen gives
        /// 1920 / 1080 * 0.5 ≈ 0.89.
        /// </summary>
        private float orthFractor;

        /// <summary>
        /// 摄像头的震动用到的变量
        /// </summary>
        Vector3 shakeStartPosition = Vector3.zero;
        private float shakeTime;
        private Vector3 shakeShift;
        CameraShakeConfig cameraShakeConfig;

        /// <summary>
        /// Vertical position saved before a shake, so the y offsets that the shake adds up can
        /// be undone afterwards.
        /// </summary>
        private Vector3 prePos; // 之前的位置

        /// <summary>
        /// 视网膜的宽度
        /// </summary>
        private float screenWidthInWorld;

        /// <summary>
        /// 视网膜的高度
        /// </summary>
        private float screenHeightInWorld;


        /// <summary>
        /// 黄金分割线
        /// </summary>
        private float goldDividingLine;


        /// <summary>
        /// z distance from the camera (placed at z = -10) to the z = 0 plane where the fight
        /// happens, for ScreenToWorldPoint.
        /// </summary>
        public const float CameraDistance = 10f;

        public Camera MainCamera
        {
            get { return mainCamera; }
        }

        public CameraMode CameraMode
        {
            get { return cameraMode; }
        }

        public float ScreenWidthInWorld
        {
            get { return screenWidthInWorld; }
        }

        public float ScreenHeightInWorld
        {
            get { return screenHeightInWorld; }
        }

        public float GoldDividingLine
        {
            get { return goldDividingLine;}
        }

        /// <summary>
        /// 跟随目标移动的模式的配置
        /// </summary>
        public CameraMoveToPlayerConfig moveToPlayerConfig;
        /// <summary>
        /// 小震动的配置
        /// </summary>
        public CameraShakeConfig smallCameraShakeConfig;
        /// <summary>
        /// 大震动的配置
        /// </summary>
        public CameraShakeConfig bigCameraShakeConfig;
        public ZoomConfig zoomConfig;


        // Use this for initialization
        private void Start()
        {
            mainCamera = GetComponent<Camera>();

            cameraPositionZ = this.transform.localPosition.z;
            this.transform.localPosition = new Vector3(this.transform.localPosition.x, this.transform.localPosition.y, cameraPositionZ);
            orthFractor = (float)Screen.height / Screen.width * 0.5f;

            // World height is twice the orthographic half-height, and width follows from the
            // aspect; size 5 at 16:9 gives 10 by about 17.78 units. These values are captured once
            // here and do not follow later zoom changes.
            screenHeightInWorld = 2f * mainCamera.orthographicSize;
            screenWidthInWorld = screenHeightInWorld * mainCamera.aspect;

            // The camera aims this many world units to the right of the target.
            goldDividingLine = 1.5f;
        }

        // Update is called once per frame
        void Update()
        {
            switch (cameraMode)
            {
                case CameraMode.FollowTarget:
                    if (targetTransform != null)
                    {
                        float targetPositionX = targetTransform.position.x;
                        // Only the vertical follow is clamped to the config's band, so the
                        // horizontal follow never stops.
                        float targetPositionY = Mathf.Clamp(targetTransform.position.y, moveToPlayerConfig.yMin, moveToPlayerConfig.yMax);
                        // Moves a fixed fraction (speedLerp) of the remaining distance each frame,
                        // so it eases in and slows near the goal rather than snapping.
                        this.transform.position = Vector3.Lerp(this.transform.localPosition, new Vector3(targetPositionX + goldDividingLine, targetPositionY, cameraPositionZ), moveToPlayerConfig.speedLerp);

                        // Eases the size toward orthSize, which SetOrthSize may raise and
                        // SetCameraMode resets to the minimum.
                        mainCamera.orthographicSize = Mathf.Lerp(mainCamera.orthographicSize, orthSize, moveToPlayerConfig.speedLerp);
                        // Maps the size onto 0..1 across orthogMin..orthogMax; with a band of
                        // 5..8, size 6.5 gives 0.5.
                        var valueFactor = (mainCamera.orthographicSize - moveToPlayerConfig.orthogMin) / (moveToPlayerConfig.orthogMax - moveToPlayerConfig.orthogMin);
                        // Skips background updates once the camera is within 0.01 units of the
                        // target horizontally.
                        if (Mathf.Abs(transform.position.x - targetPositionX) > 0.01f)
                        {
                            // Reports Right when the camera is past the offset aim point and Left
                            // otherwise.
                            BackGroundManager.Instance.LayerScaleAndMove(valueFactor, transform.position.x, transform.position.x > targetPositionX + GoldDividingLine ? Direction.Right : Direction.Left);
                        }
                    }

                    break;
                case CameraMode.Shake:
                    if (shakeTime > 0)
                    {
                        // Only the y part of a random point in a circle is used, so the shake is
                        // vertical. Offsets add up every frame and are not reset here.
                        shakeShift = UnityEngine.Random.insideUnitCircle * cameraShakeConfig.shakeAmount;
                        transform.position += new Vector3(0, shakeShift.y, 0);
                        // decreaseFactor speeds up the countdown; for example, a factor of 2 ends
                        // a 0.5 s shake in 0.25 s.
                        shakeTime -= Time.deltaTime * cameraShakeConfig.decreaseFactor;
                    }
                    else
                    {
                        shakeTime = 0f;
                        shakeShift = Vector3.zero;
                    }
                    break;
                case CameraMode.Zoom:
                    // 位置
                    if (null != targetTransform)
                    {
                        float targetPositionX = targetTransform.position.x;
                        float cameraPenitionY = transform.position.y;
                        // The camera keeps its current height during a zoom and follows the target
                        // only horizontally.
                        this.transform.position = Vector3.Lerp(this.transform.localPosition, new Vector3(targetPositionX, cameraPenitionY, cameraPositionZ), zoomConfig.zoomSpeed);
                    }
                    // 摄像机大小
                    mainCamera.orthographicSize = Mathf.Lerp(mainCamera.orthographicSize, zoomConfig.orthogMin, zoomConfig.zoomSpeed);
                    // 时间缩放
                    Time.timeScale = Mathf.Lerp(Time.timeScale, zoomConfig.timeScale, zoomConfig.zoomSpeed);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// 获取屏幕宽度世界坐标的边界
        /// </summary>
        /// <returns></returns>
        public Vector2 GetScreenToWorldLimit()
        {
            // Left and right world x edges around the camera; at x = 3 with a width of 17.78, this
            // gives about (-5.89, 11.89).
            return new Vector2(transform.position.x - screenWidthInWorld / 2, transform.position.x + screenWidthInWorld / 2);
        }
        
        /// <summary>
        /// 小震动
        /// </summary>
        public void SetCameraSmallShake()
        {
            prePos = transform.position;
            // The config has to be set before SetCameraShake runs, because SetCameraMode(Shake)
            // reads its shakeTime.
            cameraShakeConfig = smallCameraShakeConfig;
            StartCoroutine(SetCameraShake());
        }

        /// <summary>
        /// 大震动
        /// </summary>
        public void setCameraBigShake()
        {
            // Records the pre-shake position so the coroutine can restore its y when the shake
            // ends.
            prePos = transform.position;
            cameraShakeConfig = bigCameraShakeConfig;
            StartCoroutine(SetCameraShake());
        }

        IEnumerator SetCameraShake()
        {
            SetCameraMode(CameraMode.Shake);
            // WaitForSeconds uses scaled time, so a lowered Time.timeScale makes the shake last
            // longer in real time.
            yield return new WaitForSeconds(cameraShakeConfig.shakeTime);
            // Restores the y saved in prePos and keeps the current x and z.
            transform.position = new Vector3(transform.position.x, prePos.y, transform.position.z);
            // Returns to following the target that was stored before the shake.
            SetCameraMode(CameraMode.FollowTarget, targetTransform);
        }

        /// <summary>
        /// 设置摄像头模式
        /// </summary>
        /// <param name="mode">模式</param>
        /// <param name="target">目标</param>
        public void SetCameraMode(CameraMode mode, Transform target = null)
        {
            cameraMode = mode;

            switch (mode)
            {
                case CameraMode.FollowTarget:
                    // Entering follow mode always resets the requested size to the minimum, so the
                    // camera eases back to its closest view.
                    orthSize = moveToPlayerConfig.orthogMin;
                    targetTransform = target;
                    break;
                case CameraMode.Shake:
                    shakeStartPosition = this.transform.position;
                    shakeTime = cameraShakeConfig.shakeTime;
                    break;
                case CameraMode.Zoom:
                    targetTransform = target;
                    // Zoom ends on its own after zoomConfig.zoomTime in the StartZoom coroutine.
                    StartCoroutine(StartZoom());
                    break;
            }
        }

        public void SetOrthSize(float size)
        {
            // Size requests are ignored in any mode other than follow.
            if (cameraMode == CameraMode.FollowTarget)
            {
                // Scales the request by orthogMax and clamps it; with 5..8, 0.5 gives 4, which is
                // clamped to 5, and 0.8 gives 6.4.
                orthSize = Mathf.Clamp(size * moveToPlayerConfig.orthogMax, moveToPlayerConfig.orthogMin, moveToPlayerConfig.orthogMax);
            }
        }

        /// <summary>
        /// 开始缩放
        /// </summary>
        IEnumerator StartZoom()
        {
            // Time is still being slowed while this waits, so the real delay is longer than
            // zoomTime.
            yield return new WaitForSeconds(zoomConfig.zoomTime);
            TimeManager.Instance.SetTimeScale(1f);
            // Sets the mode directly rather than through SetCameraMode, so the zoom target and the
            // previous orthSize carry over into follow mode.
            cameraMode = CameraMode.FollowTarget;
        }
    }
}
