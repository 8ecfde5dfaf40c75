/*
 * Switches between four upgrade panels. Each public method plays the select sound, shows only its
 * own panel and gives only its own icon the selected sprite. Start opens the rabbit panel by
 * default. Start also decides, from saved level-completion keys, whether the car and plane buttons
 * can be pressed. That check is not repeated, so a newly completed level enables a button only on
 * the next Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class SwitchItemManager : MonoBehaviour
{
    public GameObject rabbitUpgradePanel;
    public GameObject heartUpgradePanel;
    public GameObject carUpgradePanel;
    public GameObject planeUpgradePanel;
    public GameObject rabbitObject;
    public GameObject heartObject;
    public GameObject carObject;
    public GameObject planeObject;
    public Sprite rabbitNotSelected;
    public Sprite rabbitSelected;
    public Sprite heartNotSelected;
    public Sprite heartSelected;
    public Sprite carNotSelected;
    public Sprite carSelected;
    public Sprite planeNotSelected;
    public Sprite planeSelected;
    /// <summary>
    /// The only AudioSource on this GameObject, fetched in Start; the tab methods play it, so Start
    /// must have run first.
    /// </summary>
    private AudioSource itemSelectSound;

    // Start is called before the first frame update
    void Start()
    {
        itemSelectSound = GetComponent<AudioSource>();
        rabbitUpgradePanel.SetActive(true);
        heartUpgradePanel.SetActive(false);
        carUpgradePanel.SetActive(false);
        planeUpgradePanel.SetActive(false);
        // Each tab object needs an Image component, and the car and plane objects also need a
        // Button, or these GetComponent calls return null.
        rabbitObject.GetComponent<Image>().sprite = rabbitSelected;
        heartObject.GetComponent<Image>().sprite = heartNotSelected;
        carObject.GetComponent<Image>().sprite = carNotSelected;
        planeObject.GetComponent<Image>().sprite = planeNotSelected;

        int result7 = PlayerPrefs.GetInt("Level7Complete", 0);
        int result8 = PlayerPrefs.GetInt("Level8Complete", 0);
        int result9 = PlayerPrefs.GetInt("Level9Complete", 0);
        // The car button becomes pressable when either Level7Complete or Level8Complete holds 1.
        // With both at the default 0, it stays disabled.
        if (result7 == 1 || result8 == 1)
        {
            carObject.GetComponent<Button>().interactable = true;
        }
        else
        {
            carObject.GetComponent<Button>().interactable = false;           
        }

        // The plane button depends on Level9Complete alone.
        if (result9 == 1)
        {
            planeObject.GetComponent<Button>().interactable = true;
        }
        else
        {
            planeObject.GetComponent<Button>().interactable = false;
        }
    }

    /// <summary>
    /// Rabbit, Heart, Car and Plane follow one pattern that leaves exactly one panel active and one
    /// selected sprite. A new tab has to be added to all four methods and to Start.
    /// </summary>
    public void Rabbit()
    {
        itemSelectSound.Play();
        rabbitUpgradePanel.SetActive(true);
        heartUpgradePanel.SetActive(false);
        carUpgradePanel.SetActive(false);
        planeUpgradePanel.SetActive(false);
        rabbitObject.GetComponent<Image>().sprite = rabbitSelected;
        heartObject.GetComponent<Image>().sprite = heartNotSelected;
        carObject.GetComponent<Image>().sprite = carNotSelected;
        planeObject.GetComponent<Image>().sprite = planeNotSelected;
    }

    public void Heart()
    {
        itemSelectSound.Play();
        rabbitUpgradePanel.SetActive(false);
        heartUpgradePanel.SetActive(true);
        carUpgradePanel.SetActive(false);
        planeUpgradePanel.SetActive(false);
        heartObject.GetComponent<Image>().sprite = heartSelected;
        rabbitObject.GetComponent<Image>().sprite = rabbitNotSelected;
        carObject.GetComponent<Image>().sprite = carNotSelected;
        planeObject.GetComponent<Image>().sprite = planeNotSelected;
    }

    public void Car()
    {
        itemSelectSound.Play();
        rabbitUpgradePanel.SetActive(false);
        heartUpgradePanel.SetActive(false);
        carUpgradePanel.SetActive(true);
        planeUpgradePanel.SetActive(false);
        carObject.GetComponent<Image>().sprite = carSelected;
        rabbitObject.GetComponent<Image>().sprite = rabbitNotSelected;
        heartObject.GetComponent<Image>().sprite = heartNotSelected;
        planeObject.GetComponent<Image>().sprite = planeNotSelected;
    }

    public void Plane()
    {
        itemSelectSound.Play();
        rabbitUpgradePanel.SetActive(false);
        heartUpgradePanel.SetActive(false);
        carUpgradePanel.SetActive(false);
        planeUpgradePanel.SetActive(true);
        planeObject.GetComponent<Image>().sprite = planeSelected;
        rabbitObject.GetComponent<Image>().sprite = rabbitNotSelected;
        heartObject.GetComponent<Image>().sprite = heartNotSelected;
        carObject.GetComponent<Image>().sprite = carNotSelected;
    }
}
