/*
 * Keeps the game's clock: whether the fight is paused, the time step characters move by, the time
 * scale, and a timestamp in whole seconds. The timestamp is set once at startup (from the time
 * server or the device clock) and then advances with real time.
 */
using System;
using UnityEngine;

namespace ZendaRa
{
    public class TimeManager : MonoBehaviour
    {
        public static TimeManager Instance;

        /// <summary>
        /// Timestamps count seconds from this point.
        /// </summary>
        public static readonly DateTime TimeZeroPoint = new DateTime(1970, 1, 1);

        private bool isPaused;

        // The scale that un-pausing gives back to the game.
        private float timeScale = 1f;

        private int timeStamp;

        private float timeStampSetAt;

        /// <summary>
        /// This frame's game time step; 0 while paused.
        /// </summary>
        public static float FrameTime
        {
            get { return (Instance != null && Instance.isPaused) ? 0f : Time.deltaTime; }
        }

        public bool IsPaused
        {
            get { return isPaused; }
        }

        public int TimeStamp
        {
            get { return timeStamp + (int)(Time.realtimeSinceStartup - timeStampSetAt); }
            set
            {
                timeStamp = value;
                timeStampSetAt = Time.realtimeSinceStartup;
            }
        }

        void Awake()
        {
            Instance = this;
        }

        /// <summary>
        /// Stops the fight. stopTime also stops game time (the pause button); without it, as when a
        /// fight ends, the views keep counting and animating.
        /// </summary>
        public void Pause(bool stopTime)
        {
            isPaused = true;
            if (stopTime)
            {
                Time.timeScale = 0f;
            }
        }

        public void UnPause(bool restoreTime)
        {
            isPaused = false;
            if (restoreTime)
            {
                Time.timeScale = timeScale;
            }
        }

        public void SetTimeScale(float scale)
        {
            timeScale = scale;
            Time.timeScale = scale;
        }
    }
}
