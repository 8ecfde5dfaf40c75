/*
 * Switches a shop overlay between three states by toggling its holder and two panels: main shop,
 * question panel, or closed.
 */
using UnityEngine;

public class ShopManagerScript : MonoBehaviour
{
    public GameObject shopPanelHolder;
    public GameObject questionPanel;
    public GameObject mainShopPanel;


    public void OpenShop()
    {
        shopPanelHolder.SetActive(true);
        questionPanel.SetActive(false);
        mainShopPanel.SetActive(true);
    }

    public void OpenShopQuestionPanel()
    {
        // The upgrade rows call this when coins fall short of a cost.
        shopPanelHolder.SetActive(true);
        questionPanel.SetActive(true);
        mainShopPanel.SetActive(false);
    }

    public void CloseShop()
    {
        shopPanelHolder.SetActive(false);
        questionPanel.SetActive(false);
        mainShopPanel.SetActive(false);
    }

}
