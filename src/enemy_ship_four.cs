/*
 * Runs an enemy ship that first waits for its private pool of 200 bullets to fill. It then eases
 * down to a stop point and fires rotating rings of slow bullets, each of which splits into three
 * more once it speeds up. When its lifetime runs out it flies upward and deactivates itself. Start
 * launches the PoolBullets coroutine, and Update neither moves nor fires until that coroutine sets
 * pooledBullets. Player bullets hurt it only on some hits; at zero health it plays its death
 * effects, awards score and starts the same three-second countdown used when it leaves the screen.
 */
using UnityEngine;
using System.Collections;

public class enemy_ship_four : MonoBehaviour {

	public GameObject bulletObject;
	public GameObject explosion;
	public GameObject laserShooter;
	/// <summary>
	/// Private bullet pool filled one instance per frame by PoolBullets; SetBullet cycles through
	/// it by index.
	/// </summary>
	private GameObject[] bullet;
	public GameObject[] hit;
	public GameObject[] powerUp;
	/// <summary>
	/// Index of the pool slot used last; SetBullet advances it before use, so slot 1 is filled
	/// first and slot 0 only after wrapping past 199.
	/// </summary>
	private int bulletCount;
	private Transform myTransform;
	private int health;
	private int phase;
	private int loopCount;
	private Vector3 movePos;
	private float shootTimer;
	private float lifeTimer;
	private bool isDead;
	private bool pooledBullets;
	private float deathCounter;
	private int gameDifficulty;
	private float ringAngle;
	public AudioSource deathSound;
	public AudioSource shootSound;
	public AudioClip playerShootHit;
	private AudioSource playerShootHitSource;
	private GameObject player;
	public GameObject powerParticle;
	public GameObject shootParticle;
	public GameObject scoreParticle;
	private int temp_score;

	// Use this for initialization
	void Start () {
	
		myTransform = gameObject.transform;
		pooledBullets = false;

		playerShootHitSource = gameObject.AddComponent<AudioSource> ();
		playerShootHitSource.clip = playerShootHit;

		//creating the bullets
		bullet = new GameObject[200];
		bulletCount = 0;
		StopCoroutine ("PoolBullets");
		StartCoroutine ("PoolBullets");

		phase = 0;
		shootTimer = 0.0f;
		// The int overload of Random.Range excludes its maximum, so the lifetime is a whole number
		// from 5 to 9 seconds.
		lifeTimer = Random.Range (5, 10);
		loopCount = 0;
		health = 25;
		ringAngle = 0;
		// Stop point 3 units below the spawn position, which the ship eases toward.
		movePos = new Vector3 (myTransform.position.x, myTransform.position.y - 3.0f, 0.0f);
		isDead = false;
		deathCounter = 3.0f;

		player = GameObject.FindGameObjectWithTag ("Player");
		gameDifficulty = (GameObject.FindGameObjectWithTag ("LevelSwitcher").GetComponent<game_difficulty> ()).GetDifficulty ();
	}
	
