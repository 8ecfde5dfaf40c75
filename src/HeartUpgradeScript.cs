/*
 * Runs one shop row for an upgrade with three labelled levels. The row keeps its shown level under
 * HeartLevel and each level's bought state under its own key, all in PlayerPrefs. Stepping or
 * buying updates the stored values and then redraws through ChangeSettings and ShowManager.
 * ShowManager also records an owned level under HeartLevelSelected.
 */
using UnityEngine;
using UnityEngine.UI;

public class HeartUpgradeScript : MonoBehaviour
{
    public Text displayCurrentLevel;
    public Text levelCost;
    public Button incrementLevelButton;
    public Button decrementLevelButton;
    public GameObject costPanel;
    public Image okImage;
    public int heartLevel1Cost;
    public int heartLevel2Cost;
    public int heartLevel3Cost;
    /// <summary>
    /// Shown level, starting at 1; restored from the HeartLevel key in Start and saved on every
    /// step.
    /// </summary>
    private int heartLevel;
    private CoinManagerScript coinManagerScript;
    private ShopManagerScript shopManagerScript;
    /// <summary>
    /// All three flags start false, so here even level 1 has to be bought before the up button
    /// enables.
    /// </summary>
    private bool level1Unlocked;
    private bool level2Unlocked;
    private bool level3Unlocked;
    private AudioSource clickSound;
    private AudioSource buySound;

    // Start is called before the first frame update
    void Start()
    {
        // Two AudioSource components are required in order: click first, purchase second. A
        // GameObject with only one makes this index throw.
        AudioSource[] audioSources = GetComponents<AudioSource>();
        clickSound = audioSources[0];
        buySound = audioSources[1];
        // Both managers are looked up under the object named Canvas; if it is missing, these calls
        // fail with a null reference.
        coinManagerScript = GameObject.Find("Canvas").GetComponentInChildren<CoinManagerScript>();
        shopManagerScript = GameObject.Find("Canvas").GetComponentInChildren<ShopManagerScript>();
        heartLevel = PlayerPrefs.GetInt("HeartLevel", 1);
        // Order matters: flags, then labels, then controls, since ShowManager reads the flags and
        // the shown level.
        CheckLevelState();
        ChangeSettings();
        ShowManager();
    }

    /// <summary>
    /// Chooses the control state from the shown level and its flag. A locked level disables up and
    /// shows the cost panel; an owned one hides the cost panel, shows the tick and writes its
    /// number to HeartLevelSelected. Example: at level 3 owned, up stays off, down is on and 3 is
    /// stored. Down is off at level 1 whether or not it is owned.
    /// </summary>
    void ShowManager()
    {
        //Level1
        if (heartLevel == 1 && !level1Unlocked) //Level1 & NotUnlocked
        {
            incrementLevelButton.interactable = false;
            decrementLevelButton.interactable = false;
            costPanel.SetActive(true);
            okImage.gameObject.SetActive(false);
        }
        else if(heartLevel == 1 && level1Unlocked) //Level1 & Unlocked
                        {
            incrementLevelButton.interactable = true;
            decrementLevelButton.interactable = false;
            costPanel.SetActive(false);
            okImage.gameObject.SetActive(true);
            PlayerPrefs.SetInt("HeartLevelSelected", 1);
                        }

        //Level2
        if (heartLevel == 2 && !level2Unlocked) //Level2 & NotUnlocked
        {
            incrementLevelButton.interactable = false;
            decrementLevelButton.interactable = true;
            costPanel.SetActive(true);
            okImage.gameObject.SetActive(false);
        }
        else if (heartLevel == 2 && level2Unlocked) //Level2 & Unlocked
        {
            incrementLevelButton.interactable = true;
            decrementLevelButton.interactable = true;
            costPanel.SetActive(false);
            okImage.gameObject.SetActive(true);
            PlayerPrefs.SetInt("HeartLevelSelected", 2);
        }

        //Level3
        if (heartLevel == 3 && !level3Unlocked) //Level3 & NotUnlocked
        {
            incrementLevelButton.interactable = false;
            decrementLevelButton.interactable = true;
            costPanel.SetActive(true);
            okImage.gameObject.SetActive(false);
        }
        else if (heartLevel == 3 && level3Unlocked) //Level3 & Unlocked
        {
            incrementLevelButton.interactable = false;
            decrementLevelButton.interactable = true;
            costPanel.SetActive(false);
            okImage.gameObject.SetActive(true);
            PlayerPrefs.SetInt("HeartLevelSelected", 3);
        }
    }

