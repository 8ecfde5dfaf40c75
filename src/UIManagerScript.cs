using UnityEngine;
using System.Collections;

/// <summary>
/// Shows and hides the main-menu panels through each Animator's "isHidden" bool. Panels are
/// deactivated only after a 1-second wait, so the hide animation can play first.
/// </summary>
public class UIManagerScript : MonoBehaviour
{
    public Animator upperButtonsAnim;
    public Animator lowerButtonsAnim;

    public GameObject quitPanel;
    public GameObject levelPanel;
    public GameObject infoPanel;
    public GameObject linkPanel;
    public GameObject upgradePanel;
    public GameObject shopPanel;

    //Background Blur
    public GameObject infoPanelBB;
    public GameObject levelPanelBB;
    public GameObject linkPanelBB;
    public GameObject upgradePanelBB;
    public GameObject upgradePanelFB;

    //Track instance of program in launch
    private static bool inMenuMoreThanOnce;

    void Start()
    {
        if(inMenuMoreThanOnce)
        {
            Upgrade();
        }
    }

    /// <summary>
    /// Escape closes whichever panel is open, checked in priority order. With no panel open, it
    /// opens the quit panel.
    /// </summary>
    void Update()
    {
        //Checking if user clicks escape buttons
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (levelPanel.activeInHierarchy)
            {
                NewGameBackWhenEscape();
            }
            else if (linkPanel.activeInHierarchy)
            {
                LinksBack();
            }
            else if (infoPanel.activeInHierarchy)
            {
                HowToPlayBack();
            }
            else if (upgradePanel.activeInHierarchy)
            {
                shopPanel.SetActive(false);
                UpgradeBack();
            }
            else
            {
                QuitGame();
            }
        }
    }

    //METHOD FROM "NEW GAME" BUTTON
    public void NewGame()
    {
        if (!inMenuMoreThanOnce)
        {
            inMenuMoreThanOnce = true;
        }

        // Hides the upgrade panel and, after UpgradeWait, deactivates it, so the level panel can
        // replace it.
        upgradePanel.GetComponent<Animator>().SetBool("isHidden", true);
        upgradePanelBB.GetComponent<Animator>().SetBool("isHidden", true);
        upgradePanelFB.GetComponent<Animator>().SetBool("isHidden", true);

        StartCoroutine(UpgradeWait());

        levelPanel.SetActive(true);
        levelPanel.GetComponent<Animator>().SetBool("isHidden", false);

        levelPanelBB.SetActive(true);
        levelPanelBB.GetComponent<Animator>().SetBool("isHidden", false);
    }
    /// <summary>
    /// Returning from level select goes back to the upgrade panel, not to the intro buttons.
    /// </summary>
    public void NewGameBack()
    {
        levelPanel.GetComponent<Animator>().SetBool("isHidden", true);
        levelPanelBB.GetComponent<Animator>().SetBool("isHidden", true);

        Upgrade();

        //This waits for time until play animations are complete before setting object unactive
        StartCoroutine(NextLevelWait());
    }
    /// <summary>
    /// Unlike NewGameBack, this does not reopen the upgrade panel.
    /// </summary>
    private void NewGameBackWhenEscape()
    {
        //Set the buttons visible again
        ShowIntroButtons();

        levelPanel.GetComponent<Animator>().SetBool("isHidden", true);
        levelPanelBB.GetComponent<Animator>().SetBool("isHidden", true);

        //This waits for time until play animations are complete before setting object unactive
        StartCoroutine(NextLevelWait());
    }

    //METHOD FROM "LINKS" BUTTON
    public void Links()
    {
        //Set the buttons invisible
        HideIntroButtons();

        linkPanel.SetActive(true);
        linkPanel.GetComponent<Animator>().SetBool("isHidden", false);

        linkPanelBB.SetActive(true);
        linkPanelBB.GetComponent<Animator>().SetBool("isHidden", false);
    }
    public void LinksBack()
    {
        //Set the buttons visible again
        ShowIntroButtons();


        linkPanel.GetComponent<Animator>().SetBool("isHidden", true);
        linkPanelBB.GetComponent<Animator>().SetBool("isHidden", true);

        //This waits for time until play animations are complete before setting object unactive
        StartCoroutine(LinksWait());
    }

    //METHOD FROM "UPGRADES" BUTTON
    public void Upgrade()
    {
        //Set the buttons invisible
        HideIntroButtons();
        upgradePanel.SetActive(true);
        upgradePanel.GetComponent<Animator>().SetBool("isHidden", false);

        upgradePanelBB.SetActive(true);
        upgradePanelFB.SetActive(true);
        upgradePanelBB.GetComponent<Animator>().SetBool("isHidden", false);
        upgradePanelFB.GetComponent<Animator>().SetBool("isHidden", false);
    }
    public void UpgradeBack()
    {
        //Set the buttons visible again
        ShowIntroButtons();
        upgradePanel.GetComponent<Animator>().SetBool("isHidden", true);
        upgradePanelBB.GetComponent<Animator>().SetBool("isHidden", true);
        upgradePanelFB.GetComponent<Animator>().SetBool("isHidden", true);

        //This waites for time until play animations are complete before setting object unactive
        StartCoroutine(UpgradeWait());
    }

    //METHOD FROM "HOW TO PLAY" BUTTON
    public void HowToPlay()
    {
        //Set the buttons invisible
        HideIntroButtons();

        infoPanel.SetActive(true);
        infoPanel.GetComponent<Animator>().SetBool("isHidden", false);

        infoPanelBB.SetActive(true);
        infoPanelBB.GetComponent<Animator>().SetBool("isHidden", false);
    }
    public void HowToPlayBack()
    {
        //Set the buttons visible again
        ShowIntroButtons();

        infoPanel.GetComponent<Animator>().SetBool("isHidden", true);
        infoPanelBB.GetComponent<Animator>().SetBool("isHidden", true);

        //This waits for time until play animations are complete before setting object unactive
        StartCoroutine(HowToPlayWait());
    }

    //METHOD FROM "QUIT" BUTTON
    public void QuitGame()
    {
        //Set the buttons invisible
        HideIntroButtons();

        quitPanel.SetActive(true);
        quitPanel.GetComponent<Animator>().SetBool("isHidden", false);
    }
    public void YesButtonModalWindow()
    {
        Application.Quit();
    }
    public void NoButtonModalWindow()
    {
        //Set the buttons visible again
        ShowIntroButtons();

        quitPanel.GetComponent<Animator>().SetBool("isHidden", true);

        //This waits for time until play animations are complete before setting object unactive
        StartCoroutine(QuitPanelWait());
    }

    //QUIT WAITER
    IEnumerator QuitPanelWait()
    {
        // The 1-second delay is meant to cover the hide animation. If the clip gets longer, the
        // panel is cut off mid-animation.
        yield return new WaitForSeconds(1f);
        quitPanel.SetActive(false);
    }

    //HOW TO PLAY METHODS - SUBMETHODS
    IEnumerator HowToPlayWait()
    {
        yield return new WaitForSeconds(1f);
        infoPanel.SetActive(false);
        infoPanelBB.SetActive(false);
    }

    //NEW GAME METHODS - BACKGROUND BLUR
    //SUBMETHODS
    IEnumerator NextLevelWait()
    {
        yield return new WaitForSeconds(1f);
        levelPanel.SetActive(false);
        levelPanelBB.SetActive(false);
    }

    //LINKS METHODS - BACKGROUND BLUR
    //SUBMETHODS
    IEnumerator LinksWait()
    {
        yield return new WaitForSeconds(1f);
        linkPanel.SetActive(false);
        linkPanelBB.SetActive(false);
    }

    //UPGRADE SUBMETHODS
    IEnumerator UpgradeWait()
    {
        yield return new WaitForSeconds(1f);
        upgradePanel.SetActive(false);
        upgradePanelBB.SetActive(false);
        upgradePanelFB.SetActive(false);
    }

    //SET BUTTONS SUBMETHOD - SINCE 2+ METHODS USING IT
    private void HideIntroButtons()
    {
        upperButtonsAnim.SetBool("isHidden", true);
        lowerButtonsAnim.SetBool("isHidden", true);
    }
    private void ShowIntroButtons()
    {
        upperButtonsAnim.SetBool("isHidden", false);
        lowerButtonsAnim.SetBool("isHidden", false);
    }
}
