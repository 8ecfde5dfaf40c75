/*
 * Sells level unlocks stored as PlayerPrefs keys, where a key set to 1 opens one level entry.
 * CheckLevelAndAssign finds the next key still at 0 after an open one, shows its buy button and
 * price, and points the shared buy button at BuyLevel for it. BuyLevel spends coins, sets that
 * key, clears the handler and re-runs the check so the following step takes over the button.
 * ManageButtons mirrors the same keys onto the level buttons.
 */
using UnityEngine;
using UnityEngine.UI;

public class LevelLockControlScript : MonoBehaviour
{
	// ---- ASSETs ----

	//Placeholders
    public Sprite levelLockImg;
    /// <summary>
    /// Sprites that ManageButtons puts on levelImages: the unlock one when a key is 1, the lock one
    /// otherwise.
    /// </summary>
    public Sprite levelUnlockImg;

    /// <summary>
    /// Supplies the balance BuyLevel compares with the price and the DecreaseScore call that spends
    /// it.
    /// </summary>
    public CoinManagerScript coinManagerScript;

    /// <summary>
    /// Both are switched on when BuyLevel finds too few coins, after the buy panel is hidden.
    /// </summary>
    public GameObject shopPanelHolder;
    public GameObject questionPanel;

    /// <summary>
    /// The back button stays hidden while the buy panel is open and returns when it is hidden.
    /// </summary>
    public GameObject buyLvlPanel;
    public GameObject levelPanelBackButton;

    public AudioSource buySound;

    /// <summary>
    /// One price label and one buy button serve every step; CheckLevelAndAssign rewrites the label
    /// and attaches the handler for the current step.
    /// </summary>
    public Text buyLvlPrice;
    public Button buyLvlBtn;

    /// <summary>
    /// Parallel arrays indexed by buy step 0 to 13, so both need at least 14 entries or the check
    /// throws on the step reached.
    /// </summary>
    public int[] buyLevelPrice;
    public GameObject[] buyLvlButtons;

    /// <summary>
    /// Parallel arrays of 14 level entries; entry i opens on the key that buy step i sets, e.g.
    /// entry 0 follows Level0Complete.
    /// </summary>
    public Button[] levelButtons;
    public Image[] levelImages;

    /// <summary>
    /// True once a handler is on buyLvlBtn, so repeated checks add no second one; only
    /// HideAndResetBuyLvlPanel resets it.
    /// </summary>
    private bool hasListener;

    /// <summary>
    /// Buy buttons are hidden first because CheckLevelAndAssign only turns them on, never off.
    /// </summary>
    void Start()
    {
        DeactivateAllButtons();
        CheckLevelAndAssign();
    }

    void DeactivateAllButtons()
    {
        foreach(GameObject buyLvlButton in buyLvlButtons)
        {
            buyLvlButton.SetActive(false);
        }
    }

