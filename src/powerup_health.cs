/*
 * Drifts a health pickup toward random targets, then sends it down off screen. The pickup is
 * destroyed after ten seconds whether or not it is collected. On contact with the player, it plays
 * a sound, spawns an effect, adds 2 health and drops away.
 */
using UnityEngine;
public class powerup_health : MonoBehaviour {
	
	private Transform myTransform;
	private float moveSpeed;
	private float timer;
	private Vector3 randPos;
	private bool collected;

	public Transform effect;
	public AudioClip soundEffect;
	private AudioSource sfx_source;

	void Start () {
		myTransform = gameObject.transform;
		moveSpeed = 1.5f;
		timer = 0;
		collected = false;

		sfx_source = gameObject.AddComponent<AudioSource>();
		sfx_source.clip = soundEffect;
		Destroy(gameObject, 10f);
	}
	
	void Update () {
		// Until a target is picked, randPos is the zero vector, so the pickup first heads toward
		// the origin.
		myTransform.position = Vector3.Slerp(myTransform.position, randPos, moveSpeed*Time.deltaTime);

		if(!collected){
			timer += Time.deltaTime;
			
			// The test holds while the timer rounds to a multiple of 3, which gives a new target
			// every frame during those windows. For example, any timer from 2.5 to 3.5 rounds to
			// 3.
			if(Mathf.RoundToInt(timer)%3 == 0 && !collected){
				if(timer < 6){
					// Integer Random.Range excludes its maximum, so x runs from -4 to 3 and y from
					// -5 to 4.
					randPos = new Vector3(Random.Range(-4, 4), Random.Range(-5, 5), 0);
				}else{
					// After six seconds, the target lies below the screen, so the pickup leaves.
					randPos = new Vector3(0, -7, 0);
				}
			}
		}else{
			// Slerp clamps its factor to 0 to 1, so the negative speed stops the slerp step. This
			// Translate then moves the pickup down at 4 units per second.
			myTransform.Translate(Vector3.up*moveSpeed*Time.deltaTime);
		}


	}

	void OnTriggerEnter2D(Collider2D col){
		if(col.gameObject.tag=="Player"){
			sfx_source.Play();
			Instantiate(effect, col.transform.position, Quaternion.identity);
			col.GetComponent<player>().AddHealth(2);
			Destroy(gameObject.GetComponent<CircleCollider2D>());
			Destroy(gameObject, 3f);
			randPos = new Vector3(0, -7, 0);
			moveSpeed = -4;
			collected = true;
		}
	}
}
