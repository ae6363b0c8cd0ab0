// Jobs 4 to 11: the home menu and every screen it reaches (job 12, the ranking, ends the endless test).
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using ZendaRa;

/// <summary>
/// Tests that pass the returned folder back to Play.Home(data) restart the game on it and check
/// what was saved.
/// </summary>
public class HomeTests
{
    /// <summary>
    /// Path prefixes for GameObject.Find: the menu's scrolling page and the weapon list's items.
    /// </summary>
    const string Panel = "HomeSceneMainMenuView/bg/scrollrect/mask/Panel/";
    const string Items = "weaponView/scrollrect/Items/";

    static ProfileData Profile
    {
        get { return GameData.Instance.profileData; }
    }

    // The text of an active object, null when it is not shown.
    static string Shown(string path)
    {
        // GameObject.Find sees only active objects, so a hidden object gives null, while a shown
        // object without a Text gives "", which still passes NotNull.
        GameObject go = GameObject.Find(path);
        return go == null ? null : go.GetComponent<Text>() == null ? "" : go.GetComponent<Text>().text;
    }

    // Brings weapon item j to the middle (a click on another item scrolls to it), then clicks it.
    static void Pick(int j)
    {
        // A click on an item away from the middle only scrolls to it, so that item is clicked a
        // second time after a 3 s wait.
        if (WeaponScrollRectHelper.Instance.CurrentIndex != j)
        {
            Host.Click(Items + j);
            Host.Wait(3);
        }
        Host.Click(Items + j);
        Host.Wait(0.5f);
    }

    // A locked weapon the buy view can show (it places one or two of its three buttons).
    static int LockedWeapon(System.Predicate<WeaponData> also)
    {
        // The three ways to pay are counted: coins, money for any id but "-1", and videos; for
        // example, coin 500, money "-1" and video 3 count 2, so the weapon qualifies.
        return GameData.Instance.weaponDataList.FindIndex(w => !w.Own && also(w)
            && (w.upgradeCoinCost > 0 ? 1 : 0) + (w.upgradeMoneyCostId != "-1" ? 1 : 0) + (w.upgradeVideoCost > 0 ? 1 : 0) <= 2);
    }

    [Fact]
    public void MenuShowsTheProfileMovesAndAsksBeforeQuitting()
    {
        Play.Home();
        // The gold text must match the profile, and the weapon value must be ":" plus the equipped
        // weapon's attackValue2.
        Assert.Equal(Profile.Coin.ToString(), Shown("gold/goldText"));
        Assert.Equal(":" + GameData.Instance.weaponDataDictionary[Profile.CurrWeaponId].attackValue2, Shown(Panel + "weaponAndarcade/weapon/bg_weapon/value"));
        Assert.Equal(Play.Text("79"), Shown("bg_bossmode/name"));
        Assert.Equal(Play.Text("81"), Shown("bg_trainingmode/name"));
        // The left arrow starts hidden, only the left arrow shows after one right click, and a 300
        // drag back hides it again.
        Assert.Null(Shown("left_arrow"));
        Host.Click("right_arrow");
        Host.Wait(2);
        Assert.NotNull(Shown("left_arrow"));
        Assert.Null(Shown("right_arrow"));
        Host.Drag("scrollrect/mask/Panel", 300);
        Host.Wait(2);
        Assert.Null(Shown("left_arrow"));

        // Escape opens the quit prompt, and cancel closes it without quitting.
        Host.Key("Escape");
        Assert.Equal(Play.Text("67"), Shown("QuitGameView/bg/Text"));
        Assert.Equal(Play.Text("92"), Shown("QuitGameView/bg/confirm/Text"));
        Assert.Equal(Play.Text("49"), Shown("QuitGameView/bg/cancel/Text"));
        Host.Click("QuitGameView/bg/cancel");
        Assert.Null(Shown("QuitGameView"));
    }

    [Fact]
    public void AnOwnedWeaponIsEquippedShownAndKept()
    {
        string data = Play.Home();
        // This is the first weapon that isn't equipped; marking it owned lets the pick equip it
        // without the buy view.
        int j = GameData.Instance.weaponDataList.FindIndex(w => w.weaponId != Profile.CurrWeaponId);
        WeaponData weapon = GameData.Instance.weaponDataList[j];
        weapon.Own = true;
        Host.Click("bg_weapon");
        Host.Wait(1);
        // The list must hold one item per weapon.
        Assert.Equal(GameData.Instance.weaponDataList.Count, GameObject.Find("weaponView/scrollrect/Items").transform.childCount);
        Pick(j);
        Host.Click("weaponView/bg/btn_back");
        Assert.Equal(":" + weapon.attackValue2, Shown("bg_weapon/value"));

        // Restarting on the same folder checks that the choice was saved.
        Play.Home(data);
        Assert.Equal(weapon.weaponId, Profile.CurrWeaponId);
        Assert.Equal(":" + weapon.attackValue2, Shown("bg_weapon/value"));
    }