	// Update is called once per frame
	void Update () {
	
		if (!isDead && pooledBullets) {

			// A ship taken again from the pool stops 3 units below the spot the level has just
			// moved it to.
			if (phase == -1) {
				movePos = new Vector3 (myTransform.position.x, myTransform.position.y - 3.0f, 0.0f);
				phase = 0;
			}

			//move and shoot
			shootTimer -= Time.deltaTime;
			lifeTimer -= Time.deltaTime;
			// Lerp covers a fixed fraction of the remaining distance each frame, so the ship slows
			// as it nears movePos.
			myTransform.position = Vector3.Lerp (myTransform.position, movePos, 2.5f * Time.deltaTime);

			if (lifeTimer <= 0) {
				// Leaving target: a whole-number x from -4 to 3 and y 8, above the height at which
				// the ship counts as gone.
				movePos = new Vector3 (Random.Range (-4, 4), 8.0f, 0.0f);
			}

			// Reaching y 7 on the way to 8 ends the ship with no score or effects; the countdown
			// below then deactivates it.
			if(myTransform.position.y >= 7)
			{
				isDead = true;
			}

			switch (phase) {
			
			// Firing and splitting happen only once the ship is within 0.5 above movePos; while
			// leaving, movePos.y is 8, so it keeps firing until it reaches y 7.
			case 0:

				//stop and shoot
				if(myTransform.position.y < movePos.y + 0.5f)
				{

					//shoot while stopped
					if(shootTimer <= 0.0f)
					{

						// Each volley is one evenly spaced ring: 4 bullets 90 degrees apart on
						// easy, 5 at 72 on normal, 6 at 60 on hard, all type 7 starting at speed
						// 0.
						if(gameDifficulty == 0)
						{
							for(int g = 0; g < 4; g+=1)
							{	

								SetBullet(myTransform.position, ringAngle + g * 90, 0.0f, 7);
							}
						}

						if(gameDifficulty == 1)
						{
							for(int g = 0; g < 5; g+=1)
							{	
								SetBullet(myTransform.position, ringAngle + g * 72, 0.0f, 7);
							}
						}

						if(gameDifficulty == 2)
						{
							for(int g = 0; g < 6; g+=1)
							{	
								SetBullet(myTransform.position, ringAngle + g * 60, 0.0f, 7);
							}
						}

						// For a non-negative loopCount, loopCount % 4 is 0 to 3, so three volleys
						// wait 1 second and every fourth waits 0.25; for example loopCount 3 gives
						// 0.25.
						if((loopCount % 4) >= -2 && (loopCount % 4) <= 2)
						{
							shootTimer = 1.0f;	
						}else{

							shootTimer = 0.25f;	
						}

						// Offsets each ring 25 degrees from the one before.
						ringAngle += 25;
						loopCount += 1;
					}

					// This scan runs only inside the stop-point branch, so type-7 bullets stop
					// speeding up while the ship is still descending.
					for(int i = 0; i < 200; i+=1){
						
						//accelerate and generate bullets
						if(bullet[i].activeSelf && bullet[i].GetComponent<bullet>().GetBulletType() == 7)
						{
							
							// Speed grows by 5 per second, so a type-7 bullet reaches 1.5 after
							// about 0.3 seconds.
							bullet[i].GetComponent<bullet>().AddSpeed(5.0f * Time.deltaTime);
							
							//add new bullets
							if(bullet[i].GetComponent<bullet>().GetSpeed() >= 1.50f)
							{
								// Switching to type 8 means the bullet is never picked up by this
								// scan again, so it splits only once; the 90 degree turn sets the
								// heading the new bullets start from.
								bullet[i].GetComponent<bullet>().SetBulletType(8);
								bullet[i].GetComponent<bullet>().SetSpeed(1.50f);
								bullet[i].transform.localEulerAngles += new Vector3(0.0f, 0.0f, 90.0f);
								for(int j = 0; j < 3; j+=1){
									
									if(gameDifficulty != 2){
										// Three type-8 bullets at 0, 15 and 30 degrees from the
										// turned heading, so each ring bullet becomes four and a
										// hard ring of 6 ends as 24; hard adds up to 5 degrees of
										// random spread.
										SetBullet(bullet[i].transform.position, bullet[i].transform.localEulerAngles.z + j * 15, 1.5f, 8);
									}else{
										SetBullet(bullet[i].transform.position, bullet[i].transform.localEulerAngles.z + j * 15 + Random.Range(-5.0f, 5.0f), 1.5f, 8);
									}
									
								}
							}
						}
					}
					
	
				}

				break;

			case 1:

				break;

			//nothing	
			default:
				
				break;
			}

		}

		//check to destroy self
		if (isDead) {
			// Counts down only after isDead is set, by a fatal hit or by leaving; at zero the
			// object is deactivated.
			deathCounter -= Time.deltaTime;
			
		}

		if (deathCounter <= 0) {
			gameObject.SetActive(false);
		}

	}

