// Jobs 13 to 15: a boss-mode day from the stage list to its end, the buttons after it, pause.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using ZendaRa;
using ZendaRa.StrategyGameKit;

/// <summary>
/// Each test builds a fresh game through Play.Start, which resets the game's statics and makes a
/// new data folder unless one is passed, so only state saved in a reused folder carries between
/// runs.
/// </summary>
public class FightTests
{
    // A boss day picked in the stage list (day 1 shows its story); change may alter the data first.
    static void BossDay(Action<GameData> change = null, string data = null, int day = 1)
    {
        // The change runs through Play.Start's beforeScene, after Resources can load GameData but
        // before StartScene loads, so the game reads the edited asset; true sets the isFirstPlay
        // preference so the practice fight is skipped.
        Play.Start(data, true, change == null ? null : (Action)(() => change(Resources.Load<GameData>("Data/GameData"))));
        Host.Wait(3);
        Host.Click("Play_Button");
        Host.Wait(5);
        Host.Click("bg_bossmode");
        // Stage list items are named by zero-based index, so day 1 is item 0 and day 5 is item 4.
        Host.Click("Items/" + (day - 1));
        Host.Wait(3);
    }

    static void SkipStory()
    {
        // Four taps on ClickButton; the tests that follow expect the story to be gone after them.
        for (int i = 0; i < 4; i++)
        {
            Host.Click("ClickButton");
        }
    }

    [Fact]
    public void DayOneTellsTheStoryThenThrowsKillAndWin()
    {
        BossDay();
        // Screen is the whole shown tree as text, so the story panels Image1 and Image4 must carry
        // the localized texts with these ids.
        Assert.Contains("Image1/Text \"" + Play.Text("95") + "\"", Play.Screen);
        Assert.Contains("Image4/Text \"" + Play.Text("98") + "\"", Play.Screen);
        SkipStory();
        Host.Wait(4);
        // Day 1 reads copy data "201"; boss days are keyed as 200 plus the day, as the last-day
        // test also builds them.
        StageData stage = GameData.Instance.copyDataDictionary["201"];
        Assert.DoesNotContain("PlotAnimation", Play.Screen);
        Assert.EndsWith("\"" + stage.monsterNum + "\"", Play.Line("residueCountsText"));
        // The clock has already run the four seconds waited after the story, so a 60 s limit would
        // read "56s".
        Assert.EndsWith("\"" + (stage.limitTime - 4) + "s\"", Play.Line("lab_time"));
        WeaponData weapon = GameData.Instance.weaponDataDictionary[GameData.Instance.profileData.CurrWeaponId];
        Assert.EndsWith("\"" + weapon.maxBulletNum + "\"", Play.Line("lab_weapon_num"));
        int coins = GameData.Instance.profileData.Coin;

        // One shot must take one bullet and show a damage label named after the weapon's attack
        // value, at full opacity right after the hit.
        Play.Shoot();
        Assert.EndsWith("\"" + (weapon.maxBulletNum - 1) + "\"", Play.Line("lab_weapon_num"));
        Assert.EndsWith("\"-" + weapon.attackValue + "\"", Play.Line("BloodText/HUDText_-" + weapon.attackValue));
        Assert.Equal(1f, GameObject.Find("HUDText_-" + weapon.attackValue).GetComponent<UnityEngine.UI.Text>().color.a);
        // At most 29 more shots, stopping as soon as WinView appears.
        for (int i = 0; i < 29 && Play.Line("WinView") == null; i++)
        {
            Play.Shoot();
        }
        Host.Wait(3);
        // The test prices every monster at npc "1"'s provideCoin and adds the first-finish bonus;
        // for example, 5 monsters at 10 coins plus a 50 bonus makes 100.
        int reward = stage.monsterNum * GameData.Instance.npcDataDictionary["1"].provideCoin + stage.firstFinishReward;
        Assert.EndsWith("\"" + Play.Text("82") + "\"", Play.Line("lab_win"));
        Assert.EndsWith("\"DAY1\"", Play.Line("WinView/bg/Day"));
        Assert.EndsWith("\"" + reward + "\"", Play.Line("lab_coin_num"));
        Assert.Equal(coins + reward, GameData.Instance.profileData.Coin);
        // Winning day 1 must move the boss progress on to day 2.
        Assert.Equal(2, GameData.Instance.profileData.CurrBossProcess);
    }

