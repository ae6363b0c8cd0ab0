/*
 * Settings of the outside services that PluginManager starts (ads, analytics, billing,
 * leaderboard, support mail), kept in ZendaRaData, and the ad rates that remote settings may
 * change.
 */
using System;

namespace ZendaRa
{
    [Serializable]
    public class PluginManagerConfig
    {
        public string heyzapPublisherId;
        public string umengAppKey;
        public string umengPlatform;
        public bool showHeyzapTestsuit;
        public string iabKey;
        public string androidLeaderBoardKey;
        public string developerEmail;
    }

    /// <summary>
    /// How often, in percent, an interstitial shows at the start, middle and end of play.
    /// </summary>
    public class RemoteData
    {
        public int adsStartRate = 100;
        public int adsMiddleRate = 100;
        public int adsEndRate = 100;
    }
}
