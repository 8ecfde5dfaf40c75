using UnityEngine;

/// <summary>
/// The level's game manager, under the Canvas: the level's score, and whether the player is dead.
/// </summary>
public class GMScript : MonoBehaviour
{
    public bool dead;
    public int score;

    public void IncreaseScore(int amount)
    {
        score += amount;
    }
}
