/*
 * Builds each scene of the build list in code. BuildList returns one action per scene: the menu at
 * index 0, then one level per level key except the last, so 15 keys give 14 levels at indices 1 to
 * 14. The menu creates the Canvas with its manager scripts and wires every button to their
 * methods; LevelSelect and Upgrades fill the level-select and upgrade panels, with Item holding
 * what the upgrade panels share and Set assigning fields by name. Each level builds its player,
 * platform, power-up and an exit door given the next key and the menu as its destination.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandardAssets._2D;

/// <summary>
/// The scenes of the build list, built in code with the objects a scene file would hold, the
/// scripts' fields set and the buttons wired as the scene sets them. Index 0 is the main menu;
/// each level follows, in the order of the level keys.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// The key that unlocks each level; the last one is set by the last level's door.
    /// </summary>
    public static readonly string[] levelKeys =
    {
        "Level0Complete", "Level1Complete", "Level1-1Complete", "Level1-2Complete", "Level2Complete",
        "Level2-1Complete", "Level3Complete", "Level4Complete", "Level5Complete", "Level6Complete",
        "Level6-1Complete", "Level7Complete", "Level8Complete", "Level9Complete", "Level10Complete"
    };

    public static List<Action> BuildList()
    {
        List<Action> scenes = new List<Action> { Menu };
        for (int i = 0; i < levelKeys.Length - 1; i++)
        {
            // A copy per iteration: a lambda capturing i would read the loop's single variable,
            // with the value it has after the loop, so every level would build with that one
            // index.
            int level = i;
            scenes.Add(() => Level(level));
        }
        return scenes;
    }

    /// <summary>
    /// With no parent the object is left without one, at the top of the scene; active false makes
    /// it and its subtree inactive in the hierarchy.
    /// </summary>
    private static GameObject Make(string name, GameObject parent, bool active = true)
    {
        GameObject gameObject = new GameObject(name);
        if (parent != null)
        {
            gameObject.transform.parent = parent.transform;
        }
        gameObject.SetActive(active);
        return gameObject;
    }

    private static GameObject Panel(string name, GameObject parent)
    {
        // Panels start inactive, each with an Animator of its own.
        GameObject panel = Make(name, parent, false);
        panel.AddComponent<Animator>();
        return panel;
    }

    private static Button MakeButton(string name, GameObject parent, UnityAction onClick)
    {
        Button button = Make(name, parent).AddComponent<Button>();
        // A null action leaves the button with no listener, as BuyLevelButton is built.
        if (onClick != null)
        {
            button.onClick.AddListener(onClick);
        }
        return button;
    }

    private static Text MakeText(string name, GameObject parent)
    {
        return Make(name, parent).AddComponent<Text>();
    }

    /// <summary>
    /// Sets a script's field by its name, as Unity sets the values a scene file holds.
    /// </summary>
    private static void Set(object script, string field, object value)
    {
        // Only public instance fields are found; a misspelled name makes GetField return null and
        // the call throw NullReferenceException, and a value of the wrong type throws
        // ArgumentException.
        script.GetType().GetField(field).SetValue(script, value);
    }

    private static void Menu()
    {
        GameObject canvas = Make("Canvas", null);
        UIManagerScript ui = canvas.AddComponent<UIManagerScript>();
        ShopManagerScript shop = canvas.AddComponent<ShopManagerScript>();
        CoinManagerScript coins = canvas.AddComponent<CoinManagerScript>();

        GameObject upperButtons = Make("UpperButtons", canvas);
        ui.upperButtonsAnim = upperButtons.AddComponent<Animator>();
        MakeButton("UpgradesButton", upperButtons, ui.Upgrade);
        MakeButton("HowToPlayButton", upperButtons, ui.HowToPlay);
        MakeButton("LinksButton", upperButtons, ui.Links);
        GameObject lowerButtons = Make("LowerButtons", canvas);
        ui.lowerButtonsAnim = lowerButtons.AddComponent<Animator>();
        MakeButton("QuitButton", lowerButtons, ui.QuitGame);
        // Kept so UpgradeBringToFront can be given it as enterShopButton below.
        Button shopButton = MakeButton("ShopButton", canvas, shop.OpenShop);

        ui.infoPanelBB = Panel("InfoPanelBB", canvas);
        ui.infoPanel = Panel("InfoPanel", canvas);
        MakeButton("InfoBackButton", ui.infoPanel, ui.HowToPlayBack);

        ui.linkPanelBB = Panel("LinkPanelBB", canvas);
        ui.linkPanel = Panel("LinkPanel", canvas);
        LinksScript links = ui.linkPanel.AddComponent<LinksScript>();
        MakeButton("WebsiteButton", ui.linkPanel, links.WebsiteUrl);
        MakeButton("FacebookButton", ui.linkPanel, links.FacebookUrl);
        MakeButton("LinksBackButton", ui.linkPanel, ui.LinksBack);

        ui.levelPanelBB = Panel("LevelPanelBB", canvas);
        ui.levelPanel = Panel("LevelPanel", canvas);
        // Built before the shop, so the returned script is handed the shop panels once they exist.
        LevelLockControlScript levelLock = LevelSelect(ui, coins);

        ui.upgradePanelBB = Panel("UpgradePanelBB", canvas);
        ui.upgradePanel = Panel("UpgradePanel", canvas);
        ui.upgradePanelFB = Panel("UpgradePanelFB", canvas);
        MakeButton("UpgradeBackButton", ui.upgradePanel, ui.UpgradeBack);
        MakeButton("NewGameButton", ui.upgradePanel, ui.NewGame);
        UpgradeBringToFront front = ui.upgradePanel.AddComponent<UpgradeBringToFront>();
        front.upgradePanelToBringFront = ui.upgradePanel;
        front.upgradePanelBB = ui.upgradePanelBB;
        front.upgradePanelFB = ui.upgradePanelFB;
        front.enterShopButton = shopButton;
        Upgrades(ui.upgradePanel);

        ui.quitPanel = Panel("QuitPanel", canvas);
        MakeButton("YesButton", ui.quitPanel, ui.YesButtonModalWindow);
        MakeButton("NoButton", ui.quitPanel, ui.NoButtonModalWindow);

        // One object serves as both the UI script's shop panel and the shop's holder; it starts
        // inactive, with the main shop and question panels inside, also inactive.
        ui.shopPanel = shop.shopPanelHolder = Make("ShopPanelHolder", canvas, false);
        shop.shopPanelHolder.AddComponent<BringToFront>();
        shop.mainShopPanel = Make("MainShopPanel", shop.shopPanelHolder, false);
        PurchasingCoins purchasing = shop.mainShopPanel.AddComponent<PurchasingCoins>();
        purchasing.coinManagerScript = coins;
        // One coin amount per pack, in the order of the buttons and price texts.
        purchasing.amount = new[] { 100, 500, 1000 };
        purchasing.buttons = new GameObject[3];
        purchasing.btnPriceTexts = new Text[3];
        for (int i = 0; i < 3; i++)
        {
            // Declared inside the loop, so each listener keeps its own pack name; CoinPack1 to
            // CoinPack3 are also the keys of Store.prices, which SetPrices receives below.
            string pack = "CoinPack" + (i + 1);
            purchasing.buttons[i] = MakeButton(pack, shop.mainShopPanel, () => Store.Purchase(pack)).gameObject;
            purchasing.btnPriceTexts[i] = MakeText(pack + "Price", purchasing.buttons[i]);
        }
        MakeButton("CloseShopButton", shop.mainShopPanel, shop.CloseShop);
        shop.questionPanel = Make("QuestionPanel", shop.shopPanelHolder, false);
        MakeButton("GoToShopButton", shop.questionPanel, shop.OpenShop);
        MakeButton("NotNowButton", shop.questionPanel, shop.CloseShop);
        // The level-select script gets the same holder and question panel the shop uses.
        levelLock.shopPanelHolder = shop.shopPanelHolder;
        levelLock.questionPanel = shop.questionPanel;
        // The store reports its prices once the menu starts.
        purchasing.SetPrices(Store.prices);
    }

    private static LevelLockControlScript LevelSelect(UIManagerScript ui, CoinManagerScript coins)
    {
        LevelLockControlScript levelLock = ui.levelPanel.AddComponent<LevelLockControlScript>();
        levelLock.buySound = ui.levelPanel.AddComponent<AudioSource>();
        levelLock.coinManagerScript = coins;
        levelLock.levelLockImg = new Sprite { name = "LevelLocked" };
        levelLock.levelUnlockImg = new Sprite { name = "LevelUnlocked" };
        levelLock.levelPanelBackButton = MakeButton("LevelBackButton", ui.levelPanel, ui.NewGameBack).gameObject;
        // One per scene after the menu: 14 with 15 keys.
        int count = levelKeys.Length - 1;
        levelLock.levelButtons = new Button[count];
        levelLock.levelImages = new Image[count];
        levelLock.buyLvlButtons = new GameObject[count];
        levelLock.buyLevelPrice = new int[count];
        for (int i = 0; i < count; i++)
        {
            // Drops the suffix for object names: "Level1-1Complete" gives Level1-1Button and
            // BuyLevel1-1Button.
            string level = levelKeys[i].Replace("Complete", "");
            // Scene 0 is the menu, so the level at array position i is scene i + 1.
            int scene = i + 1;
            levelLock.levelButtons[i] = MakeButton(level + "Button", ui.levelPanel, () => SceneManager.LoadScene(scene));
            levelLock.levelImages[i] = levelLock.levelButtons[i].gameObject.AddComponent<Image>();
            levelLock.buyLvlButtons[i] = MakeButton("Buy" + level + "Button", ui.levelPanel, levelLock.ShowBuyLvlPanel).gameObject;
            // The price grows by 50 a level: 50 for the first, 700 for the fourteenth.
            levelLock.buyLevelPrice[i] = 50 * (i + 1);
        }
        levelLock.buyLvlPanel = Make("BuyLevelPanel", ui.levelPanel, false);
        levelLock.buyLvlPrice = MakeText("BuyLevelPrice", levelLock.buyLvlPanel);
        levelLock.buyLvlBtn = MakeButton("BuyLevelButton", levelLock.buyLvlPanel, null);
        MakeButton("CloseBuyLevelButton", levelLock.buyLvlPanel, levelLock.HideAndResetBuyLvlPanel);
        return levelLock;
    }

    /// <summary>
    /// The checkpoint upgrade, and the item switcher with the rabbit, heart, car and plane
    /// upgrades, the rabbit's shown first.
    /// </summary>
    private static void Upgrades(GameObject upgradePanel)
    {
        // Three checkpoint levels cost 0, 150 and 300, set as checkPointLevel1Cost to
        // checkPointLevel3Cost.
        CheckPointsUpgradeScript checkPoint = Make("CheckPointPanel", upgradePanel).AddComponent<CheckPointsUpgradeScript>();
        Item(checkPoint, "CheckPoint", checkPoint.IncrementCheckPointUpgrade, checkPoint.DecrementCheckPointUpgrade,
            checkPoint.BuyLevel, "checkPointLevel", 0, 150, 300);

        SwitchItemManager switcher = upgradePanel.AddComponent<SwitchItemManager>();
        upgradePanel.AddComponent<AudioSource>();
        // Base price for the five-level items; it doubles after Rabbit and after Car but not after
        // Heart, which continues before the doubling, so Rabbit costs 50 to 250, Car 100 to 500
        // and Plane 200 to 1000.
        int price = 50;
        foreach (string item in new[] { "Rabbit", "Heart", "Car", "Plane" })
        {
            // Lower-case prefix for the switcher's fields, such as rabbitObject and
            // rabbitUpgradePanel.
            string field = item.ToLower();
            GameObject icon = Make(item + "Icon", upgradePanel);
            icon.AddComponent<Image>();
            // Binds the switcher's instance method named exactly as the item, such as Rabbit;
            // CreateDelegate throws ArgumentException if there is none.
            icon.AddComponent<Button>().onClick.AddListener((UnityAction)Delegate.CreateDelegate(typeof(UnityAction), switcher, item));
            Set(switcher, field + "Object", icon);
            Set(switcher, field + "Selected", new Sprite { name = item + "Selected" });
            Set(switcher, field + "NotSelected", new Sprite { name = item + "NotSelected" });
            // Only the Rabbit panel starts active, so it is shown first.
            GameObject panel = Make(item + "Panel", upgradePanel, item == "Rabbit");
            Set(switcher, field + "UpgradePanel", panel);
            if (item == "Heart")
            {
                HeartUpgradeScript heart = panel.AddComponent<HeartUpgradeScript>();
                Item(heart, item, heart.IncrementHeartUpgrade, heart.DecrementHeartUpgrade, heart.BuyLevel, "heartLevel", 50, 100, 200);
                // Skips the five-level setup and the price doubling below.
                continue;
            }
            UpgradeScript5Lvls upgrade = panel.AddComponent<UpgradeScript5Lvls>();
            // Costs 1 to 5 times the base price, in fields level1Cost to level5Cost.
            Item(upgrade, item, upgrade.IncrementUpgrade, upgrade.DecrementUpgrade, upgrade.BuyLevel, "level",
                price, 2 * price, 3 * price, 4 * price, 5 * price);
            upgrade.mainStringPP = item + "Level";
            upgrade.stringToOutsidePP = item + "LevelSelected";
            for (int level = 1; level <= 5; level++)
            {
                // Sets internalString1PP to internalString5PP, such as RabbitLevel3State for level
                // 3.
                Set(upgrade, "internalString" + level + "PP", item + "Level" + level + "State");
            }
            price *= 2;
        }
    }

    /// <summary>
    /// What the three upgrade scripts share: click and buy sounds, level text, previous and next
    /// buttons, the cost panel with the cost and buy button, the tick, and each level's cost.
    /// </summary>
    private static void Item(MonoBehaviour script, string prefix, UnityAction next, UnityAction previous,
        UnityAction buy, string costField, params int[] costs)
    {
        // Every part goes under the script's own object.
        GameObject panel = script.gameObject;
        panel.AddComponent<AudioSource>();
        panel.AddComponent<AudioSource>();
        Set(script, "displayCurrentLevel", MakeText(prefix + "Level", panel));
        Set(script, "decrementLevelButton", MakeButton(prefix + "Previous", panel, previous));
        Set(script, "incrementLevelButton", MakeButton(prefix + "Next", panel, next));
        GameObject costPanel = Make(prefix + "CostPanel", panel);
        Set(script, "costPanel", costPanel);
        Set(script, "levelCost", MakeText(prefix + "Cost", costPanel));
        MakeButton(prefix + "Buy", costPanel, buy);
        Image tick = Make(prefix + "Tick", panel).AddComponent<Image>();
        tick.sprite = new Sprite { name = "Tick" };
        Set(script, "okImage", tick);
        // The number of costs sets how many cost fields are filled: with costField "heartLevel"
        // and three costs, heartLevel1Cost to heartLevel3Cost.
        for (int level = 1; level <= costs.Length; level++)
        {
            Set(script, costField + level + "Cost", costs[level - 1]);
        }
    }

    /// <summary>
    /// A level: its Canvas with the game manager, coins and panels; the player on the ground, a
    /// moving platform and a power-up; the final player and the exit door to the next level.
    /// </summary>
    private static void Level(int index)
    {
        // A fresh Canvas per level: its GMScript and coin manager start anew, the coins reading
        // the saved total in Start.
        GameObject canvas = Make("Canvas", null);
        GMScript gm = canvas.AddComponent<GMScript>();
        CoinManagerScript coins = canvas.AddComponent<CoinManagerScript>();
        // These three panels are built here to be handed to the exit door below.
        GameObject healthBar = Make("HealthBar", canvas);
        GameObject coinsPanel = Make("CoinsPanel", canvas);
        GameObject livesPanel = Make("LivesPanel", canvas);
        AudioSource music = Make("MainCamera", null).AddComponent<AudioSource>();
        // Playing during the build prints its start at once; the door gets this source as
        // bcgMusic.
        music.Play();

        // Tagged Ground so touching it sets the player's grounded flag.
        Make("Ground", null).tag = "Ground";
        GameObject player = Make("Player", null);
        player.tag = "Player";
        player.transform.position = new Vector3(1, 0, 0);
        player.AddComponent<Rigidbody2D>();
        player.AddComponent<Collider2D>();
        player.AddComponent<PlatformerCharacter2D>();
        // The flag is static and outlives scenes, so each level resets it: the player starts on
        // the ground.
        PlatformerCharacter2D.m_Grounded = true;

        GameObject platform = Make("MovingPlatform", null);
        // Also tagged Ground, so touching the moving platform sets the player's grounded flag as
        // well.
        platform.tag = "Ground";
        platform.transform.position = new Vector3(4, 2, 0);
        ParentPlayer rider = platform.AddComponent<ParentPlayer>();
        rider.platform = platform;
        rider.player = player;

        GameObject powerUp = Make("PowerUp", null);
        powerUp.transform.position = new Vector3(2, 1, 0);
        powerUp.AddComponent<Animator>();
        powerUp.AddComponent<PowerUpScript>();

        // Built inactive; the exit door is handed it as finalPlayer.
        GameObject finalPlayer = Make("FinalPlayer", null, false);
        finalPlayer.transform.position = new Vector3(7, 0, 0);
        GameObject door = Make("ExitDoor", null);
        door.transform.position = new Vector3(10, 0, 0);
        door.AddComponent<SpriteRenderer>().sprite = new Sprite { name = "DoorOpen" };
        NextLevelScript exit = door.AddComponent<NextLevelScript>();
        exit.winSound = door.AddComponent<AudioSource>();
        // Scene 0, the menu, is where the door leads.
        exit.loadLevel = 0;
        // The key after the level's own: level 0 gets Level1Complete, and the last level, index
        // 13, gets Level10Complete.
        exit.playerPrefsName = levelKeys[index + 1];
        exit.mainPlayer = player;
        exit.finalPlayer = finalPlayer;
        exit.doorCloseImg = new Sprite { name = "DoorClosed" };
        exit.healthBar = healthBar;
        exit.coinsPanel = coinsPanel;
        exit.livesPanel = livesPanel;
        exit.gmScript = gm;
        exit.coinManager = coins;
        exit.bcgMusic = music;
    }
}
