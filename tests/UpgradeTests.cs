/*
 * Checks the upgrade panel's item levels. Each item shows a level label and a cost, plus a tick
 * when owned or a cost panel when not, and Next was clickable here only on an owned level below
 * the top. Buying takes the cost from the coins and saves a state key for each level, while too
 * few coins opens the question panel instead. Finished levels decide whether the car and plane
 * icons can be clicked.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class UpgradeTests : GameTest
{
    /// <summary>
    /// Owned and the cost panel are opposites: an owned level shows its tick and hides its cost
    /// panel.
    /// </summary>
    private static void AssertLevel(string item, string level, string cost, bool owned, bool next)
    {
        Assert.Equal(level, TextOf(item + "Level"));
        Assert.Equal(cost, TextOf(item + "Cost"));
        Assert.Equal(owned, Active(item + "Tick"));
        Assert.Equal(!owned, Active(item + "CostPanel"));
        Assert.Equal(next, Clickable(item + "Next"));
    }

    [Fact]
    public void CheckPointLevelsAreBoughtWithCoins()
    {
        // The check point starts at 0/2, owned and free, and its labels run one behind its keys.
        // So buying at 1/2 for 150 (1000 to 850) saves CheckPointLevel2State and sets the selected
        // value to 2.
        Start("CoinScore=1000");
        Run("click UpgradesButton");
        AssertLevel("CheckPoint", "0/2", "0", true, true);
        Assert.False(Clickable("CheckPointPrevious"));
        Run("click CheckPointNext");
        AssertLevel("CheckPoint", "1/2", "150", false, false);
        Assert.Equal(1, PlayerPrefs.GetInt("CheckPointLevelSelected"));

        Run("click CheckPointBuy");
        AssertLevel("CheckPoint", "1/2", "150", true, true);
        Assert.Equal(850, Coins);
        Assert.Equal(850, PlayerPrefs.GetInt("CoinScore"));
        Assert.Equal(1, PlayerPrefs.GetInt("CheckPointLevel2State"));
        Assert.Equal(2, PlayerPrefs.GetInt("CheckPointLevelSelected"));
        Run("click CheckPointNext");
        AssertLevel("CheckPoint", "2/2", "300", false, false);
    }

    [Fact]
    public void CheckPointOpensAtTheLevelLastViewed()
    {
        // A saved CheckPointLevel of 3, with its state owned, opens the panel on 2/2, the top
        // level, so Next stays unclickable.
        Start("CheckPointLevel=3", "CheckPointLevel3State=1");
        Run("click UpgradesButton");
        AssertLevel("CheckPoint", "2/2", "300", true, false);
        Assert.Equal(3, PlayerPrefs.GetInt("CheckPointLevelSelected"));
    }

    [Fact]
    public void HeartLevelOneMustBeBoughtToo()
    {
        Start("CoinScore=1000");
        // Heart's first level starts unowned at 50, unlike the free check-point start, and buying
        // it saves HeartLevel1State.
        Run("click UpgradesButton", "click HeartIcon");
        AssertLevel("Heart", "1/3", "50", false, false);
        Run("click HeartBuy");
        AssertLevel("Heart", "1/3", "50", true, true);
        Assert.Equal(950, PlayerPrefs.GetInt("CoinScore"));
        Assert.Equal(1, PlayerPrefs.GetInt("HeartLevel1State"));
        Assert.Equal(1, PlayerPrefs.GetInt("HeartLevelSelected"));
        Run("click HeartNext");
        AssertLevel("Heart", "2/3", "100", false, false);
    }

    [Fact]
    public void FiveLevelUpgradesAreBoughtInOrderUnderTheirOwnKeys()
    {
        // Rabbit level 1 costs 50 and level 2 costs 100, so 1000 drops to 850, and Previous lowers
        // RabbitLevelSelected without a refund. Car level 1 takes 100 more, down to 750. The plane
        // is only viewed, so its key stays 0.
        Start("CoinScore=1000", "Level7Complete=1", "Level9Complete=1");
        Run("click UpgradesButton", "click RabbitBuy", "click RabbitNext");
        AssertLevel("Rabbit", "2/5", "100", false, false);
        Assert.Equal(1, PlayerPrefs.GetInt("RabbitLevelSelected"));
        Run("click RabbitBuy");
        AssertLevel("Rabbit", "2/5", "100", true, true);
        Assert.Equal(2, PlayerPrefs.GetInt("RabbitLevelSelected"));
        Run("click RabbitPrevious");
        Assert.Equal(1, PlayerPrefs.GetInt("RabbitLevelSelected"));
        Assert.Equal(850, Coins);

        Run("click CarIcon");
        AssertLevel("Car", "1/5", "100", false, false);
        Run("click CarBuy", "click PlaneIcon");
        AssertLevel("Plane", "1/5", "200", false, false);
        Assert.Equal(new[] { 1, 1, 0, 1, 0 },
            new[] { "RabbitLevel1State", "RabbitLevel2State", "RabbitLevel3State", "CarLevel1State", "PlaneLevel1State" }.Select(key => PlayerPrefs.GetInt(key)));
        Assert.Equal(750, PlayerPrefs.GetInt("CoinScore"));
    }

    [Fact]
    public void WithoutEnoughCoinsTheQuestionPanelOpensAndNothingIsTaken()
    {
        Start("CoinScore=40");
        // Each round tries one purchase with 40 coins. It then closes the question panel and,
        // after the one-second close, the upgrade panel, so the next round opens the panel fresh.
        foreach (string[] clicks in new[]
        {
            new[] { "click CheckPointNext", "click CheckPointBuy" },
            new[] { "click HeartIcon", "click HeartBuy" },
            new[] { "click RabbitIcon", "click RabbitBuy" }
        })
        {
            Run("click UpgradesButton");
            Run(clicks);
            Assert.True(Active("QuestionPanel") && !Active("MainShopPanel"));
            Run("click NotNowButton", "click UpgradeBackButton", "wait 1");
        }
        Assert.Equal(40, Coins);
        // Among the saved lines, only the coin score may mention State or start with Coin, so no
        // level state was saved and the coin score is unchanged.
        Assert.Equal(new[] { "CoinScore=40" }, System.IO.File.ReadAllLines(PlayerPrefs.path).Where(line => line.Contains("State") || line.StartsWith("Coin")));
    }

    [Fact]
    public void ItemSwitcherShowsOnePanelAndGatesCarAndPlane()
    {
        // Level7Complete alone makes the car icon clickable but not the plane. Level8Complete and
        // Level9Complete together make both clickable, and with no finished levels neither is.
        // Each Start rewrites the prefs and builds a new host.
        Start("Level7Complete=1");
        Run("click UpgradesButton");
        Assert.Equal("RabbitSelected", Get<UnityEngine.UI.Image>("RabbitIcon").sprite.name);
        Assert.True(Clickable("CarIcon"));
        Assert.False(Clickable("PlaneIcon"));

        Run("click HeartIcon");
        Assert.Equal(new[] { "HeartPanel" }, new[] { "RabbitPanel", "HeartPanel", "CarPanel", "PlanePanel" }.Where(Active));
        Assert.Equal(new[] { "RabbitNotSelected", "HeartSelected", "CarNotSelected", "PlaneNotSelected" },
            new[] { "RabbitIcon", "HeartIcon", "CarIcon", "PlaneIcon" }.Select(icon => Get<UnityEngine.UI.Image>(icon).sprite.name));
        Assert.Contains("Sound plays: UpgradePanel", Output);

        Start("Level8Complete=1", "Level9Complete=1");
        Run("click UpgradesButton");
        Assert.True(Clickable("CarIcon") && Clickable("PlaneIcon"));
        Start();
        Run("click UpgradesButton");
        Assert.False(Clickable("CarIcon") || Clickable("PlaneIcon"));
    }
}