	void OnTriggerEnter2D(Collider2D col){

		if (col.gameObject.tag == "PlayerBullet") {

			int r = Random.Range (0, 10);
			// Every player bullet that touches the ship is moved to this fixed spot, whether or
			// not it deals damage.
			col.transform.position = new Vector3 (-3.5f, 5.5f, 0.0f);

			// r runs 0 to 9, so only 8 and 9 pass: 2 hits in 10 deal damage.
			if(r > 7)
			{

				health -= col.GetComponent<bullet>().GetDamage();
			    playerShootHitSource.Play ();

			    if(health <= 0)
			    {


					// Stopping the running shake first keeps two shakes from moving the camera at
					// once.
					StopCoroutine("ShakeCamera");
					StartCoroutine("ShakeCamera");
					myTransform.FindChild("Torch_1").gameObject.SetActive(false);
					myTransform.FindChild("Torch_2").gameObject.SetActive(false);

					int r2 = Random.Range(0, 100);
						
					// r2 runs 0 to 99, so 19 values in 100 drop one of the first three power-ups.
					if(r2 > 80){
						Instantiate(powerUp[Random.Range(0, 3)], myTransform.position, Quaternion.identity);
					}

					Instantiate(explosion, myTransform.position, Quaternion.identity);

					for(int i = 0; i < 3; i+=1)
					{
						Instantiate(powerParticle, myTransform.position + new Vector3(Random.Range(-0.5f, 0.5f),Random.Range(-0.5f, 0.5f) , 0.0f), Quaternion.identity);
					}
				 	
					// Hiding the sprite and collider leaves the object active so the death sound
					// and countdown can finish.
					gameObject.GetComponent<SpriteRenderer> ().enabled = false;
					gameObject.GetComponent<BoxCollider2D> ().enabled = false;
					deathSound.Play();
					AddPlayerScore();
					isDead = true;
				}

				// Checked after the death block, so a fatal hit spawns no hit effect.
				if(health > 0)
				{
					Instantiate (hit [Random.Range (0, 3)], myTransform.position, Quaternion.identity);

				}

			}
		}

	}

	public void SetHealth(int amount)
	{
		health = amount;
	}

	public void Reset()
	{
		isDead = false;
		deathCounter = 3.0f;
		// Unlike Start, Reset sets health to 5. The level moves the ship after this call, so
		// Update sets movePos from the new spot (phase -1).
		ringAngle = 180.0f;
		// shootTimer and loopCount keep their last values across Reset.
		lifeTimer = Random.Range (5, 10);
		phase = -1;
		gameObject.GetComponent<SpriteRenderer> ().enabled = true;
		gameObject.GetComponent<BoxCollider2D> ().enabled = true;
		transform.FindChild("Torch_1").gameObject.SetActive(true);
		transform.FindChild("Torch_2").gameObject.SetActive(true);
		SetHealth (5);
	}

	/// <summary>
	/// A random whole number from 100 to 299; the same value goes to the player and to the spawned
	/// score text.
	/// </summary>
	private void AddPlayerScore()
	{
		temp_score = Random.Range (100, 300);

		player.GetComponent<player> ().AddScore (temp_score);

		//spawn the score particle
		GameObject s = Instantiate(scoreParticle, myTransform.position, Quaternion.identity) as GameObject;
		s.GetComponent<score_text_fade>().SetScore(temp_score);
	}

