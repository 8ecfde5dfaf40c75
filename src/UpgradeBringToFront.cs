/*
 * Enabling moves the upgrade panel last among its siblings and locks the shop button; disabling
 * moves upgradePanelBB then upgradePanelFB last, so FB ends on top, and unlocks it.
 */
using UnityEngine;
using UnityEngine.UI;

public class UpgradeBringToFront : MonoBehaviour
{
    public GameObject upgradePanelToBringFront;
    public GameObject upgradePanelBB;
    public GameObject upgradePanelFB;
    public Button enterShopButton;

    void OnEnable()
    {
        upgradePanelToBringFront.transform.SetAsLastSibling();
        enterShopButton.interactable = false;
    }

    void OnDisable()
    {
        upgradePanelBB.transform.SetAsLastSibling();
        upgradePanelFB.transform.SetAsLastSibling();
        enterShopButton.interactable = true;
    }
}
