/*
 * Checks the main menu's panels through clicks, key presses and waits. Opening a panel shows it
 * and hides both button rows through the animator's isHidden flag. Closing a panel hides it at
 * once but keeps it active until one second has passed. Escape picks what to close by what is
 * open, and quitting and links show up through the host and the console output.
 */
using UnityEngine;
using Xunit;

public class MenuTests : GameTest
{
    [Fact]
    public void PanelsOpenAndCloseAfterOneSecond()
    {
        Start();
        // Each tuple holds an opening button, its back button, the panel and its backdrop. At 0.9
        // seconds after back, the pair is hidden but still active; by 1.0 seconds both are
        // inactive.
        foreach ((string open, string back, string panel, string blur) in new[]
        {
            ("UpgradesButton", "UpgradeBackButton", "UpgradePanel", "UpgradePanelFB"),
            ("HowToPlayButton", "InfoBackButton", "InfoPanel", "InfoPanelBB"),
            ("LinksButton", "LinksBackButton", "LinkPanel", "LinkPanelBB")
        })
        {
            Run("click " + open);
            Assert.True(Active(panel) && Active(blur));
            Assert.False(Hidden(panel) || Hidden(blur));
            Assert.True(Hidden("UpperButtons") && Hidden("LowerButtons"));
            Run("click " + back, "wait 0.9");
            Assert.True(Hidden(panel) && Hidden(blur) && Active(panel) && Active(blur));
            Assert.False(Hidden("UpperButtons") || Hidden("LowerButtons"));
            Run("wait 0.1");
            Assert.False(Active(panel) || Active(blur));
        }
    }

    [Fact]
    public void NewGameGoesToLevelPanelAndBackToUpgrades()
    {
        Start();
        Run("click UpgradesButton", "click NewGameButton");
        // NewGame replaces the upgrade panel with the level panel, and the upgrade panel stays
        // active but hidden until the one-second wait ends.
        Assert.True(Active("LevelPanel") && Active("LevelPanelBB") && !Hidden("LevelPanel"));
        Assert.True(Hidden("UpgradePanel") && Active("UpgradePanel"));
        Run("wait 1");
        Assert.False(Active("UpgradePanel") || Active("UpgradePanelBB") || Active("UpgradePanelFB"));
        Run("click LevelBackButton");
        Assert.True(Active("UpgradePanel") && !Hidden("UpgradePanel") && Hidden("LevelPanel"));
        Run("wait 1");
        Assert.False(Active("LevelPanel") || Active("LevelPanelBB"));
    }

    [Fact]
    public void QuitDialogNoHidesItAndYesQuits()
    {
        Start();
        Run("click QuitButton");
        Assert.True(Active("QuitPanel") && !Hidden("QuitPanel") && Hidden("UpperButtons"));
        Run("click NoButton", "wait 0.9");
        Assert.True(Active("QuitPanel") && Hidden("QuitPanel") && !Hidden("UpperButtons"));
        Run("wait 0.1");
        Assert.False(Active("QuitPanel"));
        Run("click QuitButton", "click YesButton");
        Assert.True(host.quit);
        Assert.Contains("Application.Quit", Output);
    }

    [Fact]
    public void EscapeClosesTheOpenPanelOrOpensQuitDialog()
    {
        Start();
        // With the level panel open, Escape closes only that panel. With the shop holder open,
        // which a check-point buy without coins opens, Escape closes it and hides the upgrade
        // panel too. With nothing open, Escape opens the quit dialog.
        Run("click UpgradesButton", "click NewGameButton", "wait 1", "key Escape");
        Assert.True(Hidden("LevelPanel") && !Hidden("UpperButtons"));
        Assert.False(Active("QuitPanel") || Active("UpgradePanel"));
        Run("wait 1");
        Assert.False(Active("LevelPanel"));

        Run("click UpgradesButton", "click CheckPointNext", "click CheckPointBuy");
        Assert.True(Active("ShopPanelHolder"));
        Run("key Escape");
        Assert.False(Active("ShopPanelHolder") || Active("QuitPanel"));
        Assert.True(Hidden("UpgradePanel") && !Hidden("UpperButtons"));

        Run("wait 1", "key Escape");
        Assert.True(Active("QuitPanel") && !Hidden("QuitPanel") && Hidden("UpperButtons"));
    }

    [Fact]
    public void LinksOpenTheirAddresses()
    {
        Start();
        // Each link button's address reaches Application.OpenURL, which writes it to the console
        // output checked below.
        Run("click LinksButton", "click WebsiteButton", "click FacebookButton");
        Assert.Contains("Application.OpenURL: http://www.samplestudio.example", Output);
        Assert.Contains("Application.OpenURL: https://www.facebook.com/samplestudio", Output);
    }
}
