/*
 * Drives level buying and the first level through typed host commands, then checks buttons,
 * sprites, coins and saved keys. Buying goes through a buy panel whose price label reads "0"
 * whenever it closes, and only the level after the last unlocked one is offered. In the level,
 * touch and leave commands drive the exit door, power-up and moving platform. Waits advance frame
 * time, so delayed effects can be checked both before and after they land.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class LevelTests : GameTest
{
    /// <summary>
    /// Maps each level key to its buy button, so "Level2-1Complete" becomes "BuyLevel2-1Button",
    /// and keeps those that exist and are active, in key order. The null check comes first because
    /// Active would dereference a missing object.
    /// </summary>
    private static string[] ShownBuyButtons =>
        Scenes.levelKeys.Select(key => "Buy" + key.Replace("Complete", "Button")).Where(name => Named(name) != null && Active(name)).ToArray();

    private void OpenLevelPanel(params string[] prefs)
    {
        Start(prefs);
        Run("click UpgradesButton", "click NewGameButton");
    }

    private void PlayFirstLevel(params string[] prefs)
    {
        // Level0Complete=1 is appended so Level0Button is unlocked without buying. The assert
        // checks that the click started the level by finding ExitDoor.
        OpenLevelPanel(prefs.Append("Level0Complete=1").ToArray());
        Run("click Level0Button");
        Assert.NotNull(Named("ExitDoor"));
    }

    [Fact]
    public void LevelsAreBoughtOneAfterAnother()
    {
        // With 1000 coins, level 0 costs 50, leaving 950, and then only level 1's buy button is
        // offered. Closing the panel at level 1 puts the price back to "0" and buys nothing.
        OpenLevelPanel("CoinScore=1000");
        Assert.Equal(new[] { "BuyLevel0Button" }, ShownBuyButtons);
        Assert.False(Clickable("Level0Button"));
        Assert.Equal("LevelLocked", Get<UnityEngine.UI.Image>("Level0Button").sprite.name);

        Run("click BuyLevel0Button");
        Assert.True(Active("BuyLevelPanel") && !Active("LevelBackButton"));
        Assert.Equal("50", TextOf("BuyLevelPrice"));
        Run("click BuyLevelButton");
        Assert.Equal(950, PlayerPrefs.GetInt("CoinScore"));
        Assert.Equal(1, PlayerPrefs.GetInt("Level0Complete"));
        Assert.True(Clickable("Level0Button"));
        Assert.Equal("LevelUnlocked", Get<UnityEngine.UI.Image>("Level0Button").sprite.name);
        Assert.Equal(new[] { "BuyLevel1Button" }, ShownBuyButtons);
        Assert.True(!Active("BuyLevelPanel") && Active("LevelBackButton"));

        Run("click BuyLevel1Button");
        Assert.Equal("100", TextOf("BuyLevelPrice"));
        Run("click CloseBuyLevelButton");
        Assert.True(!Active("BuyLevelPanel") && Active("LevelBackButton"));
        Assert.Equal("0", TextOf("BuyLevelPrice"));
        Assert.Equal(0, PlayerPrefs.GetInt("Level1Complete"));
    }

    [Fact]
    public void TheKeyChainOffersTheLevelAfterTheLastOneUnlocked()
    {
        // Levels 0, 1, 1-1, 1-2 and 2 are owned, so 2-1 is offered next. Buying it takes 300 of
        // the 1000 coins, leaving 700, and moves the offer on to level 3.
        OpenLevelPanel("CoinScore=1000", "Level0Complete=1", "Level1Complete=1", "Level1-1Complete=1", "Level1-2Complete=1", "Level2Complete=1");
        Assert.Equal(new[] { "BuyLevel2-1Button" }, ShownBuyButtons);
        Assert.True(Clickable("Level2Button") && !Clickable("Level2-1Button"));
        Run("click BuyLevel2-1Button", "click BuyLevelButton");
        Assert.Equal(700, Coins);
        Assert.Equal(1, PlayerPrefs.GetInt("Level2-1Complete"));
        Assert.True(Clickable("Level2-1Button"));
        Assert.Equal(new[] { "BuyLevel3Button" }, ShownBuyButtons);
    }

    [Fact]
    public void WithoutEnoughCoinsTheBuyPanelResetsAndTheQuestionPanelOpens()
    {
        // Ten coins cannot pay level 0's price of 50, so the buy panel closes and resets and the
        // question panel opens. Neither the coins nor the level key change.
        OpenLevelPanel("CoinScore=10");
        Run("click BuyLevel0Button", "click BuyLevelButton");
        Assert.True(Active("QuestionPanel") && !Active("BuyLevelPanel") && Active("LevelBackButton"));
        Assert.Equal("0", TextOf("BuyLevelPrice"));
        Assert.Equal(10, Coins);
        Assert.Equal(0, PlayerPrefs.GetInt("Level0Complete"));
    }

    [Fact]
    public void LocksAreRefreshedWhenThePanelOpens()
    {
        OpenLevelPanel();
        Run("wait 1", "click LevelBackButton", "wait 1");
        // The key is set after the panel has closed, so the unlocked button shows that the locks
        // are read again each time NewGameButton opens the panel.
        PlayerPrefs.SetInt("Level0Complete", 1);
        Run("click NewGameButton");
        Assert.True(Clickable("Level0Button"));
    }

    [Fact]
    public void ExitDoorSavesProgressAndReturnsToTheMenu()
    {
        PlayFirstLevel("CoinScore=100");
        // Both flags start true so that the end of the test shows the exit clears them. The 5
        // coins earned in the level are saved on touch: 100 + 5 = 105.
        CheckPointManager.returnToCheckPoint = CheckPointManager.returnToBeginning = true;
        Get<CoinManagerScript>("Canvas").IncreaseScore(5, false);
        Run("touch ExitDoor");
        Assert.Equal(RigidbodyConstraints2D.FreezePositionX | RigidbodyConstraints2D.FreezeRotation, Get<Rigidbody2D>("Player").constraints);
        Assert.False(Active("Player") || Active("HealthBar") || Active("CoinsPanel") || Active("LivesPanel"));
        Assert.True(Active("FinalPlayer"));
        Assert.False(Get<AudioSource>("MainCamera").isPlaying);
        Assert.Equal(105, PlayerPrefs.GetInt("CoinScore"));
        // One second on, the final player stands at x 10 but Level1Complete is still 0. The key
        // and the single door sound come only after a further 2.1 seconds.
        Run("wait 1");
        Assert.Equal(10f, Named("FinalPlayer").transform.position.x);
        Assert.Equal(0, PlayerPrefs.GetInt("Level1Complete"));

        Run("wait 2.1");
        Assert.Single(Output.Split('\n'), line => line.Trim() == "Sound plays: ExitDoor");
        Assert.Equal(1, PlayerPrefs.GetInt("Level1Complete"));
        Assert.False(CheckPointManager.returnToCheckPoint || CheckPointManager.returnToBeginning);
        Assert.True(Active("UpgradePanel") && !Hidden("UpgradePanel"));
    }

    [Fact]
    public void ExitDoorWaitsWhileThePlayerIsDeadOrInTheAir()
    {
        PlayFirstLevel();
        // Being in the air, and then being dead on the ground, each holds the exit back through
        // four seconds. Once dead is cleared, the exit runs within 0.1 seconds.
        Run("leave Ground", "touch ExitDoor", "wait 4");
        Get<GMScript>("Canvas").dead = true;
        Run("touch Ground", "wait 4");
        Assert.True(Active("Player") && !Active("FinalPlayer"));
        Assert.DoesNotContain("Sound plays: ExitDoor", Output);
        Assert.Equal(0, PlayerPrefs.GetInt("Level1Complete"));

        Get<GMScript>("Canvas").dead = false;
        Run("wait 0.1");
        Assert.True(!Active("Player") && Active("FinalPlayer"));
    }

    [Fact]
    public void PowerUpScoresOnceAndIsGoneASecondLater()
    {
        PlayFirstLevel();
        // The second touch scores nothing, so the score stays at 10, and one second later the
        // power-up can no longer be found.
        Run("touch PowerUp", "touch PowerUp");
        Assert.Equal(10, Get<GMScript>("Canvas").score);
        Assert.True(Get<Animator>("PowerUp").bools["Bool"]);
        Run("wait 1");
        Assert.Null(Named("PowerUp"));
        Assert.Equal(10, Get<GMScript>("Canvas").score);
    }

    [Fact]
    public void MovingPlatformCarriesThePlayerWhileInItsTrigger()
    {
        PlayFirstLevel();
        // Touching the platform's trigger makes the player its child, and leaving it makes the
        // player a scene root again.
        Run("touch MovingPlatform");
        Assert.Equal(new[] { "Player" }, Children("MovingPlatform"));
        Run("leave MovingPlatform");
        Assert.Null(Named("Player").transform.parent);
        Assert.Empty(Children("MovingPlatform"));
    }
}
