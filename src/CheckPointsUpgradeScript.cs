/*
 * Runs one shop row for an upgrade with three labelled levels: two buttons step through the
 * levels, each level shows its own label and coin cost, and each level can be bought once. The
 * shown level and each level's bought flag are kept in PlayerPrefs, so every change is written
 * back at once and read again in Start. Start, the step buttons and BuyLevel all refresh in the
 * same order: labels or flags first, then ShowManager sets the buttons, cost panel and tick image
 * and records the selected level.
 */
using UnityEngine;
using UnityEngine.UI;

public class CheckPointsUpgradeScript : MonoBehaviour
{
    public Text displayCurrentLevel;
    public Text levelCost;
    public Button incrementLevelButton;
    public Button decrementLevelButton;
    public GameObject costPanel;
    public Image okImage;
    public int checkPointLevel1Cost;
    public int checkPointLevel2Cost;
    public int checkPointLevel3Cost;
    /// <summary>
    /// Level the row currently shows, counted from 1; restored from the CheckPointLevel key in
    /// Start, with 1 used when no key exists.
    /// </summary>
    private int checkPointLevel;
    private CoinManagerScript coinManagerScript;
    private ShopManagerScript shopManagerScript;
    /// <summary>
    /// Level 1 starts unlocked here, so on a fresh save the first level shows as owned without a
    /// purchase; levels 2 and 3 stay locked until their saved state reads 1.
    /// </summary>
    private bool level1Unlocked = true;
    private bool level2Unlocked;
    private bool level3Unlocked;
    private AudioSource clickSound;
    private AudioSource buySound;

    // Start is called before the first frame update
    void Start()
    {
        // Needs at least two AudioSource components on this GameObject, in order: index 0 is the
        // click and index 1 the purchase sound. With fewer, the indexing throws.
        AudioSource[] audioSources = GetComponents<AudioSource>();
        clickSound = audioSources[0];
        buySound = audioSources[1];
        // A GameObject named Canvas must exist with both managers somewhere beneath it, or these
        // lookups end in a null reference.
        coinManagerScript = GameObject.Find("Canvas").GetComponentInChildren<CoinManagerScript>();
        shopManagerScript = GameObject.Find("Canvas").GetComponentInChildren<ShopManagerScript>();
        checkPointLevel = PlayerPrefs.GetInt("CheckPointLevel", 1);
        // Flags load before ShowManager runs because ShowManager picks its branch from them.
        CheckLevelState();
        ChangeSettings();
        ShowManager();
    }

    /// <summary>
    /// Sets the controls for the shown level. The up button is enabled only when the shown level is
    /// owned and is below 3, and the down button only above level 1. For example, at level 2 not
    /// yet bought, up is off, down is on, the cost panel shows and the tick hides.
    /// CheckPointLevelSelected is written only from the owned branches, so this code stores a level
    /// there only after it is bought.
    /// </summary>
    void ShowManager()
    {
        //Level1
        if (checkPointLevel == 1 && !level1Unlocked) //Level1 & NotUnlocked
        {
            incrementLevelButton.interactable = false;
            decrementLevelButton.interactable = false;
            costPanel.SetActive(true);
            okImage.gameObject.SetActive(false);
        }
        else if (checkPointLevel == 1 && level1Unlocked) //Level1 & Unlocked
        {
            incrementLevelButton.interactable = true;
            decrementLevelButton.interactable = false;
            costPanel.SetActive(false);
            okImage.gameObject.SetActive(true);
            PlayerPrefs.SetInt("CheckPointLevelSelected", 1);
        }

        //Level2
        if (checkPointLevel == 2 && !level2Unlocked) //Level2 & NotUnlocked
        {
            incrementLevelButton.interactable = false;
            decrementLevelButton.interactable = true;
            costPanel.SetActive(true);
            okImage.gameObject.SetActive(false);
        }
        else if (checkPointLevel == 2 && level2Unlocked) //Level2 & Unlocked
        {
            incrementLevelButton.interactable = true;
            decrementLevelButton.interactable = true;
            costPanel.SetActive(false);
            okImage.gameObject.SetActive(true);
            PlayerPrefs.SetInt("CheckPointLevelSelected", 2);
        }

        //Level3
        if (checkPointLevel == 3 && !level3Unlocked) //Level3 & NotUnlocked
        {
            incrementLevelButton.interactable = false;
            decrementLevelButton.interactable = true;
            costPanel.SetActive(true);
            okImage.gameObject.SetActive(false);
        }
        else if (checkPointLevel == 3 && level3Unlocked) //Level3 & Unlocked
        {
            incrementLevelButton.interactable = false;
            decrementLevelButton.interactable = true;
            costPanel.SetActive(false);
            okImage.gameObject.SetActive(true);
            PlayerPrefs.SetInt("CheckPointLevelSelected", 3);
        }
    }