    /// <summary>
    /// Each block needs one key at 1 and the next in the chain at 0, so with keys set in order at
    /// most one block matches. PlayerPrefs.GetInt gives 0 for a missing key, so a fresh install
    /// matches step 0. The blocks are separate ifs: if several match, each shows its button and
    /// overwrites the price, while hasListener keeps the first match's handler.
    /// </summary>
    void CheckLevelAndAssign()
    {
        // Example: with Level0Complete unset, step 0 shows buyLvlButtons[0] at buyLevelPrice[0]
        // and a click calls BuyLevel with level 2, which sets Level0Complete.
        if (PlayerPrefs.GetInt("Level0Complete")==0){
            buyLvlButtons[0].SetActive(true);
            buyLvlPrice.text = buyLevelPrice[0].ToString();
            if (!hasListener)
            {
                // The level passed is always the step index plus 2, which BuyLevel's switch maps
                // back to the key this block tested as 0.
                buyLvlBtn.onClick.AddListener(() => { BuyLevel(buyLevelPrice[0],2); });
                hasListener = true;
            }
        }
        // Example: Level0Complete 1 and Level1Complete 0 select step 1, whose handler passes level
        // 3 and so sets Level1Complete.
        if (PlayerPrefs.GetInt("Level0Complete") == 1 && PlayerPrefs.GetInt("Level1Complete")==0)
        {
            buyLvlButtons[1].SetActive(true);
            buyLvlPrice.text = buyLevelPrice[1].ToString();
            if (!hasListener)
            {
				buyLvlBtn.onClick.AddListener(() => { BuyLevel(buyLevelPrice[1],3); });
                hasListener = true;
            }
        }

		if (PlayerPrefs.GetInt("Level1Complete") == 1 && PlayerPrefs.GetInt("Level1-1Complete")==0)
        {
            buyLvlButtons[2].SetActive(true);
            buyLvlPrice.text = buyLevelPrice[2].ToString();
            if (!hasListener)
            {
				buyLvlBtn.onClick.AddListener(() => { BuyLevel(buyLevelPrice[2],4); });
                hasListener = true;
            }
        }
		if (PlayerPrefs.GetInt("Level1-1Complete") == 1 && PlayerPrefs.GetInt("Level1-2Complete") == 0)
        {
            buyLvlButtons[3].SetActive(true);
            buyLvlPrice.text = buyLevelPrice[3].ToString();
            if (!hasListener)
            {
				buyLvlBtn.onClick.AddListener(() => { BuyLevel(buyLevelPrice[3],5); });
                hasListener = true;
            }
        }
		if (PlayerPrefs.GetInt("Level1-2Complete") == 1 && PlayerPrefs.GetInt("Level2Complete")==0)
        {
            buyLvlButtons[4].SetActive(true);
            buyLvlPrice.text = buyLevelPrice[4].ToString();
            if (!hasListener)
            {
				buyLvlBtn.onClick.AddListener(() => { BuyLevel(buyLevelPrice[4],6); });
                hasListener = true;
            }
        }

		if (PlayerPrefs.GetInt("Level2Complete") == 1 && PlayerPrefs.GetInt("Level2-1Complete")==0)
		{
			buyLvlButtons[5].SetActive(true);
			buyLvlPrice.text = buyLevelPrice[5].ToString();
            if (!hasListener)
            {
				buyLvlBtn.onClick.AddListener(() => { BuyLevel(buyLevelPrice[5],7); });
                hasListener = true;
            }
        }

		if (PlayerPrefs.GetInt("Level2-1Complete") == 1 && PlayerPrefs.GetInt("Level3Complete")==0)
        {
            buyLvlButtons[6].SetActive(true);
            buyLvlPrice.text = buyLevelPrice[6].ToString();
            if (!hasListener)
            {
				buyLvlBtn.onClick.AddListener(() => { BuyLevel(buyLevelPrice[6],8); });
                hasListener = true;
            }
        }
		if (PlayerPrefs.GetInt("Level3Complete") == 1 && PlayerPrefs.GetInt("Level4Complete")==0)
        {
            buyLvlButtons[7].SetActive(true);
            buyLvlPrice.text = buyLevelPrice[7].ToString();
            if (!hasListener)
            {
				buyLvlBtn.onClick.AddListener(() => { BuyLevel(buyLevelPrice[7],9); });
                hasListener = true;
            }
        }
		if (PlayerPrefs.GetInt("Level4Complete") == 1 && PlayerPrefs.GetInt("Level5Complete")==0)
        {
            buyLvlButtons[8].SetActive(true);
            buyLvlPrice.text = buyLevelPrice[8].ToString();
            if (!hasListener)
            {
				buyLvlBtn.onClick.AddListener(() => { BuyLevel(buyLevelPrice[8],10); });
                hasListener = true;
            }
        }	
		if (PlayerPrefs.GetInt("Level5Complete") == 1 && PlayerPrefs.GetInt("Level6Complete")==0)
        {
            buyLvlButtons[9].SetActive(true);
            buyLvlPrice.text = buyLevelPrice[9].ToString();
            if (!hasListener)
            {
				buyLvlBtn.onClick.AddListener(() => { BuyLevel(buyLevelPrice[9],11); });
                hasListener = true;
            }
        }		
		if (PlayerPrefs.GetInt("Level6Complete") == 1 && PlayerPrefs.GetInt("Level6-1Complete")==0)
        {
            buyLvlButtons[10].SetActive(true);
            buyLvlPrice.text = buyLevelPrice[10].ToString();
            if (!hasListener)
            {
				buyLvlBtn.onClick.AddListener(() => { BuyLevel(buyLevelPrice[10],12); });
                hasListener = true;
            }
        }		
		if (PlayerPrefs.GetInt("Level6-1Complete") == 1 && PlayerPrefs.GetInt("Level7Complete")==0)
        {
            buyLvlButtons[11].SetActive(true);
            buyLvlPrice.text = buyLevelPrice[11].ToString();
            if (!hasListener)
            {
				buyLvlBtn.onClick.AddListener(() => { BuyLevel(buyLevelPrice[11],13); });
                hasListener = true;
            }
        }
		if (PlayerPrefs.GetInt("Level7Complete") == 1 && PlayerPrefs.GetInt("Level8Complete")==0)
        {
            buyLvlButtons[12].SetActive(true);
            buyLvlPrice.text = buyLevelPrice[12].ToString();
            if (!hasListener)
            {
				buyLvlBtn.onClick.AddListener(() => { BuyLevel(buyLevelPrice[12],14); });
                hasListener = true;
            }
        }
		if (PlayerPrefs.GetInt("Level8Complete") == 1 && PlayerPrefs.GetInt("Level9Complete")==0)
        {
            buyLvlButtons[13].SetActive(true);
            buyLvlPrice.text = buyLevelPrice[13].ToString();
            if (!hasListener)
            {
				buyLvlBtn.onClick.AddListener(() => { BuyLevel(buyLevelPrice[13],15); });
                hasListener = true;
            }
        }
    }

