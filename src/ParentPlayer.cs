/*
 * Carries the player with a platform by parenting it to the platform while any collider is in the
 * trigger, and unparenting it on exit.
 */
using UnityEngine;

public class ParentPlayer : MonoBehaviour {

    public GameObject platform;
    public GameObject player;

    void OnTriggerEnter2D()
    {
        player.transform.parent = platform.transform;
    }

    void OnTriggerExit2D()
    {
        player.transform.parent = null;
    }
}