    /// <summary>
    /// Reads each level's saved state, and a stored 1 sets that level's flag. Flags are only set
    /// true here, never cleared, so a purchase stays owned for the life of this object.
    /// </summary>
    void CheckLevelState()
    {
        int resultLevel1State = PlayerPrefs.GetInt("CheckPointLevel1State", 0);
        int resultLevel2State = PlayerPrefs.GetInt("CheckPointLevel2State", 0);
        int resultLevel3State = PlayerPrefs.GetInt("CheckPointLevel3State", 0);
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
    }

    public void IncrementCheckPointUpgrade()
    {
        if (checkPointLevel < 5) //Max level is 5
        {
            clickSound.Play();
            // The new level is saved before the labels and controls refresh, so the stored value
            // and the shown row agree.
            checkPointLevel++;
            SaveCheckPointLevel();
            ChangeSettings();
            ShowManager();
        }
    }

    public void DecrementCheckPointUpgrade()
    {
        // Level 1 is the floor; a click there does nothing, not even the sound.
        if (checkPointLevel > 1)
        {
            clickSound.Play();
            checkPointLevel--;
            SaveCheckPointLevel();
            ChangeSettings();
            ShowManager();
        }
    }

    /// <summary>
    /// Tries to buy the shown level. The three checks are separate ifs, but the shown level matches
    /// at most one of them, so at most one purchase runs per call. Worked case: with 150 coins and
    /// a cost of 100, the cost is deducted, the level's state key becomes 1, the flags reload and
    /// the row redraws as owned. With 80 coins nothing is deducted and the shop question panel
    /// opens instead. An owned level does nothing.
    /// </summary>
    public void BuyLevel()
    {
        if (checkPointLevel == 1 && !level1Unlocked)
        {
            if (coinManagerScript.coinScore >= checkPointLevel1Cost)
            {
                buySound.Play();
                coinManagerScript.DecreaseScore(checkPointLevel1Cost, true);
                PlayerPrefs.SetInt("CheckPointLevel1State", 1);
                // Re-reading PlayerPrefs is what marks the level owned in memory; without it
                // ShowManager would still show the cost panel.
                CheckLevelState();
                ShowManager();
            }
            else
            {
                shopManagerScript.OpenShopQuestionPanel();
            }
        }

        if (checkPointLevel == 2 && !level2Unlocked)
        {
            if (coinManagerScript.coinScore >= checkPointLevel2Cost)
            {
                buySound.Play();
                coinManagerScript.DecreaseScore(checkPointLevel2Cost, true);
                PlayerPrefs.SetInt("CheckPointLevel2State", 1);
                CheckLevelState();
                ShowManager();
            }
            else
            {
                shopManagerScript.OpenShopQuestionPanel();
            }
        }

        if (checkPointLevel == 3 && !level3Unlocked)
        {
            if (coinManagerScript.coinScore >= checkPointLevel3Cost)
            {
                buySound.Play();
                coinManagerScript.DecreaseScore(checkPointLevel3Cost, true);
                PlayerPrefs.SetInt("CheckPointLevel3State", 1);
                CheckLevelState();
                ShowManager();
            }
            else
            {
                shopManagerScript.OpenShopQuestionPanel();
            }
        }
    }

    void SaveCheckPointLevel()
    {
        PlayerPrefs.SetInt("CheckPointLevel", checkPointLevel);
    }

    /// <summary>
    /// Writes the fixed label and the cost for the shown level; a level outside 1 to 3 leaves both
    /// texts as they were.
    /// </summary>
    void ChangeSettings()
    {
        if (checkPointLevel == 1)
        {
            displayCurrentLevel.text = "0/2";
            levelCost.text = checkPointLevel1Cost.ToString();
        }

        if (checkPointLevel == 2)
        {
            displayCurrentLevel.text = "1/2";
            levelCost.text = checkPointLevel2Cost.ToString();
        }

        if (checkPointLevel == 3)
        {
            displayCurrentLevel.text = "2/2";
            levelCost.text = checkPointLevel3Cost.ToString();
        }
    }
}