    /// <summary>
    /// Re-checks before showing so label and handler match the current keys; repeated calls without
    /// a hide add no extra handler.
    /// </summary>
    public void ShowBuyLvlPanel()
    {
        CheckLevelAndAssign();
        buyLvlPanel.SetActive(true);
		levelPanelBackButton.SetActive (false);
    }

    /// <summary>
    /// Removes every handler added in code and resets hasListener so the next check attaches a
    /// fresh one; the label goes back to 0.
    /// </summary>
    public void HideAndResetBuyLvlPanel()
    {
        buyLvlPanel.SetActive(false);
        buyLvlPrice.text = "0";
        buyLvlBtn.onClick.RemoveAllListeners();
        hasListener = false;
		levelPanelBackButton.SetActive (true);
    }

	/// <summary>
	/// level is the step index plus 2. A balance equal to the price is enough, e.g. 100 coins buys
	/// a level priced 100.
	/// </summary>
	void BuyLevel(int price, int level)
    {
        if(coinManagerScript.coinScore >= price)
        {
            buySound.Play();
            coinManagerScript.DecreaseScore(price, true);
            // Every handler from CheckLevelAndAssign passes 2 to 15, so default is reached only
            // from other callers, after coins are already spent.
            switch (level)
            {
                case 2:
                    PlayerPrefs.SetInt("Level0Complete", 1);
                    break;
                case 3:
                    PlayerPrefs.SetInt("Level1Complete", 1);
                    break;
                case 4:
                    PlayerPrefs.SetInt("Level1-1Complete", 1);
                    break;
                case 5:
                    PlayerPrefs.SetInt("Level1-2Complete", 1);
                    break;
				case 6:
					PlayerPrefs.SetInt ("Level2Complete", 1);
					break;
				case 7:
				PlayerPrefs.SetInt("Level2-1Complete", 1);
					break;
                case 8:
                    PlayerPrefs.SetInt("Level3Complete", 1);
                    break;
                case 9:
                    PlayerPrefs.SetInt("Level4Complete", 1);
                    break;
                case 10:
                    PlayerPrefs.SetInt("Level5Complete", 1);
                    break;
				case 11:
					PlayerPrefs.SetInt ("Level6Complete", 1);
					break;
				case 12:
					PlayerPrefs.SetInt ("Level6-1Complete", 1);
					break;
				case 13:
					PlayerPrefs.SetInt ("Level7Complete", 1);
					break;
				case 14:
					PlayerPrefs.SetInt ("Level8Complete", 1);
					break;
				case 15:
					PlayerPrefs.SetInt ("Level9Complete", 1);
					break;
                default:
                    Debug.LogError("More Levels than expected. Please check LevelLockControlScript.");
                    break;
            }
            // HideAndResetBuyLvlPanel must run before CheckLevelAndAssign: with hasListener still
            // true the next step would get no handler. Example: after level 3, step 2 appears with
            // a handler for level 4, while the panel stays hidden.
            DeactivateAllButtons();
            HideAndResetBuyLvlPanel();
            ManageButtons();
            CheckLevelAndAssign();
        } else
        {
            // Too few coins: nothing is spent or unlocked, the buy panel closes and the shop
            // panels open.
            HideAndResetBuyLvlPanel();
            shopPanelHolder.SetActive(true);
            questionPanel.SetActive(true);
        }
    }

