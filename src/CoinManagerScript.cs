using UnityEngine;

/// <summary>
/// Holds the player's coins, the currency kept in PlayerPrefs under "CoinScore". The shop and the
/// upgrades spend them; a level adds what it collects and saves it at its exit door.
/// </summary>
public class CoinManagerScript : MonoBehaviour
{
    public int coinScore;

    // Start is called before the first frame update
    void Start()
    {
        coinScore = PlayerPrefs.GetInt("CoinScore", 0);
    }

    /// <summary>
    /// saveNow writes the new total at once; otherwise it waits for SaveCoinScore.
    /// </summary>
    public void IncreaseScore(int amount, bool saveNow)
    {
        coinScore += amount;
        if (saveNow)
        {
            SaveCoinScore();
        }
    }

    public void DecreaseScore(int amount, bool saveNow)
    {
        coinScore -= amount;
        if (saveNow)
        {
            SaveCoinScore();
        }
    }

    public void SaveCoinScore()
    {
        PlayerPrefs.SetInt("CoinScore", coinScore);
    }
}
