/*
 * Sends a pickup upward and then down, because its speed drops by one unit per second. The pickup
 * is removed once it falls below y -6. When the player touches it, it plays a sound, replaces
 * every active monster bullet with an effect, and then falls out of view.
 */
using UnityEngine;
public class powerup_clear : MonoBehaviour {
	
	private Transform myTransform;
	private float fallSpeed;

	public Transform effect;
	public AudioClip soundEffect;
	private AudioSource sfx_source;

	void Start () {
		myTransform = gameObject.transform;
		fallSpeed = 1.5f;

		sfx_source = gameObject.AddComponent<AudioSource>();
		sfx_source.clip = soundEffect;
	}
	
	void Update () {
		myTransform.Translate(Vector3.up*fallSpeed*Time.deltaTime);
		// The speed starts at 1.5, so the pickup rises for 1.5 seconds before it turns and falls
		// faster and faster.
		fallSpeed -= Time.deltaTime;

		if(myTransform.position.y < -6){
			Destroy(gameObject);
		}
	}

	void OnTriggerEnter2D(Collider2D col){
		if(col.gameObject.tag=="Player"){
			// Only active objects are found, so bullets that are already deactivated are skipped.
			GameObject[] monsterArray = GameObject.FindGameObjectsWithTag("MonsterBullet");
			sfx_source.Play();
			for(int i = 0; i < monsterArray.Length; i++){
				Instantiate(effect, monsterArray[i].transform.position, Quaternion.identity);
				monsterArray[i].SetActive(false);
			}
			// Removing the collider stops the pickup from triggering a second time while it drops
			// away.
			Destroy(gameObject.GetComponent<CircleCollider2D>());
			Destroy(gameObject, 3f);
			fallSpeed = -4f;
		}
	}
}
