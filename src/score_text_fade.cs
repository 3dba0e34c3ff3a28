/*
 * Shows a floating score that rises, shrinks and fades, and destroys it after two seconds.
 * SetScore writes the number into the text mesh.
 */
using UnityEngine;

public class score_text_fade : MonoBehaviour {
	
	private Transform myTransform;
	private int score;

	void Start () {
		Destroy(gameObject, 2f);
		myTransform = gameObject.transform;
	}
	
	void Update () {
		// Alpha drops by 0.01 each frame, so how fast it fades depends on the frame rate.
		gameObject.GetComponent<TextMesh>().color += new Color(0, 0, 0, -0.01f);
		myTransform.Translate(Vector3.up*0.1f*Time.deltaTime);
		myTransform.localScale += new Vector3(-0.001f, -0.001f, 0);
	}

	public void SetScore(int amount){
		gameObject.GetComponent<TextMesh>().text = amount.ToString();
	}
}