	private void SetBullet(Vector3 pos, float rot, float speed, int type)
	{
		// Slots are reused in strict rotation, including slots whose bullet is still active.
		bulletCount += 1;

		if (bulletCount > 199) {
			bulletCount = 0;
		}
		
		bullet [bulletCount].SetActive (true);
		bullet [bulletCount].transform.position = pos;
		bullet [bulletCount].transform.localEulerAngles = new Vector3 (0.0f, 0.0f, rot);
		bullet [bulletCount].GetComponent<bullet> ().SetSpeed (speed);
		bullet [bulletCount].GetComponent<bullet> ().SetBulletType (type);
		bullet [bulletCount].transform.localScale = new Vector3 (1.0f, 1.0f, 1.0f);
	}

	/// <summary>
	/// Same as the overload above, but with a caller-chosen scale.
	/// </summary>
	private void SetBullet(Vector3 pos, float rot, float speed, int type, Vector3 scale)
	{
		bulletCount += 1;
		
		if (bulletCount > 199) {
			bulletCount = 0;
		}
		
		bullet [bulletCount].SetActive (true);
		bullet [bulletCount].transform.position = pos;
		bullet [bulletCount].transform.localEulerAngles = new Vector3 (0.0f, 0.0f, rot);
		bullet [bulletCount].GetComponent<bullet> ().SetSpeed (speed);
		bullet [bulletCount].GetComponent<bullet> ().SetBulletType (type);
		bullet [bulletCount].transform.localScale = scale;
	}

	/// <summary>
	/// Aims from pos_2 toward pos_1: side_c is their vertical gap and side_a their horizontal gap,
	/// so the base angle is atan(horizontal/vertical) in degrees, with 3.1415 for pi. It becomes
	/// 180 minus that when pos_1 is lower and is negated when pos_1 is further right. Example:
	/// pos_1 (1,-1) and pos_2 (0,0) give 45, then 135, then -135. With no vertical gap, the float
	/// division gives infinity and Atan returns 90 degrees.
	/// </summary>
	private float RotateToPoint(Vector3 pos_1, Vector3 pos_2){
		
		float x_1 = pos_1.x;
		float x_2 = pos_2.x;
		float y_1 = pos_1.y;
		float y_2 = pos_2.y;
		
		float x_3 = pos_1.x;
		float y_3 = pos_2.y;
		
		float side_c = Mathf.Sqrt(Mathf.Pow(x_3-x_1, 2.0f) + Mathf.Pow(y_3-y_1, 2.0f));
		float side_a = Mathf.Sqrt(Mathf.Pow(x_3-x_2, 2.0f) + Mathf.Pow(y_3-y_2, 2.0f));
		
		
		float angle = Mathf.Atan(side_a/side_c);
		angle = angle * 180.0f;
		angle = angle/3.1415f;
		
		if (y_1 < y_2) {
			angle = 180.0f - angle;
		}
		
		if(x_1 > x_2)
		{
			angle = angle * -1;
		}
		
		
		return angle;
	}
	
	private IEnumerator ShakeCamera()
	{
		// Shakes for 25 frames with offsets up to 0.1 each way, then sets the camera to (0,0,-10).
		for(int i = 0; i < 25; i+= 1)
		{
			Camera.main.transform.position = new Vector3(Random.Range(-0.1f, 0.1f), Random.Range(-0.1f, 0.1f), -10);
			
			yield return null;
		}
		Camera.main.transform.position = new Vector3(0,0, -10);
		
	}

	//pool all the bullets in the scene
	private IEnumerator PoolBullets(){
		
		// Creating one bullet per frame spreads the cost over 200 frames; each starts inactive,
		// off-screen and parented to the BulletHolder object.
		for (int i = 0; i < 200; i+= 1) {
			bullet[i] = Instantiate (bulletObject, new Vector3(-100.0f, -100.0f, 0.0f), Quaternion.identity) as GameObject;
			bullet[i].transform.parent = GameObject.FindGameObjectWithTag("BulletHolder").transform;
			bullet[i].SetActive (false);
			
			yield return null;
		}
		// Update starts moving and firing only once this flag is set.
		pooledBullets = true;
	}

}