    /// <summary>
    /// Turns saved states of 1 into flags. It only ever sets flags, so calling it again after a
    /// purchase is enough to pick up the new key.
    /// </summary>
    void CheckLevelState()
    {
        int resultLevel1State = PlayerPrefs.GetInt("HeartLevel1State", 0);
        int resultLevel2State = PlayerPrefs.GetInt("HeartLevel2State", 0);
        int resultLevel3State = PlayerPrefs.GetInt("HeartLevel3State", 0);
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

    public void IncrementHeartUpgrade()
    {
        if (heartLevel < 5) //Max level is 5
        {
            clickSound.Play();
            // Save comes before the redraw so the stored level matches the row.
            heartLevel++;
            SaveHeartLevel();
            ChangeSettings();
            ShowManager();
        }
    }

    public void DecrementHeartUpgrade()
    {
        // Nothing happens at level 1, not even the click sound.
        if (heartLevel > 1)
        {
            clickSound.Play();
            heartLevel--;
            SaveHeartLevel();
            ChangeSettings();
            ShowManager();
        }
    }

    /// <summary>
    /// Buys the shown level if it is still locked. Only the branch matching the shown level can
    /// run. If coins are at least the cost, for example 200 against 150, then 150 is deducted, the
    /// state key is set to 1 and the row redraws as owned. Otherwise the shop question panel opens
    /// and nothing is spent.
    /// </summary>
    public void BuyLevel()
    {
        if (heartLevel == 1 && !level1Unlocked)
        {
            if (coinManagerScript.coinScore >= heartLevel1Cost)
            {
                buySound.Play();
                coinManagerScript.DecreaseScore(heartLevel1Cost, true);
                PlayerPrefs.SetInt("HeartLevel1State", 1);
                // Reloading flags here is what makes ShowManager treat the level as owned.
                CheckLevelState();
                ShowManager();
            }
            else
            {
                shopManagerScript.OpenShopQuestionPanel();
            }
        }

        if (heartLevel == 2 && !level2Unlocked)
        {
            if (coinManagerScript.coinScore >= heartLevel2Cost)
            {
                buySound.Play();
                coinManagerScript.DecreaseScore(heartLevel2Cost, true);
                PlayerPrefs.SetInt("HeartLevel2State", 1);
                CheckLevelState();
                ShowManager();
            }
            else
            {
                shopManagerScript.OpenShopQuestionPanel();
            }
        }

        if (heartLevel == 3 && !level3Unlocked)
        {
            if (coinManagerScript.coinScore >= heartLevel3Cost)
            {
                buySound.Play();
                coinManagerScript.DecreaseScore(heartLevel3Cost, true);
                PlayerPrefs.SetInt("HeartLevel3State", 1);
                CheckLevelState();
                ShowManager();
            }
            else
            {
                shopManagerScript.OpenShopQuestionPanel();
            }
        }
    }

    void SaveHeartLevel()
    {
        PlayerPrefs.SetInt("HeartLevel", heartLevel);
    }

    /// <summary>
    /// Fixed label and cost per level; a level outside 1 to 3 leaves the previous texts in place.
    /// </summary>
    void ChangeSettings()
    {
        if (heartLevel == 1)
        {
            displayCurrentLevel.text = "1/3";
            levelCost.text = heartLevel1Cost.ToString();
        }

        if(heartLevel == 2)
        {
            displayCurrentLevel.text = "2/3";
            levelCost.text = heartLevel2Cost.ToString();
        }

        if(heartLevel == 3)
        {
            displayCurrentLevel.text = "3/3";
            levelCost.text = heartLevel3Cost.ToString();
        }
    }
}
