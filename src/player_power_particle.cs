/*
 * A dropped pickup that randomly becomes a power or a health item, rises briefly, then falls
 * faster and faster, and homes in on the player when close. It freezes while the GameLogic
 * object's pause_system reports paused. Within 0.5 units it is collected once: power adds 1 power,
 * the health sprite adds 100 to 299 score, and the object is hidden and destroyed a second later.
 * Uncollected pickups are destroyed after 10 seconds.
 */
using UnityEngine;

public class player_power_particle : MonoBehaviour
{
	public Sprite powerSprite, healthSprite;
	
	private Transform myTransform;
	private Transform player;
	private GameObject gameLogic;
	private float moveSpeed, fallRatio;

	public AudioClip collectClip;
	public GameObject collectEffect;
	private AudioSource collectSource;

	private bool collected;

	private int type;
	// Use this for initialization
	void Start ()
	{
		myTransform = gameObject.transform;
		player = GameObject.FindGameObjectWithTag("Player").transform;
		moveSpeed = Random.Range(1f,2f);
		fallRatio = Random.Range(1f,3f);

		gameLogic = GameObject.FindGameObjectWithTag("GameLogic");

		collectSource = gameObject.AddComponent<AudioSource>();
		collectSource.clip = collectClip;
		collected = false;

		type = Random.Range(0,2);
		if (type == 0)
		{
			myTransform.GetComponent<SpriteRenderer>().sprite = powerSprite;
		}
		if (type == 1)
		{
			myTransform.GetComponent<SpriteRenderer>().sprite = healthSprite;
		}
		//destroy after ten seconds
		Destroy(gameObject, 10);
	}
	
	// Update is called once per frame
	void Update ()
	{
		if (!collected)
		{
			if (!gameLogic.GetComponent<pause_system>().GetPaused())
			{
				//falling down with acceleration
				if (moveSpeed > -3)
				{
					// Speed starts at 1 to 2 upward and drops by fallRatio each second, stopping
					// once it reaches -3 or below.
					moveSpeed -= fallRatio*Time.deltaTime;
				}
				
				//calculate distance from player
				//if near go to player
				float distToPlayer = Mathf.Sqrt(Mathf.Pow(player.position.x-myTransform.position.x,2)
				                                + Mathf.Pow(player.position.y-myTransform.position.y,2));
				// Between 0.5 and 1.5 units away it is pulled toward the player instead of
				// falling.
				if (distToPlayer < 1.5f)
				{
					//lerp to player position
					myTransform.position = Vector3.Lerp(myTransform.position, player.position, 3*Time.deltaTime);
				}
				else
				{
					//move down
					myTransform.Translate(Vector3.up*moveSpeed*Time.deltaTime);
				}
				if (distToPlayer < 0.5f)
				{
					Instantiate(collectEffect, myTransform.position, Quaternion.identity);
					collectSource.Play();
					//reset player power if power up
					if (type == 0)
					{
						player.GetComponent<player>().AddPower(1);
					}
					if (type == 1)
					{
						player.GetComponent<player>().AddScore(Random.Range(100,300));
					}

					//hide the item
					myTransform.GetComponent<SpriteRenderer>().enabled = false;
					Destroy(gameObject, 1);
					collected = true;
				}
			}
		}
	}
}
