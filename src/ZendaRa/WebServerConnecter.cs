/*
 * Asks the time server for the current time, at the address ZendaRaData.timeServerUrl holds. The
 * server answers JSON such as {"status":true,"time":1500000000}: whether it could tell the time,
 * and the seconds since TimeManager.TimeZeroPoint.
 */
using System;
using UnityEngine;

namespace ZendaRa
{
    public class WebServerConnecter : Singleton<WebServerConnecter>
    {
        public WWW GetTimeStamp()
        {
            return new WWW(ZendaRaData.Instance.timeServerUrl);
        }
    }

    public static class WebDataModel
    {
        [Serializable]
        public class TimestampModel
        {
            public bool status;
            public int time;
        }
    }
}
