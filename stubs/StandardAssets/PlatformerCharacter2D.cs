// Stand-in for Unity's Standard Assets 2D character controller, of which the game calls one
// member. This game's copy made m_Grounded public and static; here the host sets it while the
// player stands on ground.
using UnityEngine;

namespace UnityStandardAssets._2D
{
    public class PlatformerCharacter2D : MonoBehaviour
    {
        public static bool m_Grounded;
    }
}
