/*
 * Shows the final score and the stored high score once, pulses the width of the side graphic, and
 * loads level 9 on Space once the continue text has faded nearly fully in.
 */
using UnityEngine;

public class score_screen : MonoBehaviour {
	
	public GUIText scoreText;
	public GUIText highScoresText;
	public GUIText continueText;
	
	public GUITexture guiSides;
	
	private GameObject levelSwitcher;
	
	private bool setScore;
	
	private int highScore;

	// Use this for initialization
	void Start ()
	{
		levelSwitcher = GameObject.FindGameObjectWithTag("LevelSwitcher");
		highScore = PlayerPrefs.GetInt("High Score");
		setScore = false;
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (setScore == false)
		{
			// Built once, on the first frame. GetScore also saves the player's high score, but the
			// value shown is the one read in Start.
			int player_score = GameObject.FindGameObjectWithTag("Player").GetComponent<player>().GetScore();
			scoreText.text = "Final Score" + "\n" + player_score + "\n\n"  + "High Score" + "\n" + highScore;
			setScore = true;
		}
		
		if (continueText.color.a > 0.9f)
		{
			if (Input.GetKeyDown(KeyCode.Space))
			{
				levelSwitcher.GetComponent<level_switcher>().LoadLevel(9, 0.5f, 1);
			}
		}
		
		guiSides.transform.localScale = new Vector2(1.5f + (0.25f * Mathf.Sin(1 * Time.time)), 1);
	}
}
