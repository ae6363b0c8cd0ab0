// Jobs 16 and 17: the first play's practice fight and the endless fight, each to its end (and job 12, its ranking).
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using ZendaRa;
using ZendaRa.StrategyGameKit;

public class PracticeEndlessTests
{
    /// <summary>
    /// Read from GameData on every access, so after a scene change it returns whichever main
    /// character is current.
    /// </summary>
    static Character Player
    {
        get { return GameData.Instance.dataUnion.mainCharacter; }
    }

    // A touch held right of the arm, further than the aiming reach: the player walks back
    // (until the touch ends, or the system cancels it).
    static void Walk(float seconds, bool canceled = false)
    {
        // Host.Where answers with space-separated integers, and the first two are used as the x
        // and y of the touch.
        string[] arm = Host.Where("dabi0_1").Split(' ');
        Host.TouchDown(int.Parse(arm[0]) + 500, int.Parse(arm[1]) + 200);
        Host.Wait(seconds);
        // With canceled set, the release reaches the game as a system cancel rather than an
        // ordinary lift of the finger.
        Host.TouchUp(canceled);
        // The short pause lets the release take effect before the caller reads the player's
        // position.
        Host.Wait(0.1f);
    }

    [Fact]
    public void FirstPlayTeachesWalkingAndShootingArmsTheTeacherGunAndEndsInThePracticeForm()
    {
        Play.Start();
        Host.Wait(3);
        Host.Click("Play_Button");
        Host.Wait(5);
        // The expected text comes from the game's own text table by key, so the check holds
        // whatever words that table holds.
        Assert.EndsWith("moveAlert \"" + Play.Text("84") + "\"", Play.Line("moveAlert"));
        Walk(0.3f, true);
        // After the canceled walk, the position is read and then checked again one second later to
        // three decimals, so the player must stand still once a touch is canceled.
        float x = Player.transform.position.x;
        Host.Wait(1);
        Assert.Equal(x, Player.transform.position.x, 3);
        Walk(4);
        // A four-second walk must end at exactly x = -6, so the walk stops at that point however
        // long the touch is held.
        Assert.Equal(-6, Player.transform.position.x, 3);
        Assert.EndsWith("attackAlert \"" + Play.Text("85") + "\"", Play.Line("attackAlert"));
        Play.Shoot(after: 1);
        Assert.EndsWith("killAlert \"" + Play.Text("86") + "\"", Play.Line("killAlert"));
        // The attack prompt must be gone once the kill prompt shows, so only one prompt is up at a
        // time.
        Assert.Null(Play.Line("attackAlert"));
        Assert.Equal(TeacherStep.Attack, GameData.Instance.dataUnion.teacherStep);
        // There are at most eight shots, stopping as soon as the dropped weapon appears; if it
        // never appears, GameObject.Find below returns null and the test fails there.
        for (int i = 0; i < 8 && Play.Line("TeacherWeapon(Clone)") == null; i++)
        {
            Play.Shoot(after: 1);
        }
        // The drop lands more than 8 units left of the player, which is the direction the Walk
        // helper moves.
        Assert.True(GameObject.Find("TeacherWeapon(Clone)").transform.position.x < Player.transform.position.x - 8);

        // Walking back over the drop picks it up: the object disappears, and the player holds
        // weapon "108" with a gun attack.
        Walk(4);
        Assert.Null(Play.Line("TeacherWeapon(Clone)"));
        Assert.Equal("108", Player.WeaponData.weaponId);
        Assert.IsType<GunAttack>(Player.Attacks);
        bool monsters = false, boss = false;
        // The practice fight runs until the fail view shows or 40 shots pass, noting whether
        // ordinary opponents and the boss were ever on screen.
        for (int i = 0; i < 40 && Play.Line("FailView") == null; i++)
        {
            Play.Shoot(after: 1);
            monsters |= Play.Line("Opponent1") != null;
            boss |= Play.Line("Opponent2000") != null;
        }
        Host.Wait(3);
        Assert.True(monsters && boss);
        Assert.EndsWith("\"" + Play.Text("99") + "\"", Play.Line("lab_fail"));
        Assert.EndsWith("\"" + Play.Text("92") + "\"", Play.Line("btn_quitPractise/Text"));
        // The practice end pays 100 coins, offers only the quit button with no restart, and
        // quitting leads to the home scene.
        Assert.EndsWith("lab_coin_num \"100\"", Play.Line("lab_coin_num"));
        Assert.Null(Play.Line("btn_restart"));
        Host.Click("btn_quitPractise");
        Host.Wait(5);
        Assert.Equal("HomeScene", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void EndlessGrowsCountsBringsTheBossOnTimeAndKeepsTheBestKills()
    {
        Play.Home();
        // Endless mode is unlocked straight in the profile, and the boss interval for copy "1000"
        // is cut to 12 so the boss shows up within the loop.
        GameData.Instance.profileData.IsUnlockEndless = 1;
        GameData.Instance.copyDataDictionary["1000"].bossAppearInterval = new float[] { 12 };
        Host.Click("bg_stagemode");
        Host.Wait(3);
        bool counted = false, tougher = false, boss = false;
        for (int i = 0; i < 80 && Play.Line("FailView") == null; i++)
        {
            Play.Shoot(after: 1);
            int n = GameData.Instance.dataUnion.currEndlessKillNum;
            // This only counts once the kill total is above zero and that same number is shown in
            // lab_kill_num.
            counted |= n > 0 && Play.Screen.Contains("lab_kill_num \"" + n + "\"");
            var npcs = UnityEngine.Object.FindObjectsOfType<Character>().Where(c => c.NpcData != null);
            // An NPC counts as tougher when its live MaxBlood is above the health in its data, so
            // enemy strength must grow during the run.
            tougher |= npcs.Any(c => c.MaxBlood > c.NpcData.health);
            boss |= npcs.Any(c => c.NpcData.npcType == NPCType.Boss);
        }
        Host.Wait(3);
        int kills = GameData.Instance.dataUnion.currEndlessKillNum;
        Assert.True(counted && tougher && boss);
        Assert.EndsWith("\"" + Play.Text("87") + "\"", Play.Line("lab_fail"));
        // The final kill total is saved as the best, sent to the log as a reported score, shown as
        // progress on the home card, and listed first in the ranking.
        Assert.Equal(kills, GameData.Instance.profileData.EndlessKillCount);
        Assert.Contains("report score " + kills, Play.Log.ToString());
        Host.Click("btn_back");
        Host.Wait(5);
        Assert.EndsWith("progress \"" + kills + "\"", Play.Line("bg_stagemode/progress"));
        Host.Click("ranking");
        Assert.Contains("1. Player " + kills, Play.Log.ToString());
    }
}
