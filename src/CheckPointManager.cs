using UnityEngine;

/// <summary>
/// Where the player comes back after losing a life: to the last checkpoint, or to the level's
/// beginning. The exit door clears both, so the next scene starts normally.
/// </summary>
public class CheckPointManager : MonoBehaviour
{
    public static bool returnToCheckPoint;
    public static bool returnToBeginning;
}
