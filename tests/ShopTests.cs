/*
 * Checks the shop holder and its two inner panels, coin packs bought through the store, and the
 * drawing order of panels under the canvas. As in Unity's UI, the last child of the canvas is
 * drawn in front.
 */
using System.Linq;
using Xunit;

public class ShopTests : GameTest
{
    /// <summary>
    /// The holder must be active, with exactly the named one of its two panels active.
    /// </summary>
    private static void AssertOnlyPanel(string panel)
    {
        Assert.True(Active("ShopPanelHolder"));
        Assert.Equal(new[] { panel }, new[] { "MainShopPanel", "QuestionPanel" }.Where(Active));
    }

    [Fact]
    public void ShopAndQuestionPanelsShowOneAtATime()
    {
        Start();
        Run("click ShopButton");
        AssertOnlyPanel("MainShopPanel");
        Run("click CloseShopButton");
        Assert.False(Active("ShopPanelHolder") || Active("MainShopPanel") || Active("QuestionPanel"));

        Get<ShopManagerScript>("Canvas").OpenShopQuestionPanel();
        AssertOnlyPanel("QuestionPanel");
        Run("click GoToShopButton");
        AssertOnlyPanel("MainShopPanel");
        Get<ShopManagerScript>("Canvas").OpenShopQuestionPanel();
        Run("click NotNowButton");
        Assert.False(Active("ShopPanelHolder") || Active("QuestionPanel"));
    }

    [Fact]
    public void StorePricesShowAndOnlyAPaidPurchaseCredits()
    {
        Start();
        Run("click ShopButton");
        Assert.Equal(new[] { "$0.99", "$2.99", "$4.99" }, new[] { 1, 2, 3 }.Select(i => TextOf("CoinPack" + i + "Price")));

        // The store does not pay for a click, so nothing is credited. Calling purchaseSuccess
        // directly credits the pack's 500 coins, saves them along with MadeAnyPurchase, and logs
        // the transaction.
        Run("click CoinPack2");
        Assert.Contains("Store: CoinPack2 was not paid", Output);
        Assert.Equal(0, Coins);
        Assert.Equal(0, UnityEngine.PlayerPrefs.GetInt("MadeAnyPurchase"));

        Get<PurchasingCoins>("MainShopPanel").purchaseSuccess("CoinPack2");
        Assert.Equal(500, Coins);
        Assert.Equal(500, UnityEngine.PlayerPrefs.GetInt("CoinScore"));
        Assert.Equal(1, UnityEngine.PlayerPrefs.GetInt("MadeAnyPurchase"));
        Assert.Contains("Analytics.Transaction: CoinPack2 500", Output);
    }

    [Fact]
    public void OpenedPanelsAreDrawnInFront()
    {
        Start();
        Run("click ShopButton");
        Assert.Equal("ShopPanelHolder", Children("Canvas").Last());
        Run("click CloseShopButton", "click UpgradesButton");
        Assert.Equal("UpgradePanel", Children("Canvas").Last());
        Assert.False(Clickable("ShopButton"));

        // After the one-second close, the upgrade panel's two backdrops end as the canvas's last
        // children, and the shop button is clickable again.
        Run("click UpgradeBackButton", "wait 1");
        Assert.Equal(new[] { "UpgradePanelBB", "UpgradePanelFB" }, Children("Canvas").TakeLast(2));
        Assert.True(Clickable("ShopButton"));
    }
}
