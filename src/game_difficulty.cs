/*
 * Holds a difficulty number that other code sets and reads. Start and Update do nothing.
 */
using UnityEngine;

public class game_difficulty : MonoBehaviour{

	public int difficulty;
	
	void Start () {

	}
	
	void Update () {
		
	}

	public void SetDifficulty(int level){ difficulty = level; }
	public int GetDifficulty(){ return difficulty; }
}
