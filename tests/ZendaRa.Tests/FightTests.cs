// Jobs 13 to 15: a boss-mode day from the stage list to its end, the buttons after it, pause.
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using ZendaRa;

public class FightTests
{
    // Boss day 1 picked in the stage list, showing its story; change may alter the data first.
    static void DayOne(Action<GameData> change = null)
    {
        Play.Start(null, true, change == null ? null : (Action)(() => change(Resources.Load<GameData>("Data/GameData"))));
        Host.Wait(3);
        Host.Click("Play_Button");
        Host.Wait(5);
        Host.Click("bg_bossmode");
        Host.Click("Items/0");
        Host.Wait(3);
    }

    static void SkipStory()
    {
        for (int i = 0; i < 4; i++)
        {
            Host.Click("ClickButton");
        }
    }

    // The screen line of the object whose path ends with end.
    static string Line(string end)
    {
        return Array.Find(Play.Screen.Split('\n'), l => l.Split(' ')[0].EndsWith(end));
    }

    // A throw as jobs.md aims it: down at the arm, drag back past 3.5 units, hold, release.
    static void Throw(int dx = -480, int dy = -50)
    {
        string[] arm = Host.Where("dabi0_1").Split(' ');
        int x = int.Parse(arm[0]), y = int.Parse(arm[1]);
        Host.TouchDown(x, y);
        Host.TouchMove(x + dx, y + dy);
        Host.Wait(0.3f);
        Host.TouchUp();
        Host.Wait(0.6f);
    }

    [Fact]
    public void DayOneTellsTheStoryThenThrowsKillAndWin()
    {
        DayOne();
        Assert.Contains("Image1/Text \"" + Play.Text("95") + "\"", Play.Screen);
        Assert.Contains("Image4/Text \"" + Play.Text("98") + "\"", Play.Screen);
        SkipStory();
        Host.Wait(4);
        StageData stage = GameData.Instance.copyDataDictionary["201"];
        Assert.DoesNotContain("PlotAnimation", Play.Screen);
        Assert.EndsWith("\"" + stage.monsterNum + "\"", Line("residueCountsText"));
        Assert.EndsWith("\"" + (stage.limitTime - 4) + "s\"", Line("lab_time"));
        WeaponData weapon = GameData.Instance.weaponDataDictionary[GameData.Instance.profileData.CurrWeaponId];
        Assert.EndsWith("\"" + weapon.maxBulletNum + "\"", Line("lab_weapon_num"));
        int coins = GameData.Instance.profileData.Coin;

        Throw();
        Assert.EndsWith("\"" + (weapon.maxBulletNum - 1) + "\"", Line("lab_weapon_num"));
        Assert.EndsWith("\"-" + weapon.attackValue + "\"", Line("BloodText/HUDText_-" + weapon.attackValue));
        for (int i = 0; i < 29 && Line("WinView") == null; i++)
        {
            Throw();
        }
        Host.Wait(3);
        int reward = stage.monsterNum * GameData.Instance.npcDataDictionary["1"].provideCoin + stage.firstFinishReward;
        Assert.EndsWith("\"" + Play.Text("82") + "\"", Line("lab_win"));
        Assert.EndsWith("\"DAY1\"", Line("WinView/bg/Day"));
        Assert.EndsWith("\"" + reward + "\"", Line("lab_coin_num"));
        Assert.Equal(coins + reward, GameData.Instance.profileData.Coin);
        Assert.Equal(2, GameData.Instance.profileData.CurrBossProcess);
    }

    [Fact]
    public void AfterTheFightDoubleNextReviveRestartAndBack()
    {
        DayOne(data => data.stageDataList.Find(s => s.id == "201").monsterNum = 1);
        SkipStory();
        Host.Wait(4);
        for (int i = 0; i < 10 && Line("WinView") == null; i++)
        {
            Throw();
        }
        Host.Wait(3);
        int coins = GameData.Instance.profileData.Coin, reward = GameData.Instance.dataUnion.currCoinReward;
        Assert.EndsWith("\"" + Play.Text("93") + "\"", Line("btn_special/Text"));
        Host.Click("btn_special");
        Host.Wait(3);
        Assert.Equal(coins + reward, GameData.Instance.profileData.Coin);
        Assert.Null(Line("btn_special"));

        // Day 2, where the monsters come through: revived once, then no more.
        Host.Click("btn_next");
        Host.Wait(20);
        Assert.EndsWith("\"DAY2\"", Line("FailView/bg/Day"));
        Assert.EndsWith("\"" + Play.Text("87") + "\"", Line("lab_fail"));
        Assert.EndsWith("\"" + Play.Text("94") + "\"", Line("btn_special/Text"));
        Host.Click("btn_special");
        Host.Wait(1);
        Assert.Null(Line("FailView"));
        Assert.EndsWith("\"30\"", Line("lab_weapon_num"));
        Assert.True(GameData.Instance.dataUnion.mainCharacter.Blood > 0);
        Host.Wait(30);
        Assert.EndsWith("\"" + Play.Text("87") + "\"", Line("lab_fail"));
        Assert.Null(Line("btn_special"));

        Host.Click("btn_restart");
        Host.Wait(5);
        Assert.EndsWith("\"DAY2\"", Line("FightView/bg/Day"));
        Assert.Null(Line("FailView"));
        Host.Wait(20);
        Host.Click("btn_back");
        Host.Wait(5);
        Assert.Equal("HomeScene", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void PauseStopsTheFightResumeGoesOnQuitFails()
    {
        DayOne();
        SkipStory();
        Host.Click("btn_pause");
        Assert.EndsWith("\"" + Play.Text("91") + "\"", Line("resume/Text"));
        Assert.EndsWith("\"" + Play.Text("92") + "\"", Line("quit/Text"));
        string time = Line("lab_time");
        Host.Wait(3);
        Assert.Equal(time, Line("lab_time"));
        Host.Click("resume");
        Host.Wait(2);
        Assert.Null(Line("PauseView"));
        Assert.NotEqual(time, Line("lab_time"));
        Host.Click("btn_pause");
        Host.Click("quit");
        Host.Wait(1);
        Assert.NotNull(Line("FailView/bg/btn_restart"));
        Assert.Equal(FailReason.GameExit, GameData.Instance.dataUnion.failReason);
    }

    [Fact]
    public void TheClockAndTheLastBulletEndTheFightWithTheirReasons()
    {
        DayOne(data => data.stageDataList.Find(s => s.id == "201").limitTime = 3);
        SkipStory();
        Host.Wait(4);
        Assert.EndsWith("\"" + Play.Text("89") + "\"", Line("lab_fail"));

        DayOne(data => data.weaponDataList[0].maxBulletNum = 1);
        SkipStory();
        Host.Wait(2);
        Throw();
        Host.Wait(1);
        Assert.EndsWith("\"" + Play.Text("88") + "\"", Line("lab_fail"));
    }
}
