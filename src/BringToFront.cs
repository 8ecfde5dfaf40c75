/*
 * Moves this object to the last sibling position each time it is enabled.
 */
using UnityEngine;

public class BringToFront : MonoBehaviour
{
    void OnEnable()
    {
        transform.SetAsLastSibling();
    }
}
