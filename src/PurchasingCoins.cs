/*
 * Credits coins for a bought product by matching its name to a button's GameObject name, and fills
 * each button's price label from a dictionary keyed by those names.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.Analytics;

public class PurchasingCoins : MonoBehaviour {

public CoinManagerScript coinManagerScript;

public GameObject[] buttons;
public Text[] btnPriceTexts;
/// <summary>
/// Parallel to buttons and btnPriceTexts by index.
/// </summary>
public int[] amount;
	
	public void purchaseSuccess (string name){
		for (int i = 0; i < buttons.Length; i++)
		{
		    // Every matching button is credited.
		    if (buttons[i].name == name)
			{
		    	PlayerPrefs.SetInt("MadeAnyPurchase", 1);
		    	coinManagerScript.IncreaseScore(amount[i], true);
				Analytics.Transaction(name, amount[i], "Unknown", null, null); 
			}
		}

	}

	public void SetPrices(Dictionary<string, string> dicOfPrices){
		for (int i = 0; i < buttons.Length; i++)
		{
		    // Throws KeyNotFoundException if a button's name is missing from the dictionary.
		    btnPriceTexts[i].text = dicOfPrices[buttons[i].name];
		}
		
	}
}
