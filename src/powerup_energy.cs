/*
 * Sends a pickup upward and then down in the same arc as the other falling pickups. On contact
 * with the player, it plays a sound, spawns an effect at the player and adds 5 power, then drops
 * away.
 */
using UnityEngine;
public class powerup_energy : MonoBehaviour {
	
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
		fallSpeed -= Time.deltaTime;

		if(myTransform.position.y < -6){
			Destroy(gameObject);
		}
	}

	void OnTriggerEnter2D(Collider2D col){
		if(col.gameObject.tag=="Player"){
			sfx_source.Play();
			Instantiate(effect, col.transform.position, Quaternion.identity);
			// The object tagged Player must carry a player component, or this line fails.
			col.GetComponent<player>().AddPower(5);
			Destroy(gameObject.GetComponent<CircleCollider2D>());
			Destroy(gameObject, 3f);
			// A speed of -4, which keeps falling each frame, carries the pickup off screen before
			// its three-second destroy fires.
			fallSpeed = -4f;

		}
	}
}
