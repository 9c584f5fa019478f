using UnityEngine;

public class LivesLabel : MonoBehaviour {
	private int lives;

	// Use this for initialization
	void Start () {
		lives = Player.lives;
		guiText.text = "Lives: " + lives.ToString();
	}
	
	// Update is called once per frame
	void Update () {
		// Rewrites the label only when Player.lives changes, not every frame.
		if (lives != Player.lives) {
			lives = Player.lives;
			guiText.text = "Lives: " + lives;
		}
	}
}