    /// <summary>
    /// Refreshes the level entries on every enable, so keys changed while this object was off show
    /// up.
    /// </summary>
    void OnEnable()
    {
        ManageButtons();
    }

    /// <summary>
    /// For each of the 14 entries, a key of 1 shows the unlock sprite and makes the button
    /// clickable; any other value, including a missing key, locks it.
    /// </summary>
    void ManageButtons()
    {
		if (PlayerPrefs.GetInt ("Level0Complete") == 1) {
			levelImages [0].sprite = levelUnlockImg;
			levelButtons [0].interactable = true;
		} else {
			levelImages [0].sprite = levelLockImg;
			levelButtons [0].interactable = false;
		}
		if (PlayerPrefs.GetInt ("Level1Complete") == 1) {
			levelImages [1].sprite = levelUnlockImg;
			levelButtons [1].interactable = true;
		} 
		else 
		{
			levelImages [1].sprite = levelLockImg;
			levelButtons [1].interactable = false;
		}

		if (PlayerPrefs.GetInt("Level1-1Complete") == 1) {
			levelImages[2].sprite = levelUnlockImg;
			levelButtons[2].interactable = true;
		} else {
			levelImages[2].sprite = levelLockImg;
			levelButtons[2].interactable = false;
		}
		if (PlayerPrefs.GetInt("Level1-2Complete") == 1) {
			levelImages[3].sprite = levelUnlockImg;
			levelButtons[3].interactable = true;
		} else {
			levelImages[3].sprite = levelLockImg;
			levelButtons[3].interactable = false;
		}
		if (PlayerPrefs.GetInt ("Level2Complete") == 1) {
			levelImages [4].sprite = levelUnlockImg;
			levelButtons [4].interactable = true;
		} else {
			levelImages [4].sprite = levelLockImg;
			levelButtons [4].interactable = false;
		}


		if (PlayerPrefs.GetInt ("Level2-1Complete") == 1) {
			levelImages [5].sprite = levelUnlockImg;
			levelButtons [5].interactable = true;
		} else {
			levelImages [5].sprite = levelLockImg;
			levelButtons [5].interactable = false;
		}
		if (PlayerPrefs.GetInt("Level3Complete") == 1) {
			levelImages[6].sprite = levelUnlockImg;
			levelButtons[6].interactable = true;
		} else {
			levelImages[6].sprite = levelLockImg;
			levelButtons[6].interactable = false;
		}
		if (PlayerPrefs.GetInt ("Level4Complete") == 1) {
			levelImages [7].sprite = levelUnlockImg;
			levelButtons [7].interactable = true;
		} else {
			levelImages [7].sprite = levelLockImg;
			levelButtons [7].interactable = false;
		}

		if (PlayerPrefs.GetInt ("Level5Complete") == 1) {
			levelImages [8].sprite = levelUnlockImg;
			levelButtons [8].interactable = true;
		} else {
			levelImages [8].sprite = levelLockImg;
			levelButtons [8].interactable = false;
		}
		if (PlayerPrefs.GetInt ("Level6Complete") == 1) {
			levelImages [9].sprite = levelUnlockImg;
			levelButtons [9].interactable = true;
		} else {
			levelImages [9].sprite = levelLockImg;
			levelButtons [9].interactable = false;
		}
		if (PlayerPrefs.GetInt("Level6-1Complete") == 1) {
			levelImages[10].sprite = levelUnlockImg;
			levelButtons[10].interactable = true;
		} else { 
			levelImages[10].sprite = levelLockImg;
			levelButtons[10].interactable = false;
		}
		if (PlayerPrefs.GetInt ("Level7Complete") == 1) {
			levelImages [11].sprite = levelUnlockImg;
			levelButtons [11].interactable = true;
		} else {
			levelImages [11].sprite = levelLockImg;
			levelButtons [11].interactable = false;
		}
		if (PlayerPrefs.GetInt ("Level8Complete") == 1) {
			levelImages [12].sprite = levelUnlockImg;
			levelButtons [12].interactable = true;
		} else {
			levelImages [12].sprite = levelLockImg;
			levelButtons [12].interactable = false;
		}
		if (PlayerPrefs.GetInt("Level9Complete") == 1) {
			levelImages[13].sprite = levelUnlockImg;
			levelButtons[13].interactable = true;
		} else {
			levelImages[13].sprite = levelLockImg;
			levelButtons[13].interactable = false;
		}
	
	}
}