    [Fact]
    public void ATapAfterTheStoryRanOnEndsItAtOnce()
    {
        BossDay();
        // Waiting 3.5 s after a tap lets the story run on by itself.
        Host.Click("ClickButton");
        Host.Wait(3.5f);
        Host.Click("ClickButton");
        Host.Click("ClickButton");
        Host.Wait(3.5f);
        // There is no wait after the last tap, so the story has to close within the same step.
        Host.Click("ClickButton");
        Assert.DoesNotContain("PlotAnimation", Play.Screen);
    }

    [Fact]
    public void AfterTheFightDoubleNextReviveRestartAndBack()
    {
        // With a single monster, day 1 ends after one kill.
        BossDay(data => data.stageDataList.Find(s => s.id == "201").monsterNum = 1);
        SkipStory();
        Host.Wait(4);
        for (int i = 0; i < 10 && Play.Line("WinView") == null; i++)
        {
            Play.Shoot();
        }
        Host.Wait(3);
        // The reward is read before btn_special, so the check can add it once more.
        int coins = GameData.Instance.profileData.Coin, reward = GameData.Instance.dataUnion.currCoinReward;
        Assert.EndsWith("\"" + Play.Text("93") + "\"", Play.Line("btn_special/Text"));
        // btn_special here must pay the day's coin reward again and then disappear, so it can be
        // used only once.
        Host.Click("btn_special");
        Host.Wait(3);
        Assert.Equal(coins + reward, GameData.Instance.profileData.Coin);
        Assert.Null(Play.Line("btn_special"));

        // Day 2, where the monsters come through: revived once, then no more.
        Host.Click("btn_next");
        Host.Wait(20);
        Assert.EndsWith("\"DAY2\"", Play.Line("FailView/bg/Day"));
        Assert.EndsWith("\"" + Play.Text("87") + "\"", Play.Line("lab_fail"));
        Assert.EndsWith("\"" + Play.Text("94") + "\"", Play.Line("btn_special/Text"));
        // The monsters already eating are kept in a list, so the test can see them eat again after
        // the revive.
        Character[] eaters = UnityEngine.Object.FindObjectsOfType<Character>().Where(c => c.State == CharacterState.Eat).ToArray();
        Host.Click("btn_special");
        // The revive must close the fail view, refill the weapon to the 30 bullets asserted and
        // leave the main character alive.
        Host.Wait(1);
        Assert.Null(Play.Line("FailView"));
        Assert.EndsWith("\"30\"", Play.Line("lab_weapon_num"));
        Assert.True(GameData.Instance.dataUnion.mainCharacter.Blood > 0);
        // Those that ate before eat again from the start of the eat clip.
        Character eater = null;
        // Up to 900 single frames, stopping as soon as one of the kept monsters is back in the Eat
        // state.
        for (int i = 0; i < 900 && eater == null; i++)
        {
            Host.Frames(1);
            eater = eaters.FirstOrDefault(c => c.State == CharacterState.Eat);
        }
        Assert.Equal("opponent_eat", eater.GetComponentInChildren<Spine.Unity.SkeletonAnimation>().AnimationName);
        // A second fail offers no revive, so btn_special is gone.
        Host.Wait(30);
        Assert.EndsWith("\"" + Play.Text("87") + "\"", Play.Line("lab_fail"));
        Assert.Null(Play.Line("btn_special"));

        // Restart replays the same day, still DAY2, with the fail view closed; after that fight,
        // back leads to HomeScene.
        Host.Click("btn_restart");
        Host.Wait(5);
        Assert.EndsWith("\"DAY2\"", Play.Line("FightView/bg/Day"));
        Assert.Null(Play.Line("FailView"));
        Host.Wait(20);
        Host.Click("btn_back");
        Host.Wait(5);
        Assert.Equal("HomeScene", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void AnAimLetGoAtTheArmTooSoonOrCancelledFiresNothingAndTheNextOneFires()
    {
        // BossDay restarts the whole game for each category, so the three runs don't share state.
        foreach (WeaponCategory category in new[] { WeaponCategory.Bow, WeaponCategory.Projectile, WeaponCategory.Gun0 })
        {
            BossDay(d => d.weaponDataList[0].weaponCategory = category);
            SkipStory();
            Host.Wait(1);
            string bullets = Play.Line("lab_weapon_num");
            // Host.Where gives the arm's screen position as "x y", and every touch is aimed from
            // it.
            string[] arm = Host.Where("dabi0_1").Split(' ');
            int x = int.Parse(arm[0]), y = int.Parse(arm[1]);
            // Held, then let go back at the arm; pulled and let go before the prepare time.
            Host.TouchDown(x, y);
            // The same drag Play.Shoot uses, minus 480 in x and 50 in y, held 0.4 s, then brought
            // back onto the arm before release.
            Host.TouchMove(x - 480, y - 50);
            Host.Wait(0.4f);
            Host.TouchMove(x, y);
            Host.TouchUp();
            Host.TouchDown(x, y);
            Host.TouchMove(x - 480, y - 50);
            // The second aim is released without the 0.4 s hold.
            Host.TouchUp();
            // Held, then cancelled by the system; then a touch away from the arm.
            Host.TouchDown(x, y);
            Host.TouchMove(x - 480, y - 50);
            Host.Wait(0.4f);
            Host.TouchUp(true);
            Host.TouchDown(x + 500, y + 200);
            Host.TouchUp();
            Host.Wait(1);
            // After four aims that end without a shot the bullet count must be unchanged, and a
            // normal shot right after must still spend one.
            Assert.Equal(bullets, Play.Line("lab_weapon_num"));
            Play.Shoot();
            Assert.NotEqual(bullets, Play.Line("lab_weapon_num"));
        }
    }

    [Fact]
    public void SkillsJoinedInOneWeaponSpreadEvenAndOpponentShotsPassingThroughHitOnce()
    {
        // The first weapon becomes a Gun2 with skills "3" and "5" joined, and attack data "5" gets
        // continuityShootTime 2.
        BossDay(d =>
        {
            WeaponData gun = d.weaponDataList[0];
            gun.weaponType = WeaponType.Gun2;
            gun.weaponCategory = WeaponCategory.Gun2;
            gun.skillId = "3|5";
            d.attackDataList.Find(a => a.id == "5").continuityShootTime = 2;
        });
        SkipStory();
        Host.Wait(1);
        Play.Shoot(after: 0.1f);
        // Each projectile's heading is its rotation applied to the x axis, turned into degrees
        // with Atan2; for example, (0.97, 0.26) gives about 15 degrees.
        double[] angles = UnityEngine.Object.FindObjectsOfType<Projectile>().Select(p => p.transform.rotation * Vector3.right).Select(r => Math.Atan2(r.y, r.x) * 180 / Math.PI).ToArray();
        // Ten projectiles must be in flight 0.1 s after the release, and their headings must span
        // 24 degrees from the lowest to the highest.
        Assert.Equal(10, angles.Length);
        Assert.InRange(angles.Max() - angles.Min(), 23.9, 24.1);
        Host.Wait(1);
        Play.Shoot();
        // 28 bullets after two shots means one bullet per shot, not per projectile, starting from
        // the 30 the test expects.
        Assert.EndsWith("\"28\"", Play.Line("lab_weapon_num"));

        // Projectiles and explosions now target opponents, and a projectile passes through while
        // dealing damage up to twice.
        BossDay(d =>
        {
            d.stageDataList.Find(s => s.id == "201").monsterNum = 1;
            d.projectileDataList[0].targetType = d.explosionBoxDataList[0].targetType = TargetType.Opponent;
            d.projectileDataList[0].passThroughType = PassThroughType.DamagePass;
            d.projectileDataList[0].maxPassiveNum = 2;
        });
        SkipStory();
        Host.Wait(4);
        Play.Shoot();
        // Single throws unless exactly one character has NpcData.
        Character monster = UnityEngine.Object.FindObjectsOfType<Character>().Single(c => c.NpcData != null);
        // The monster must lose one attack of weapon "100" exactly once, even though the shot can
        // pass through it and explode.
        Assert.Equal(monster.MaxBlood - GameData.Instance.weaponDataDictionary["100"].attackValue, monster.Blood);
    }

    [Fact]
    public void PauseStopsTheFightResumeGoesOnQuitFails()
    {
        BossDay();
        SkipStory();
        Host.Click("btn_pause");
        Assert.EndsWith("\"" + Play.Text("91") + "\"", Play.Line("resume/Text"));
        Assert.EndsWith("\"" + Play.Text("92") + "\"", Play.Line("quit/Text"));
        // The clock text must stay the same during 3 s of pause and change within 2 s after
        // resume.
        string time = Play.Line("lab_time");
        Host.Wait(3);
        Assert.Equal(time, Play.Line("lab_time"));
        Host.Click("resume");
        Host.Wait(2);
        Assert.Null(Play.Line("PauseView"));
        Assert.NotEqual(time, Play.Line("lab_time"));
        Host.Click("btn_pause");
        // Quitting from pause must end the fight as a fail with FailReason.GameExit and offer
        // restart.
        Host.Click("quit");
        Host.Wait(1);
        Assert.NotNull(Play.Line("FailView/bg/btn_restart"));
        Assert.Equal(FailReason.GameExit, GameData.Instance.dataUnion.failReason);
    }

    [Fact]
    public void QuittingABossDayBeforeItsBossComesFails()
    {
        // Progress 5 is set in the home run, then BossDay starts again on the same data folder and
        // picks day 5.
        string data = Play.Home();
        GameData.Instance.profileData.CurrBossProcess = 5;
        BossDay(null, data, 5);
        Host.Click("btn_pause");
        Host.Click("quit");
        Host.Wait(1);
        // Quitting right away, without waiting for the boss, must still open the fail view.
        Assert.NotNull(Play.Line("FailView/bg/btn_restart"));
    }

    [Fact]
    public void TheClockAndTheLastBulletEndTheFightWithTheirReasons()
    {
        // A 3 s limit runs out during the 4 s wait, so the clock ends the fight with text "89".
        BossDay(data => data.stageDataList.Find(s => s.id == "201").limitTime = 3);
        SkipStory();
        Host.Wait(4);
        Assert.EndsWith("\"" + Play.Text("89") + "\"", Play.Line("lab_fail"));

        // With a single bullet, spending it ends the fight with text "88" rather than the clock's
        // text.
        BossDay(data => data.weaponDataList[0].maxBulletNum = 1);
        SkipStory();
        Host.Wait(2);
        Play.Shoot();
        Host.Wait(1);
        Assert.EndsWith("\"" + Play.Text("88") + "\"", Play.Line("lab_fail"));
    }

    [Fact]
    public void TheLastDayEndsNextStaysInTheListAndPaysItsFirstRewardOnce()
    {
        string data = Play.Home();
        // last is the number of boss days, and its stage key is 200 plus last; 10 days would give
        // "210".
        int last = GameData.Instance.dataUnion.bossProcessNum, first = GameData.Instance.copyDataDictionary[(200 + last) + ""].firstFinishReward;
        GameData.Instance.profileData.CurrBossProcess = last;
        int[] rewards = new int[2];
        for (int run = 0; run < 2; run++)
        {
            // Every NPC gets 1 health so each shot can kill, and no story is skipped because only
            // day 1 shows one.
            BossDay(d => d.npcDataList.ForEach(n => n.health = 1), data, last);
            Host.Wait(4);
            for (int i = 0; i < 10 && Play.Line("WinView") == null; i++)
            {
                Play.Shoot();
            }
            Host.Wait(3);
            rewards[run] = GameData.Instance.dataUnion.currCoinReward;
            // On the last day, next must keep WinView showing the same day.
            Host.Click("btn_next");
            Host.Wait(5);
            Assert.EndsWith("\"DAY" + last + "\"", Play.Line("WinView/bg/Day"));
            Host.Click("btn_back");
            Host.Wait(5);
            // The stage list must then show full progress, such as "10/10".
            Assert.EndsWith("\"" + last + "/" + last + "\"", Play.Line("bg_bossmode/progress"));
        }
        // The second win must pay the first win's reward minus the first-finish bonus; for
        // example, 150 and then 100 with a 50 bonus.
        Assert.Equal(rewards[0] - first, rewards[1]);
    }
}
