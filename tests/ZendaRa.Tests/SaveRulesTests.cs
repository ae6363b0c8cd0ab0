// The rules the jobs rest on that need no scene: save files, the event bus, claim timers, the old db.
using System;
using System.IO;
using Microsoft.Data.Sqlite;
using UnityEngine;
using Xunit;
using ZendaRa;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class SaveRulesTests
{
    static string FreshData()
    {
        string dir = Path.Combine(Path.GetTempPath(), "zr-test-" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        Host.Reset(dir);
        return dir;
    }

    [Fact]
    public void ProfileAndWeaponAreReadBackByAFreshObject()
    {
        FreshData();
        // As the GameData asset gives it: every string set.
        var profile = JsonUtility.FromJson<ProfileData>("{\"id\":\"1\",\"currWeaponId\":\"101\"}");
        profile.Init();
        profile.Coin = 250;
        profile.CurrWeaponId = "103";
        profile.CurrBossProcess = 4;
        var weapon = new WeaponData { weaponId = "103" };
        weapon.Init();
        weapon.Own = true;

        var readProfile = JsonUtility.FromJson<ProfileData>("{\"id\":\"1\",\"currWeaponId\":\"101\"}");
        readProfile.Init();
        var readWeapon = new WeaponData { weaponId = "103" };
        readWeapon.Init();
        Assert.Equal(250, readProfile.Coin);
        Assert.Equal("103", readProfile.CurrWeaponId);
        Assert.Equal(4, readProfile.CurrBossProcess);
        Assert.True(readWeapon.Own);
        Assert.False(new WeaponData { weaponId = "104" }.Own);
    }

    [Fact]
    public void EventsReachTheirListenersUntilRemoved()
    {
        FreshData();
        int calls = 0;
        EventHandler handler = (sender, args) => calls++;
        XJEventType type = (XJEventType)0;
        XJEventManager.Instance.AddListener(type, handler);
        Assert.Same(XJEventManager.Instance, Singleton<XJEventManager>.Instance);
        XJEventManager.Instance.PostNotification(type, this, EventArgs.Empty);
        XJEventManager.Instance.RemoveListener(type, handler);
        XJEventManager.Instance.PostNotification(type, this, EventArgs.Empty);
        Assert.Equal(1, calls);
    }

    [Fact]
    public void ClaimTimerIsReadyAfterAFullPeriodAndClaimRestartsIt()
    {
        FreshData();
        var timeManager = new GameObject("time").AddComponent<TimeManager>();
        timeManager.TimeStamp = 100000;
        var timer = new ClaimTimerObject { slotName = "gift", period = 3600, startAvailable = false };
        timer.Init();
        timer.Refresh();
        Assert.False(timer.IsReady);
        Assert.Equal(3600, timer.GetTimeToClaim());

        timeManager.TimeStamp = 100000 + 3600;
        timer.Refresh();
        Assert.True(timer.IsReady);
        Assert.Equal(-1, timer.ContinuePeriods);
        timer.Claim();
        timer.Refresh();
        Assert.False(timer.IsReady);
        Assert.Equal(0, timer.ContinuePeriods);

        var ready = new ClaimTimerObject { slotName = "daily", period = 3600, startAvailable = true };
        ready.Init();
        ready.Refresh();
        Assert.True(ready.IsReady);
    }

    [Fact]
    public void DbAccessWritesAndReadsASqliteFile()
    {
        string path = Path.Combine(FreshData(), "gamedata.db");
        var db = new DbAccess("Data Source=" + path);
        db.ExecuteNoneQuery("CREATE TABLE weapon (weapon_id TEXT, own INTEGER)");
        db.InsertIntoSpecific("weapon", new[] { "weapon_id", "own" }, new[] { "103", "1" }).Dispose();
        using (var reader = db.ReadFullTable("weapon", "where weapon_id='103'"))
        {
            Assert.True(reader.Read());
            Assert.Equal(1, reader.GetInt32(reader.GetOrdinal("own")));
        }
        db.CloseSqlConnection();

        using (var check = new SqliteConnection("Data Source=" + path))
        {
            check.Open();
            var command = check.CreateCommand();
            command.CommandText = "SELECT count(*) FROM weapon";
            Assert.Equal(1L, command.ExecuteScalar());
        }
    }
}
