/*
 * Grows the shield by 0.1 per axis every frame and removes any MonsterBullet it touches by moving
 * it aside, deactivating it and spawning an explosion there.
 */
using UnityEngine;

public class player_shield : MonoBehaviour
{
	public GameObject explosion;

	// Update is called once per frame
	void Update ()
	{
		gameObject.transform.localScale+=new Vector3(0.1f,0.1f,0.1f);
	}

	void OnTriggerEnter2D(Collider2D col)
	{
		if (col.gameObject.tag == "MonsterBullet")
		{
			Instantiate(explosion, col.transform.position, Quaternion.identity);
			col.transform.position = new Vector3(-100f, -100f, 0);
			col.gameObject.SetActive(false);

		}

	}
}
