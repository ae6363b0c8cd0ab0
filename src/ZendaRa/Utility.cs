/*
 * Device facts and the addresses the settings view opens: a mail to the developer, the game's
 * store page to rate it, and a mail that shares the store page.
 */
using System;
using UnityEngine;

namespace ZendaRa
{
    public static class Utility
    {
        /// <summary>
        /// Screen width over height, set at startup.
        /// </summary>
        public static float DeviceAspect;

        public static void SendEmail(string address)
        {
            Application.OpenURL("mailto:" + address);
        }

        public static void RateUs()
        {
            Application.OpenURL("market://details?id=" + Application.identifier);
        }

        public static void Share()
        {
            string storePage = "https://play.google.com/store/apps/details?id=" + Application.identifier;
            Application.OpenURL("mailto:?body=" + Uri.EscapeDataString(storePage));
        }
    }
}
