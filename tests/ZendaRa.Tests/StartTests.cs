// Jobs 1 to 3: starting the game, the server time, restoring an old save.
using System.IO;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using Microsoft.Data.Sqlite;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using ZendaRa;

public class StartTests
{
    [Fact]
    public void FirstPlayGoesToThePracticeFightAndLaterRunsGoHome()
    {
        // Play.Start returns the save folder, which is passed back below so the second start reads
        // the same save.
        string data = Play.Start();
        Host.Wait(3);
        Assert.Contains("Play_Button/describe \"" + Play.Text("1") + "\"", Play.Screen);
        Host.Click("Play_Button");
        Host.Wait(5);
        Assert.Equal("FightScene", SceneManager.GetActiveScene().name);
        Assert.Equal(GameMode.PracticeMode, GameData.Instance.gameMode);

        // The callback sets the notification preference before startup, and the framework reads it
        // into NotificationSwitch.
        Play.Start(data, false, () => PlayerPrefs.SetInt("notification", 1));
        Host.Wait(3);
        Assert.True(ZendaRaFramework.Instance.NotificationSwitch);
        Host.Click("Play_Button");
        Host.Wait(5);
        Assert.Equal("HomeScene", SceneManager.GetActiveScene().name);
        Assert.Contains("\"" + Play.Text("78") + "\"", Play.Screen);
    }

    // Starts with useServerTime on, the time server answering (or not) on the address the data asset names.
    static ZendaRaFramework StartWithServer(string answer)
    {
        var listener = new HttpListener();
        listener.Prefixes.Add("http://127.0.0.1:8790/");
        listener.Start();
        // The task answers only the first request; with a null answer it never replies, so the
        // game waits until it gives up.
        Task.Run(async () =>
        {
            var context = await listener.GetContextAsync();
            if (answer != null)
            {
                byte[] body = Encoding.UTF8.GetBytes(answer);
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }
        });
        try
        {
            // The prefab is edited before startup so the framework it creates asks the time
            // server.
            Play.Start(null, false, () => Resources.Load<GameObject>("Prefab/FrameWork").GetComponent<ZendaRaFramework>().useServerTime = true);
            // The no-answer case waits 21 seconds so the game's timeout can pass; an answered
            // request settles within 3.
            Host.Wait(answer != null ? 3 : 21);
            return ZendaRaFramework.Instance;
        }
        finally
        {
            // Abort runs even if startup throws, freeing the port for the next test's listener.
            listener.Abort();
        }
    }

    [Fact]
    public void ServerTimeSetsTheClock()
    {
        var framework = StartWithServer("{\"status\":true,\"time\":1234567}");
        // The clock starts from the server's time and keeps running through the wait, so up to
        // three seconds may be added.
        Assert.InRange(framework.GetComponent<TimeManager>().TimeStamp, 1234567, 1234570);
        Assert.NotNull(framework.GetComponent<PluginManager>());
    }

    [Fact]
    public void ServerStatusFalseFallsBackToTheDeviceClock()
    {
        var framework = StartWithServer("{\"status\":false,\"time\":5}");
        // With status false, the server's time of 5 is ignored, and the clock holds a far larger
        // device time while startup still reaches the Play button.
        Assert.True(framework.GetComponent<TimeManager>().TimeStamp > 1500000000);
        Assert.Contains("\"" + Play.Text("1") + "\"", Play.Screen);
    }

    [Fact]
    public void NoServerAnswerShowsTheTimeoutAndAnEmptyOneNothingBothAddNoManagers()
    {
        var framework = StartWithServer(null);
        // With no answer, the timeout text shows and neither manager is added; an empty answer
        // shows no describe line at all.
        Assert.Contains("describe \"" + Play.Text("2") + "\"", Play.Screen);
        Assert.Null(framework.GetComponent<AudioManager>());
        Assert.Null(framework.GetComponent<PluginManager>());

        framework = StartWithServer("");
        Assert.DoesNotContain("describe", Play.Screen);
        Assert.Null(framework.GetComponent<AudioManager>());
    }

    [Fact]
    public void AnOldDatabaseIsRestoredOnceIntoTheSaveFiles()
    {
        // The old database is written into the save folder after Play.Start returns, during
        // startup, before the wait lets the game run.
        string data = Play.Start(null, true);
        string db = Path.Combine(data, "gamedata.db");
        using (var connection = new SqliteConnection("Data Source=" + db + ";Pooling=False"))
        {
            connection.Open();
            var command = connection.CreateCommand();
            // The weapon id is bound once and used in both inserts, so the owned weapon and the
            // current weapon match.
            command.CommandText = "CREATE TABLE weapon (weapon_id TEXT, own INTEGER);"
                + "CREATE TABLE profile (id TEXT, coin INTEGER, video_coin INTEGER, curr_weapon_id TEXT, practice_max_mark INTEGER,"
                + " is_unlock_survival INTEGER, is_unlock_boss INTEGER, is_unlock_endless INTEGER, curr_survival_process INTEGER,"
                + " curr_boss_process INTEGER, endless_kill_count INTEGER, buy_ads INTEGER);"
                + "INSERT INTO weapon VALUES ($weapon, 1);"
                + "INSERT INTO profile VALUES ('1', 4321, 2, $weapon, 0, 0, 1, 0, 0, 3, 17, 0);";
            // The last weapon in the list is used so that its Own flag can only come from the
            // restore.
            command.Parameters.AddWithValue("$weapon", LastWeaponId());
            command.ExecuteNonQuery();
        }
        Host.Wait(3);
        Host.Click("Play_Button");
        Host.Wait(5);
        // The coins, the owned weapon and the boss progress all come from the old rows, and the
        // database file is deleted so the restore cannot run twice.
        Assert.Contains("goldText \"4321\"", Play.Screen);
        Assert.True(GameData.Instance.weaponDataDictionary[LastWeaponId()].Own);
        Assert.Equal(3, GameData.Instance.profileData.CurrBossProcess);
        Assert.False(File.Exists(db));
    }

    static string LastWeaponId()
    {
        var weapons = Resources.Load<GameData>("Data/GameData").weaponDataList;
        // The weapon list is read from the GameData asset, and an empty list throws here.
        return weapons[weapons.Count - 1].weaponId;
    }
}
