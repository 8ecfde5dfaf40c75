/*
 * Runs a five-level upgrade row whose PlayerPrefs keys are set per instance, so one script can
 * serve several upgrades. One key holds the shown level and one receives the level whenever an
 * owned level is shown. Five more keys each mark one level as bought. Start reads them all, and
 * the step buttons and BuyLevel write them back and redraw through ChangeSettings and ShowManager.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpgradeScript5Lvls : MonoBehaviour
{
    public Text displayCurrentLevel;
    public Text levelCost;
    public Button incrementLevelButton;
    public Button decrementLevelButton;
    public GameObject costPanel;
    public Image okImage;
    public int level1Cost;
    public int level2Cost;
    public int level3Cost;
    public int level4Cost;
    public int level5Cost;
    /// <summary>
    /// Key for the shown level: read in Start with 1 as the default and rewritten on every step.
    /// </summary>
    public string mainStringPP;
    /// <summary>
    /// Key that receives the shown level's number, but only when that level is owned; ShowManager
    /// is its only writer here.
    /// </summary>
    public string stringToOutsidePP;
    /// <summary>
    /// Per-level purchase keys for levels 1 to 5, where a stored 1 means bought. They must differ
    /// from each other, or buying one level would mark another as owned too.
    /// </summary>
    public string internalString1PP;
    public string internalString2PP;
    public string internalString3PP;
    public string internalString4PP;
    public string internalString5PP;
    /// <summary>
    /// Shown level, kept between 1 and 5 by the step methods.
    /// </summary>
    private int level;
    private CoinManagerScript coinManagerScript;
    private ShopManagerScript shopManagerScript;
    /// <summary>
    /// All five flags start false, so level 1 also needs a purchase.
    /// </summary>
    private bool level1Unlocked;
    private bool level2Unlocked;
    private bool level3Unlocked;
    private bool level4Unlocked;
    private bool level5Unlocked;
    private AudioSource clickSound;
    private AudioSource buySound;

    // Start is called before the first frame update
    void Start()
    {
        // Index 0 must be the click sound and index 1 the purchase sound; a GameObject with fewer
        // than two AudioSources makes this throw.
        AudioSource[] audioSources = GetComponents<AudioSource>();
        clickSound = audioSources[0];
        buySound = audioSources[1];
        // Both managers must sit under a GameObject named Canvas, or later calls on them fail.
        coinManagerScript = GameObject.Find("Canvas").GetComponentInChildren<CoinManagerScript>();
        shopManagerScript = GameObject.Find("Canvas").GetComponentInChildren<ShopManagerScript>();
        // The level is read first because CheckLevelState, ChangeSettings and ShowManager all work
        // from it.
        level = PlayerPrefs.GetInt(mainStringPP, 1);
        CheckLevelState();
        ChangeSettings();
        ShowManager();
    }

    /// <summary>
    /// Picks the control state for the shown level. A locked level turns up off and shows the cost
    /// panel. An owned level hides the cost panel, shows the tick and writes its number to the
    /// outside key. Down is off only at level 1. Example: level 4 owned gives up on, down on, and 4
    /// stored; level 4 locked gives up off, so the player cannot step to 5 before buying 4.
    /// </summary>
    void ShowManager()
    {
        //Level1
        if (level == 1 && !level1Unlocked) //Level1 & NotUnlocked
        {
            incrementLevelButton.interactable = false;
            decrementLevelButton.interactable = false;
            costPanel.SetActive(true);
            okImage.gameObject.SetActive(false);
        }
        else if (level == 1 && level1Unlocked) //Level1 & Unlocked
        {
            incrementLevelButton.interactable = true;
            decrementLevelButton.interactable = false;
            costPanel.SetActive(false);
            okImage.gameObject.SetActive(true);
            PlayerPrefs.SetInt(stringToOutsidePP, 1);
        }

        //Level2
        if (level == 2 && !level2Unlocked) //Level2 & NotUnlocked
        {
            incrementLevelButton.interactable = false;
            decrementLevelButton.interactable = true;
            costPanel.SetActive(true);
            okImage.gameObject.SetActive(false);
        }
        else if (level == 2 && level2Unlocked) //Level2 & Unlocked
        {
            incrementLevelButton.interactable = true;
            decrementLevelButton.interactable = true;
            costPanel.SetActive(false);
            okImage.gameObject.SetActive(true);
            PlayerPrefs.SetInt(stringToOutsidePP, 2);
        }

        //Level3
        if (level == 3 && !level3Unlocked) //Level3 & NotUnlocked
        {
            incrementLevelButton.interactable = false;
            decrementLevelButton.interactable = true;
            costPanel.SetActive(true);
            okImage.gameObject.SetActive(false);
        }
        else if (level == 3 && level3Unlocked) //Level3 & Unlocked
        {
            incrementLevelButton.interactable = true;
            decrementLevelButton.interactable = true;
            costPanel.SetActive(false);
            okImage.gameObject.SetActive(true);
            PlayerPrefs.SetInt(stringToOutsidePP, 3);
        }

        //Level4
        if (level == 4 && !level4Unlocked) //Level4 & NotUnlocked
        {
            incrementLevelButton.interactable = false;
            decrementLevelButton.interactable = true;
            costPanel.SetActive(true);
            okImage.gameObject.SetActive(false);
        }
        else if (level == 4 && level4Unlocked) //Level4 & Unlocked
        {
            incrementLevelButton.interactable = true;
            decrementLevelButton.interactable = true;
            costPanel.SetActive(false);
            okImage.gameObject.SetActive(true);
            PlayerPrefs.SetInt(stringToOutsidePP, 4);
        }

        //Level5
        if (level == 5 && !level5Unlocked) //Level5 & NotUnlocked
        {
            incrementLevelButton.interactable = false;
            decrementLevelButton.interactable = true;
            costPanel.SetActive(true);
            okImage.gameObject.SetActive(false);
        }
        else if (level == 5 && level5Unlocked) //Level5 & Unlocked
        {
            // At level 5 the up button stays off even when owned, matching the cap in
            // IncrementUpgrade.
            incrementLevelButton.interactable = false;
            decrementLevelButton.interactable = true;
            costPanel.SetActive(false);
            okImage.gameObject.SetActive(true);
            PlayerPrefs.SetInt(stringToOutsidePP, 5);
        }
    }

    /// <summary>
    /// Turns each stored 1 into a true flag. Flags are never reset here, so calling it again only
    /// adds newly bought levels.
    /// </summary>
    void CheckLevelState()
    {
        int resultLevel1State = PlayerPrefs.GetInt(internalString1PP, 0);
        int resultLevel2State = PlayerPrefs.GetInt(internalString2PP, 0);
        int resultLevel3State = PlayerPrefs.GetInt(internalString3PP, 0);
        int resultLevel4State = PlayerPrefs.GetInt(internalString4PP, 0);
        int resultLevel5State = PlayerPrefs.GetInt(internalString5PP, 0);
        if (resultLevel1State == 1)
        {
            level1Unlocked = true;
        }
        if (resultLevel2State == 1)
        {
            level2Unlocked = true;
        }
        if (resultLevel3State == 1)
        {
            level3Unlocked = true;
        }
        if (resultLevel4State == 1)
        {
            level4Unlocked = true;
        }
        if (resultLevel5State == 1)
        {
            level5Unlocked = true;
        }
    }

    /// <summary>
    /// Example: from level 3, a click plays the sound and saves 4 under mainStringPP. The label
    /// becomes 4/5 with level4Cost. ShowManager then disables up until level 4 is owned.
    /// </summary>
    public void IncrementUpgrade()
    {
        if (level < 5) //Max level is 5
        {
            clickSound.Play();
            level++;
            SaveLevel();
            ChangeSettings();
            ShowManager();
        }
    }

    public void DecrementUpgrade()
    {
        // Level 1 is the floor; a click there does nothing, not even the sound.
        if (level > 1)
        {
            clickSound.Play();
            level--;
            SaveLevel();
            ChangeSettings();
            ShowManager();
        }
    }

    /// <summary>
    /// Buys the shown level if it is locked. The five checks are separate ifs, but only the one
    /// matching the level can pass. With enough coins, for example 300 against a cost of 250, 250
    /// is deducted, that level's key is set to 1, the flags reload and the row redraws as owned.
    /// Short of coins, the shop question panel opens and nothing changes. An already owned level
    /// does nothing.
    /// </summary>
    public void BuyLevel()
    {
        if (level == 1 && !level1Unlocked)
        {
            if (coinManagerScript.coinScore >= level1Cost)
            {
                buySound.Play();
                coinManagerScript.DecreaseScore(level1Cost, true);
                PlayerPrefs.SetInt(internalString1PP, 1);
                // Re-reading the keys is what sets the in-memory flag that ShowManager checks.
                CheckLevelState();
                ShowManager();
            }
            else
            {
                shopManagerScript.OpenShopQuestionPanel();
            }
        }

        if (level == 2 && !level2Unlocked)
        {
            if (coinManagerScript.coinScore >= level2Cost)
            {
                buySound.Play();
                coinManagerScript.DecreaseScore(level2Cost, true);
                PlayerPrefs.SetInt(internalString2PP, 1);
                CheckLevelState();
                ShowManager();
            }
            else
            {
                shopManagerScript.OpenShopQuestionPanel();
            }
        }

        if (level == 3 && !level3Unlocked)
        {
            if (coinManagerScript.coinScore >= level3Cost)
            {
                buySound.Play();
                coinManagerScript.DecreaseScore(level3Cost, true);
                PlayerPrefs.SetInt(internalString3PP, 1);
                CheckLevelState();
                ShowManager();
            }
            else
            {
                shopManagerScript.OpenShopQuestionPanel();
            }
        }

        if (level == 4 && !level4Unlocked)
        {
            if (coinManagerScript.coinScore >= level4Cost)
            {
                buySound.Play();
                coinManagerScript.DecreaseScore(level4Cost, true);
                PlayerPrefs.SetInt(internalString4PP, 1);
                CheckLevelState();
                ShowManager();
            }
            else
            {
                shopManagerScript.OpenShopQuestionPanel();
            }
        }
        // Level 5 is handled the same way; the cap in IncrementUpgrade keeps the level from going
        // past this last branch.
        if (level == 5 && !level5Unlocked)
        {
            if (coinManagerScript.coinScore >= level5Cost)
            {
                buySound.Play();
                coinManagerScript.DecreaseScore(level5Cost, true);
                PlayerPrefs.SetInt(internalString5PP, 1);
                CheckLevelState();
                ShowManager();
            }
            else
            {
                shopManagerScript.OpenShopQuestionPanel();
            }
        }
    }

    void SaveLevel()
    {
        PlayerPrefs.SetInt(mainStringPP, level);
    }

    /// <summary>
    /// Writes an N/5 label and that level's cost; a level outside 1 to 5 leaves both texts
    /// unchanged.
    /// </summary>
    void ChangeSettings()
    {
        if (level == 1)
        {
            displayCurrentLevel.text = "1/5";
            levelCost.text = level1Cost.ToString();
        }

        if (level == 2)
        {
            displayCurrentLevel.text = "2/5";
            levelCost.text = level2Cost.ToString();
        }

        if (level == 3)
        {
            displayCurrentLevel.text = "3/5";
            levelCost.text = level3Cost.ToString();
        }

        if (level == 4)
        {
            displayCurrentLevel.text = "4/5";
            levelCost.text = level4Cost.ToString();
        }

        if (level == 5)
        {
            displayCurrentLevel.text = "5/5";
            levelCost.text = level5Cost.ToString();
        }
    }
}