    [Fact]
    public void CoinsUnlockAWeaponAndTooFewOpenTheCoinShop()
    {
        string data = Play.Home();
        int j = LockedWeapon(w => w.upgradeCoinCost > 0);
        WeaponData weapon = GameData.Instance.weaponDataList[j];
        // With coins one short of the cost, the coin button shows a tip whose button opens the
        // coin shop.
        Profile.Coin = weapon.upgradeCoinCost - 1;
        Host.Click("bg_weapon");
        Host.Wait(1);
        Pick(j);
        Assert.Equal(weapon.attackValue + "-" + weapon.attackValue2, Shown("BuyWeaponView/bg/Image/attack/value"));
        Host.Click("BuyWeaponView/bg/button_coin");
        Host.Click("buyCoinTip/button_coin");
        Assert.NotNull(Shown("BuyCoinView"));
        Host.Click("buyCoin_3/btn_back");

        // Cost plus 5 must leave exactly 5 coins after the unlock, both on screen and after a
        // restart.
        Profile.Coin = weapon.upgradeCoinCost + 5;
        Host.Click("BuyWeaponView/bg/button_coin");
        Host.Wait(3);
        Assert.Null(Shown("BuyWeaponView"));
        Assert.Equal("5", Shown("gold/goldText"));
        Play.Home(data);
        Assert.True(GameData.Instance.weaponDataList[j].Own);
        Assert.Equal(weapon.weaponId, Profile.CurrWeaponId);
        Assert.Equal(5, Profile.Coin);
    }

    [Fact]
    public void RewardedAdsGiveVideoCoinsThatUnlockAWeapon()
    {
        Play.Home();
        int j = LockedWeapon(w => w.upgradeVideoCost > 0);
        WeaponData weapon = GameData.Instance.weaponDataList[j];
        Host.Click("bg_weapon");
        Host.Wait(1);
        // One ad click per video coin needed, with two frames after each, until the ads text
        // equals the cost.
        for (int i = 0; i < weapon.upgradeVideoCost; i++)
        {
            Host.Click("weaponView/ads");
            Host.Frames(2);
        }
        Assert.Equal(weapon.upgradeVideoCost.ToString(), Shown("weaponView/ads/Text"));
        // A buy view whose ads button has no label still unlocks.
        Resources.Load<GameObject>("View/HomeScene/BuyWeaponView").transform.Find("bg/button_ads").GetComponent<ButtonAds>().adsText = null;
        Pick(j);
        Host.Click("BuyWeaponView/bg/button_ads");
        Assert.True(weapon.Own);
        Assert.Equal(weapon.weaponId, Profile.CurrWeaponId);
        // The unlock must spend every video coin gathered, leaving 0.
        Assert.Equal(0, Profile.VideoCoin);
    }

    [Fact]
    public void CoinPacksAreUnpaidUnlessATestPays()
    {
        Play.Home();
        Host.Click("gold/buycoin");
        for (int i = 0; i < 3; i++)
        {
            // The three packs must show coinNum from the first three coin data entries, in order.
            Assert.Equal(GameData.Instance.coinDataList[i].coinNum.ToString(), Shown("buyCoin_" + (i + 1) + "/lab_coin"));
        }
        int coin = Profile.Coin;
        // Without TestPaid the purchase must be logged but pay no coins.
        Host.Click("buyCoin_1/btn_buy");
        Host.Wait(1);
        Assert.Contains("GoogleIAB: purchaseProduct", Play.Log.ToString());
        Assert.Equal(coin, Profile.Coin);

        // With TestPaid set, the second pack must add its coinNum.
        GoogleIAB.TestPaid = true;
        Host.Click("buyCoin_2/btn_buy");
        Host.Wait(1);
        Assert.Equal(coin + GameData.Instance.coinDataList[1].coinNum, Profile.Coin);
        Host.Click("buyCoin_3/btn_back");
        Assert.Null(Shown("BuyCoinView"));
    }

