/*
 * Ends a level when something enters the door's trigger and the player is grounded. Update then
 * swaps the main player for finalPlayer, walks it toward the door, hides the HUD, saves coins,
 * plays the win sound once and, after a delay, closes the door and loads the next scene. The touch
 * flag and the timer carry the sequence across frames.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class NextLevelScript : MonoBehaviour {

    public int loadLevel;
    public float finalPlayerWalkSpeed = 3f;
    public string playerPrefsName;
    public float timeToCloseDoor = 3f;
    public GameObject mainPlayer;
    public GameObject finalPlayer;
    public Sprite doorCloseImg;
    public GameObject healthBar;
    public GameObject coinsPanel;
    public GameObject livesPanel;
    public GMScript gmScript;
    public CoinManagerScript coinManager;
    [Tooltip("Reference to the AudioSource component playing background music found on Main Camera.")]
    public AudioSource bcgMusic;
    [Tooltip("Reference to the AudioSource component playing final win sound found on Final Door")]
    public AudioSource winSound;
    private bool doorTouched = false;
    private float timer = 0;
    private bool winSoundPlayed = false;
    private Vector2 endPos;

    void OnTriggerEnter2D(Collider2D other)
    {
        // Any collider entering the trigger starts the sequence. X movement and rotation are
        // frozen so the player halts at the door.
        mainPlayer.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezePositionX | RigidbodyConstraints2D.FreezeRotation;
        doorTouched = true;
    }

    // Use this for initialization
    void Start () {
        // The walk target is the door's x at finalPlayer's y as it stands at Start, so the walk is
        // horizontal.
        endPos = new Vector2(this.transform.position.x, finalPlayer.transform.position.y);
    }
	
	// Update is called once per frame
	void Update () {
        if (!gmScript.dead)
        {
            // Waits for the shared grounded flag. Once both conditions hold, this block runs every
            // frame until the scene loads.
            if (doorTouched && UnityStandardAssets._2D.PlatformerCharacter2D.m_Grounded)
            {
                finalPlayer.transform.position = Vector3.MoveTowards(finalPlayer.transform.position, endPos, finalPlayerWalkSpeed * Time.deltaTime);
                bcgMusic.Stop();
                // The guard keeps the coin save and win sound to a single time, even though the
                // block repeats each frame.
                if(winSoundPlayed == false)
                {
                    coinManager.SaveCoinScore();
                    winSound.Play();
                    winSoundPlayed = true;
                }
                mainPlayer.SetActive(false);
                healthBar.SetActive(false);
                coinsPanel.SetActive(false);
                livesPanel.SetActive(false);
                finalPlayer.SetActive(true);
                timer += Time.deltaTime;
                // timer adds seconds since the sequence began. With timeToCloseDoor at 3 and 60
                // frames a second, the door closes after about 180 frames.
                if (timer > timeToCloseDoor)
                {
                    GetComponent<SpriteRenderer>().sprite = doorCloseImg;
                    finalPlayer.SetActive(false);
                    // Stores 1 under the configured key and clears both checkpoint return flags
                    // before loading the build index loadLevel.
                    PlayerPrefs.SetInt(playerPrefsName, 1);
                    CheckPointManager.returnToCheckPoint = false;
                    CheckPointManager.returnToBeginning = false;
                    SceneManager.LoadScene(loadLevel);
                }
            }
        }
    }

}
