/*
 * Saved player state: gold, day counters, ad count and the chosen team. Changes to gold and to the
 * ad count notify listeners through events. Team changes are written straight to PlayerPrefsX.
 * Init loads the team, or in test mode sets the mission day from the test value instead.
 */
using UnityEngine;
using System;
using ZendaRa;

[System.Serializable]
public class StrategyGameProfile
{
    #region test values
    public bool testMode;
    public int testMainMissionDay;
    #endregion

    public int stageIndex;
    public int id;
    [SerializeField]
    private int gold;
    /// <summary>
    /// Receives the change in gold, not the new total.
    /// </summary>
    public System.Action<int> goldRefreshEvent;
    [SerializeField]
    private int missionDay;
    [SerializeField]
    private int accumulatedDay;
    [SerializeField]
    private int huntDay;
    private int adsCount;
    #region 玩家编队
    private const string PLAYER_TEAM_KEY = "player_team";
    /// <summary>
    /// Number of team slots; a saved team shorter than this is replaced in Init.
    /// </summary>
    private const int PLAYER_TEAM_MAX_SIZE = 4;
    [SerializeField]
    private string[] currentPlayerTeam = null;
    #endregion
    #region Properties
    public int Gold
    {
        get { return gold; }
        set
        {
            // Listeners get the difference. For example, raising 100 to 150 reports +50, and
            // setting the same value reports 0.
            int changedGold = value - gold;
            gold = value;
            if (goldRefreshEvent != null)
            {
                goldRefreshEvent(changedGold);
            }
        }
    }

    public int MissionDay
    {
        get { return missionDay; }
        set { missionDay = value; }
    }

    public int AccumulatedDay
    {
        get { return accumulatedDay; }
        set { accumulatedDay = value; }
    }

    public int HuntDay
    {
        get { return huntDay; }
        set { huntDay = value; }
    }
    [HideInInspector]
    public Action AdsFinishedEvent;
    public int AdsCount
    {
        get { return adsCount; }
        set
        {
            adsCount = value;

            // Fires on every assignment, even when the count does not change.
            if (AdsFinishedEvent != null) AdsFinishedEvent();
        }
    }

    public string[] CurrentPlayerTeam
    {
        get { return currentPlayerTeam; }
        set
        {
            currentPlayerTeam = value;
            // Each assignment is saved at once under PLAYER_TEAM_KEY.
            PlayerPrefsX.SetStringArray(PLAYER_TEAM_KEY, currentPlayerTeam);
        }
    }
    #endregion

    public void Init()
    {
        if (!testMode)
        {
            // A missing or short saved team, such as on a first run, falls back to four "-1"
            // entries.
            currentPlayerTeam = PlayerPrefsX.GetStringArray(PLAYER_TEAM_KEY);
            if (currentPlayerTeam.Length < PLAYER_TEAM_MAX_SIZE)
            {
                currentPlayerTeam = new string[] { "-1", "-1", "-1", "-1" };
            }
        }
        else
        {
            // Test mode leaves currentPlayerTeam unloaded.
            missionDay = testMainMissionDay;
        }
    }

    /// <summary>
    /// Writes the backing fields directly, so neither goldRefreshEvent nor AdsFinishedEvent fires.
    /// The team and stageIndex are left unchanged. Note that huntDay comes before adsCount in the
    /// parameter order.
    /// </summary>
    public void Copy(int id, int gold, int missionDay, int accumulatedDay, int huntDay, int adsCount)
    {
        this.id = id;
        this.gold = gold;
        this.missionDay = missionDay;
        this.accumulatedDay = accumulatedDay;
        this.adsCount = adsCount;
        this.huntDay = huntDay;
    }

    public void ResetData()
    {

    }

}