    [Fact]
    public void PaidUnlocksOpenAWeaponEndlessAndRemoveAds()
    {
        Play.Home();
        int j = LockedWeapon(w => w.upgradeMoneyCostId != "-1");
        Host.Click("bg_weapon");
        Host.Wait(1);
        Pick(j);
        // The first IAP press leaves the weapon locked; after TestPaid is set, the second press
        // owns it.
        Host.Click("BuyWeaponView/bg/button_iap");
        Assert.False(GameData.Instance.weaponDataList[j].Own);
        GoogleIAB.TestPaid = true;
        Host.Click("BuyWeaponView/bg/button_iap");
        Assert.True(GameData.Instance.weaponDataList[j].Own);
        Host.Click("weaponView/bg/btn_back");

        // TestPaid stays set, so the endless unlock and the remove-ads purchase are paid too.
        Host.Click("bg_stagemode");
        Host.Click("unLockGameModeView/Unlock");
        Host.Wait(1);
        Assert.Equal(1, Profile.IsUnlockEndless);
        Assert.Null(Shown("bg_stagemode/lock"));

        Host.Click("setup_button");
        Host.Click("btn_noADS");
        Host.Click("RemoveAdsView/bg/buy");
        Host.Wait(1);
        Assert.True(PluginManager.Instance.AdsDisable);
        Assert.Null(Shown("RemoveAdsView"));
    }

    [Fact]
    public void SettingsToggleAndStayOpenLinksAndRemoveAds()
    {
        string data = Play.Home();
        Host.Click("setup_button");
        // Music and sound are switched off, and each of the three link buttons must log an OpenURL
        // call for the asserts to find.
        Host.Click("btn_music");
        Host.Click("btn_sound");
        Host.Click("btn_advise");
        Host.Click("btn_evaluate");
        Host.Click("btn_share");
        Assert.Contains("OpenURL mailto:" + ZendaRaData.Instance.pluginManagerConfig.developerEmail, Play.Log.ToString());
        Assert.Contains("OpenURL market://", Play.Log.ToString());
        Assert.Contains("OpenURL mailto:?body=", Play.Log.ToString());
        Host.Click("btn_noADS");
        Assert.Equal(Play.Text("74"), Shown("RemoveAdsView/bg/describe"));
        Host.Click("RemoveAdsView/bg/close");
        Host.Click("SettingView/bg/btn_back");
        Assert.Null(Shown("SettingView"));

        // After a restart both switches must show off, so the settings were saved.
        Play.Home(data);
        Host.Click("setup_button");
        Assert.NotNull(Shown("btn_music/off"));
        Assert.Null(Shown("btn_music/on"));
        Assert.NotNull(Shown("btn_sound/off"));
    }

    [Fact]
    public void EndlessShowsTheUnlockViewUntilBossProgressOpensIt()
    {
        string data = Play.Home();
        // A fresh profile has endless locked; its view explains this, and Confirm only closes it.
        Assert.Equal(0, Profile.IsUnlockEndless);
        Host.Click("bg_stagemode");
        Assert.Equal(Play.Text("77"), Shown("unLockGameModeView/Tips"));
        Assert.Equal(Play.Text("48"), Shown("unLockGameModeView/Confirm/Text"));
        Host.Click("unLockGameModeView/Confirm");
        Assert.Null(Shown("unLockGameModeView"));

        // copy data "1000" opens at openConditionNum, counted as 200 plus the day; 210 gives
        // progress 10, still locked, and raising it to 11 unlocks endless.
        Profile.CurrBossProcess = GameData.Instance.copyDataDictionary["1000"].openConditionNum - 200;
        Play.Home(data);
        Assert.NotNull(Shown("bg_stagemode/lock"));
        Profile.CurrBossProcess++;
        Play.Home(data);
        Assert.Equal(1, Profile.IsUnlockEndless);
        Assert.Null(Shown("bg_stagemode/lock"));
    }

    [Fact]
    public void StageListShowsTheDaysAndStartsTheCurrentOne()
    {
        string data = Play.Home();
        // At progress 2, items 0 and 1 (days 1 and 2) must be open and item 2 locked.
        Profile.CurrBossProcess = 2;
        Play.Home(data);
        Host.Click("bg_bossmode");
        Host.Wait(1);
        Assert.Equal(GameData.Instance.dataUnion.bossProcessNum, GameObject.Find("ProcessView/bg/scrollrect/Items").transform.childCount);
        Assert.Null(Shown("Items/1/locked"));
        Assert.NotNull(Shown("Items/2/locked"));
        Host.Click("ProcessView/bg/btn_back");
        Assert.Null(Shown("ProcessView"));

        Host.Click("bg_bossmode");
        Host.Wait(1);
        // Item 1 is day 2, the current day, and it must open FightScene in boss mode.
        Host.Click("ProcessView/bg/scrollrect/Items/1");
        Host.Wait(5);
        Assert.Equal(2, GameData.Instance.dataUnion.currEnterProcess);
        Assert.Equal(GameMode.BossMode, GameData.Instance.gameMode);
        Assert.Equal("FightScene", SceneManager.GetActiveScene().name);
    }
}
