/*
 * Covers the services around scene 1's board: the daily spin wheel, reward panels and effects,
 * coin purchase panels, dialogs, the connection check and local notifications. Rewards are checked
 * through PrefInfo's coin, hint and skip counters. Purchases are checked through Buyer, which
 * records each callback it receives. Notifications are checked through NotificationManager's
 * Scheduled list. Spin prizes are read off the wheel after it stops, so the checks hold whichever
 * slot the seeded random generator lands on.
 */
using System;
using System.Linq;
using Assets.SimpleAndroidNotifications;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ServicesTests : GameTest
{
    /// <summary>
    /// Appends a word per callback, so a test can check both which callbacks fired and their order.
    /// </summary>
    class Buyer : IOnPurchased
    {
        public string said = "";
        public void OnPurchased() => said += "bought ";
        public void OnCancelled() => said += "cancelled ";
    }

    /// <summary>
    /// Any prize name other than coin or hint is counted as skips.
    /// </summary>
    static int Owned(string prize) =>
        prize == "coin" ? PrefInfo.GetCoin() : prize == "hint" ? PrefInfo.GetTotalHint() : PrefInfo.GetTotalSkip();

    /// <summary>Spins the wheel and checks that the slot under the pointer was granted once its icons landed.</summary>
    static void SpinAndCheckPrize()
    {
        // Counters are captured before the spin so only what this spin granted is compared.
        int coins = PrefInfo.GetCoin(), hints = PrefInfo.GetTotalHint(), skips = PrefInfo.GetTotalSkip();
        Run("press SpinWheelButton", "wait 10");
        float angle = Host.Find("Wheel").transform.localEulerAngles.z, handle = Host.Find("Handle").transform.localEulerAngles.z;
        // Integer division gives the 45-degree slot under the wheel angle. A handle past 300
        // degrees moves the count back one, and adding 8 keeps it non-negative. For example, angle
        // 100 with handle 10 gives slot 2, and angle 20 with handle 350 gives (0 - 1 + 8) % 8 = 7.
        int slot = ((int)angle / 45 - (handle > 300 ? 1 : 0) + 8) % 8;
        string prize = Find<Image>("SlotIcon" + slot).sprite.name;
        int amount = int.Parse(Find<Text>("SlotAmount" + slot).text);
        // Three more seconds lets the icons land; the prize is only expected after that.
        Run("wait 3");
        // The total gain across all three counters and the gain of the prize's own counter must
        // both equal the amount, so no other counter moves.
        Assert.Equal(amount, PrefInfo.GetCoin() - coins + PrefInfo.GetTotalHint() - hints + PrefInfo.GetTotalSkip() - skips);
        Assert.Equal(amount, Owned(prize) - (prize == "coin" ? coins : prize == "hint" ? hints : skips));
    }

    [Fact]
    public void DailySpinGrantsThePrizeUnderThePointerThenGoesHome()
    {
        Load(1);
        Assert.True(IsActive("SpinBadge"));
        Run("press SpinButton", "wait 0.5");
        Assert.True(Shows("LET'S SPIN!"));
        // Opening the spin panel lowers the music to 0.05, and leaving it sets the volume back to
        // 1.
        Assert.Equal(0.05f, Find<AudioSource>("SoundManager").GetComponents<AudioSource>()[1].volume);
        SpinAndCheckPrize();
        Assert.True(Shows("SPIN AGAIN"));
        Assert.Equal(DateTime.Today, PrefInfo.GetLastSpinTime().Date);
        Assert.False(IsActive("SpinBadge"));
        // The second spin is the last one offered, so the button then reads BACK HOME and pressing
        // it closes the panel.
        SpinAndCheckPrize();
        Assert.True(Shows("BACK HOME"));
        Run("press SpinWheelButton", "wait 0.5");
        Assert.False(IsActive("DailySpin"));
        Assert.Equal(1f, Find<AudioSource>("SoundManager").GetComponents<AudioSource>()[1].volume);
        Assert.False(LoggedErrors);
    }

    [Fact]
    public void SpinLocksForTheCalendarDayCountsOneSpinPerPressAndOnRewardGetSpinGivesOneMore()
    {
        // A spin one second before midnight counts as yesterday's, so the badge shows; the lock
        // follows the calendar day, not 24 hours.
        PrefInfo.SetLastSpinTime(DateTime.Today.AddSeconds(-1));
        Load(1);
        Assert.True(IsActive("SpinBadge"));
        PrefInfo.SetLastSpinTime(DateTime.Today);
        Load(1);
        Assert.False(IsActive("SpinBadge"));
        Run("press SpinButton", "wait 0.5");
        Assert.False(IsActive("DailySpin"));
        // The reward call grants one extra spin today, showing the badge and reopening the wheel.
        Run("press DailySpin OnRewardGetSpin", "wait 0.5");
        Assert.True(IsActive("SpinBadge"));
        Assert.True(Shows("LET'S SPIN!"));
        // Two presses a second apart count as one spin, so the panel still offers SPIN AGAIN
        // rather than BACK HOME.
        Run("press SpinWheelButton", "wait 1", "press SpinWheelButton", "wait 12");
        Assert.True(Shows("SPIN AGAIN"));
    }

    [Fact]
    public void RewardPanelAndPresentBoxGrantAndShowTheirRewards()
    {
        Load(1);
        // SetUp grants as well as shows: 5 coins here, then 2 hints and 3 skips, for totals (5, 2,
        // 3).
        Run("press RewardPanel SetUp 5 Coin", "wait 0.5");
        Assert.True(Shows("5"));
        Assert.Equal("coin", Find<Image>("RewardIcon1").sprite.name);
        Run("press RewardCloseButton", "wait 0.5", "press RewardPanel SetUp 2 Hint 3 Skip", "wait 0.5");
        // With two rewards the first text slot is hidden and the second reward shows in slot 3.
        Assert.False(IsActive("RewardText1"));
        Assert.Equal("skip", Find<Image>("RewardIcon3").sprite.name);
        Assert.Equal((5, 2, 3), (PrefInfo.GetCoin(), PrefInfo.GetTotalHint(), PrefInfo.GetTotalSkip()));
        Run("press RewardCloseButton", "wait 0.5", "press PresentBox SetUp 10 Hint", "wait 0.5");
        Assert.True(Shows("10"));
        Assert.Equal("hint", Find<Image>("PresentIcon").sprite.name);
        // Opening the present starts the firework and closes the box within about a second, adding
        // 10 hints to the earlier 2.
        Run("press OpenPresentButton", "wait 0.6");
        Assert.False(Find<ParticleSystem>("Firework0").isStopped);
        Run("wait 0.5");
        Assert.False(IsActive("PresentBox"));
        Assert.Equal(12, PrefInfo.GetTotalHint());
        Assert.False(LoggedErrors);
    }

    [Fact]
    public void RewardEffectFliesAndGrantsItsOwnPrizeAndIgnoresACallWhileSpawning()
    {
        Load(1);
        // The second SetUp arrives while the first is still spawning and is ignored: only hint
        // icons appear and no skips are granted.
        Run("press RewardEffect SetUp 3 Hint", "press RewardEffect SetUp 4 Skip", "wait 0.4");
        Assert.Equal(new[] { "hint" }, Host.Find("Holder").GetComponentsInChildren<Image>().Select(i => i.sprite.name).Distinct());
        Run("wait 3");
        Assert.Equal((0, 3, 0), (PrefInfo.GetCoin(), PrefInfo.GetTotalHint(), PrefInfo.GetTotalSkip()));
        // Once the first effect is done, a new call works and grants its 2 skips.
        Run("press RewardEffect SetUp 2 Skip", "wait 3");
        Assert.Equal(2, PrefInfo.GetTotalSkip());
    }

    [Fact]
    public void PurchaseConfirmsWithEnoughCoinsOrSendsToTheCoinStore()
    {
        Load(1);
        var buyer = new Buyer();
        var panel = Find<ConfirmPurchasePanel>("ConfirmPurchasePanel");
        Run("press CoinManager SetCoin 50");
        // With 50 coins and a price of 50 the panel offers BUY NOW, and buying calls OnPurchased
        // once.
        panel.Show(buyer, "HINT", 50);
        Run("wait 0.3");
        Assert.True(Shows("BUY NOW"));
        Run("press ConfirmPurchasePanelBuyButton", "wait 0.5");
        Assert.Equal("bought ", buyer.said);
        Assert.False(IsActive("ConfirmPurchasePanel"));
        // At a price of 80 the panel asks for 80 - 50 = 30 more coins. Pressing buy opens the coin
        // store without calling either callback.
        panel.Show(buyer, "HINT", 80);
        Run("wait 0.3");
        Assert.True(Shows("You'll need 30 more coins"));
        Run("press ConfirmPurchasePanelBuyButton", "wait 0.5");
        Assert.True(IsActive("PremiumPanel"));
        Assert.False(IsActive("ConfirmPurchasePanel"));
        Assert.Equal("bought ", buyer.said);
        Assert.False(LoggedErrors);
    }

    [Fact]
    public void SecondPurchasePanelCancelsAndRebindsItsButtonOnEachShow()
    {
        Load(1);
        var buyer = new Buyer();
        var panel = Find<ConfirmPurchasePanel2>("ConfirmPurchasePanel2");
        // With 0 coins the price of 10 needs 10 more, and cancel reports OnCancelled.
        panel.Show(buyer, "SKIP", 10);
        Run("wait 0.3");
        Assert.True(Shows("You'll need 10 more coins"));
        Run("press ConfirmPurchasePanel2CancelButton", "wait 0.5");
        Assert.Equal("cancelled ", buyer.said);
        Assert.False(IsActive("ConfirmPurchasePanel2"));
        // Showing twice before buying must still give a single OnPurchased. With 10 coins the
        // purchase goes through without opening the coin store.
        panel.Show(buyer, "SKIP", 10);
        Run("press CoinManager SetCoin 10");
        panel.Show(buyer, "SKIP", 10);
        Run("wait 0.3", "press ConfirmPurchasePanel2BuyButton", "wait 0.5");
        Assert.Equal("cancelled bought ", buyer.said);
        Assert.False(IsActive("PremiumPanel"));
    }

    [Fact]
    public void DialogsOpenAndClose()
    {
        Load(1);
        // Sixty seconds of waiting shows as 1 minute in the exit dialog.
        Run("wait 60", "key escape", "wait 0.5");
        Assert.True(Shows("You have played for 1 minutes. / Do you really want to quit?"));
        Run("key escape", "wait 0.5");
        Assert.False(IsActive("Exit"));
        // SetUp 0 is expected to mention chapter 1 in the panel text.
        Run("press ConfirmPanel SetUp 0", "press ConfirmPanel Active", "wait 0.3");
        Assert.Contains(Show(), line => line.Contains("chapter 1"));
        Run("press LaterButton", "wait 0.5", "press UpgradePanel Active", "wait 0.3", "press UpgradeTryNowButton", "wait 0.5");
        // In the stubs OpenURL only logs, so the store link is checked through the log.
        Assert.True(Logged("OpenURL: " + Controller.storeLink));
        Assert.False(IsActive("ConfirmPanel") || IsActive("UpgradePanel"));
        Run("press CloudButton", "wait 0.3");
        Assert.True(Shows("CLOUD SAVE"));
        Run("press CloudCloseButton", "wait 0.5");
        Assert.False(IsActive("CloudSavingPanel"));
        Run("press ShopButton", "wait 0.3", "press RemoveAdButton", "wait 0.3");
        Assert.True(Shows("SORRY"));
        Run("press MessageDialogClose", "wait 0.5");
        Assert.False(IsActive("MessageDialog"));
        Assert.False(LoggedErrors);
    }

    [Fact]
    public void ConnectionCheckWaitsThenReportsOnlyNoConnection()
    {
        Load(1);
        // While connected, the check shows its wait message and then closes without any dialog.
        Run("press MasterControl CheckConnection", "wait 0.6");
        Assert.True(Shows("Please wait."));
        Run("wait 1");
        Assert.False(IsActive("ConnectionCheckUI") || IsActive("NoConnectionDialog"));
        Environment.SetEnvironmentVariable("UNITY_INTERNET", "none");
        // With no connection the check ends on the no-connection dialog.
        Run("press MasterControl CheckConnection", "wait 1.5");
        Assert.True(Shows("NO CONNECTION"));
    }

    [Fact]
    public void ConfirmPanelTryNowAlsoClosesTheGame()
    {
        Load(1);
        Play();
        // Try now on the confirm panel is expected to close the level as well, leaving the menu
        // showing PLAY.
        Run("press ConfirmPanel SetUp 2", "press ConfirmPanel Active", "wait 0.3", "press TryNowButton", "wait 0.5");
        Assert.False(IsActive("ConfirmPanel") || IsActive("Game"));
        Assert.True(Shows("PLAY"));
    }

    [Fact]
    public void NotificationsAreSetCancelledAndAllCancelledAtStart()
    {
        Load(1);
        // The command passes 1.00:00:00, which parses as one day; the direct call schedules id 2
        // for 48 hours.
        Run("press LocalNotificationManager Set 1 1.00:00:00 Come");
        LocalNotificationManager.Instance.Set(2, TimeSpan.FromHours(48), "Miss you", "", Color.white);
        Assert.Equal(new[] { 1, 2 }, NotificationManager.Scheduled.Select(n => n.Id).OrderBy(i => i));
        Assert.Equal(TimeSpan.FromDays(1), NotificationManager.Scheduled.First(n => n.Id == 1).Delay);
        // Cancelling id 1 leaves only the second notification.
        Run("press LocalNotificationManager Cancel 1");
        Assert.Equal("Miss you", NotificationManager.Scheduled.Single().Title);
        // Loading the scene clears every scheduled notification.
        Load(1);
        Assert.Empty(NotificationManager.Scheduled);
        LocalNotificationManager.Instance.Set(3, TimeSpan.FromDays(3), "Daily spin", "", Color.white);
        // CancelAll removes a notification set after the load too.
        Run("press LocalNotificationManager CancelAll");
        Assert.Empty(NotificationManager.Scheduled);
    }
}
