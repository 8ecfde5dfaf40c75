/*
 * Awards a one-time score bonus when the player touches this pickup, then animates it and destroys
 * it one second later.
 */
using UnityEngine;

public class PowerUpScript : MonoBehaviour {
	private GMScript gmScript;
	public int increaseAmount = 10;
	private Animator anim;
	private bool increased = false;

	void Awake() {
		gmScript = GameObject.Find("Canvas").GetComponentInChildren<GMScript>();
	}

	// Use this for initialization
	void Start () {
		anim = GetComponent<Animator>();
	}

	void OnTriggerEnter2D(Collider2D other) {
		if (other.tag == "Player" && increased == false) {
			gmScript.IncreaseScore(increaseAmount);
			anim.SetBool("Bool",true);
			Destroy(gameObject,1f);
			// Blocks repeat scoring while the object lingers before it is destroyed.
			increased = true;
		}
	}
}
