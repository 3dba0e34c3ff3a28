/*
 * Runs a five-stage boss fight. Start sets up the boss and its lasers, fills a 250-bullet pool one
 * bullet per frame and starts an intro dialogue. Update moves the boss and fires only once the
 * pool is full and the dialogue has closed. Each stage fires patterns from three muzzle points
 * through the SetBullet overloads, which hand out pool slots in ring order, and then steers
 * bullets already in flight according to their type. A stage ends when GetHealthPct falls to its
 * threshold (80, 60, 40, 20, then 0 percent); that clears the screen with ClearBullets and sets up
 * the next stage, while OnTriggerEnter2D applies player hits and runs the death sequence that
 * Update finishes three seconds later.
 */
using UnityEngine;
using System.Collections;

public class boss_three : MonoBehaviour 
{	
	/*= Some Variables =*/
	
	public GameObject bulletObject;
	public GameObject explosion;
	public GameObject miniExplosion;
	public GameObject shockwave;
	public GameObject invertScreen;
	/// <summary>
	/// Picked with Random.Range(0, 3), which returns indices 0 to 2, so this array needs at least
	/// three entries; the same holds for powerUp.
	/// </summary>
	public GameObject[] hit;
	public GameObject[] powerUp;
	
	/// <summary>
	/// Bullet pool of 250 slots, filled by PoolBullets. Entries are null until that coroutine
	/// reaches them, which is why Update and the hit handler wait for pooledBullets.
	/// </summary>
	GameObject[] bullet;
    /// <summary>
    /// Slot most recently handed out by SetBullet. It is incremented before use, so the first shot
    /// takes slot 1 and slot 0 is reused only after the index wraps.
    /// </summary>
    int bulletCount;
    Transform myTransform;
    
    /// <summary>
    /// Stage changes read this as a percentage of maxHealth through GetHealthPct.
    /// </summary>
    public float health;
    public float maxHealth;
    
    /// <summary>
    /// Current attack stage, 0 to 5, selected by the switch in Update.
    /// </summary>
    private int phase;
    /// <summary>
    /// Volleys fired in the current stage; patterns use its remainder (every third, ninth or tenth
    /// volley) to space out heavier shots.
    /// </summary>
    private int loopCount;
    /// <summary>
    /// Seconds left until the next volley; each stage reloads it with 0.1 or 0.5 after firing.
    /// </summary>
    private float shootTimer;
    /// <summary>
    /// Point the boss eases toward every frame; stage changes and phase 3 and 4 patterns overwrite
    /// it.
    /// </summary>
    private Vector3 movePos;
    private int gameDifficulty;
    /// <summary>
    /// Lerp factor per second used in Update's easing step.
    /// </summary>
    private float moveSpeed;
    
    private bool isDead;
    private bool pooledBullets;
    /// <summary>
    /// Seconds the boss stays enabled after dying before Update switches it off.
    /// </summary>
    private float deathCounter;
    
    public AudioSource deathSound;
    public AudioSource shootSound;
    public AudioSource laserSound;
    public AudioClip playerShootHit;
    public AudioClip finalDeathExplosion;
    
    private AudioSource playerShootHitSource;
    private AudioSource finalDeathExplosionSource;
    
    GameObject player;
    
    public GameObject powerParticle;
    public GameObject shootParticle;
    public GameObject scoreParticle;
    
    /// <summary>
    /// Angle of the blue lasers in phases 1 to 3, and the spin offset of the radial rings in phase
    /// 4.
    /// </summary>
    float temp_1;
    /// <summary>
    /// Opening angle of the red lasers during phase 0.
    /// </summary>
    float temp_angle;
    
    /// <summary>
    /// Point on the bottom row where phase 3 blasts go off.
    /// </summary>
    Vector3 rand_pos;
    
    public GameObject blueLaser;
    public GameObject redLaser;
    
    /// <summary>
    /// Two laser objects per colour, index 0 on the left muzzle and 1 on the right.
    /// </summary>
    GameObject[] blueLaser_go;
    GameObject[] redLaser_go;
    
    /// <summary>
    /// The "Laser Line" child of each laser; only these transforms are rotated by the stages.
    /// </summary>
    Transform[] blueLaser_tf;
    Transform[] redLaser_tf;
    
    /*= Dialogue Variables/Components =*/
    public GUIText dialogueText;
    public GameObject dialogueBackground;
	/// <summary>
	/// Lines already advanced past in the dialogue; reaching 3 closes it.
	/// </summary>
	int dialogueCounter;
	/// <summary>
	/// True while the intro runs; it blocks both the attack stages and damage.
	/// </summary>
	bool showDialogue;
    
    void Start()
    {
        myTransform = gameObject.transform;
        
        // Each extra clip gets its own AudioSource added at runtime, since an AudioSource holds
        // one clip at a time.
        playerShootHitSource = gameObject.AddComponent<AudioSource>();
        playerShootHitSource.clip = playerShootHit;
        
        finalDeathExplosionSource = gameObject.AddComponent<AudioSource>();
        finalDeathExplosionSource.clip = finalDeathExplosion;
        
        /*= Initiate Dialogue =*/
        dialogueText.text = "As we approach our\nneighboring planet,";
        dialogueBackground.transform.position = new Vector3(0.0f, -2.97f, 0.0f);
        
		dialogueCounter = 0;
		showDialogue = true;
        
        /*= Initiate Bullets =*/
        bullet = new GameObject[250];
		bulletCount = 0;
		// StartCoroutine runs up to the first yield right away, so slot 0 exists after this call
		// and the other 249 slots arrive one per frame. pooledBullets can be cleared after the
		// call because the coroutine sets it only after 250 yields.
		StartCoroutine("PoolBullets");
		pooledBullets = false;
        
        phase = 0;
        shootTimer = 0.0f;
        loopCount = 0;
        movePos = new Vector3(0, 3.0f, 0);
        moveSpeed = 1.0f;
        
        // Needs an object tagged LevelSwitcher carrying game_difficulty. Stage code has branches
        // for 0, 1 and 2 only.
        gameDifficulty = GameObject.FindGameObjectWithTag("LevelSwitcher").GetComponent<game_difficulty>().GetDifficulty();
        // For example, difficulty 2 gives 5250 + 400 = 5650. Setting maxHealth to the same value
        // makes GetHealthPct start at 100.
        health = maxHealth = 5250 + (gameDifficulty * 200);
        isDead = false;
        deathCounter = 3.0f;
        
        player = GameObject.FindGameObjectWithTag("Player");
        
        laserSound.Play ();
        
        /*= Laser Initialization =*/
        temp_angle = 0;
        
        // Clears the field. Every other Enemy-tagged object except one named "Boss 3" is
        // deactivated with a small explosion; the same sweep runs again on death.
        GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
		 for (int i = 0; i < enemies.Length; i++)
		 {
		 	if (enemies[i].name != "Boss 3")
		 	{
		 		enemies[i].SetActive (false);
				Instantiate (miniExplosion, enemies[i].transform.position, 
					Quaternion.identity);
		 	}
		 }
        
        blueLaser_go = new GameObject[2];
        redLaser_go = new GameObject[2];
        
        blueLaser_tf = new Transform[2];
        redLaser_tf = new Transform[2];
        
        // Red lasers go at x offsets -1.22 and 1.23 (that is, -1.22 + 2.45), the same two muzzles
        // the stages fire from. Parenting keeps them attached as the boss moves.
        for (int i = 0; i < 2; i++)
        {
	        redLaser_go[i] = Instantiate (redLaser,
	        	myTransform.position + new Vector3(-1.22f + (2.45f * i), -0.30f, 0.0f), 
	        	Quaternion.identity) as GameObject;
	        redLaser_go[i].transform.parent = myTransform;
	        
	        // The laser prefab must have a child named "Laser Line"; a missing child leaves a null
	        // here, which the phase 0 rotation would then use.
	        redLaser_tf[i] = redLaser_go[i].transform.FindChild("Laser Line");
	        redLaser_tf[i].localEulerAngles = new Vector3(0, 90f, 0);
        }
        
       
        // Started last, after the text and the showDialogue flag it reads have been set.
        StartCoroutine("Dialogue");
    }
    
    void Update () 
    {
        // The boss does not move, fire or change stage while the pool is still filling (slots may
        // be null), during the dialogue, or after death.
        if (!isDead && pooledBullets && !showDialogue)
        {
        	// Lerp by moveSpeed * deltaTime covers a fixed share of the remaining gap each frame
        	// (about 1.7 percent at 60 fps), so the boss slows as it nears movePos.
        	myTransform.position = Vector3.Lerp (myTransform.position, movePos, moveSpeed * Time.deltaTime);
	        shootTimer -= Time.deltaTime;
	        
	        // Each case fires when shootTimer runs out, updates lasers and pooled bullets every
	        // frame, then checks its health threshold. The threshold block resets what the next
	        // stage relies on.
	        switch (phase)
	        {
	            // Phase 0: aimed shots every 0.1 s plus red lasers sweeping open.
	            case 0:
	                if (shootTimer <= 0.0f)
	                {
	                    if (gameDifficulty == 0)
	                    {
	                        // Only every third volley fires bullets. The scale is loopCount / 5,
	                        // with loopCount at 0, 3, ..., 18, giving 0, 0.6, ..., 3.6, so the
	                        // shots grow through each 21-volley cycle.
	                        if (loopCount % 3 == 0)
	                        {
	                                
	                            SetBullet(myTransform.position + new Vector3(0.0f, -0.6f, 0.0f), 
	                            RotateToPlayer(), 5.0f, 3, new Vector3(loopCount / 5.0f, 
	                            loopCount / 5.0f, 1.0f));
	                        }
	                    }
	                    
	                    else if (gameDifficulty == 1)
	                    {
	                        if (loopCount % 3 == 0)
	                        {
	                            // A fan of five at -30, -15, 0, 15 and 30 degrees around the
	                            // player angle. Difficulties 1 and 2 fire the same fan here.
	                            for (int i = 0; i < 5; i++)
	                            {
	                                SetBullet(myTransform.position + new Vector3(0.0f, -0.6f, 0.0f), 
	                                -30.0f + RotateToPlayer() + (i * 15f), 
	                                5.0f, 3, new Vector3(loopCount / 5.0f, loopCount / 5.0f, 1.0f));
	                            }
	                        }
	                    }
	                    
	                    else if (gameDifficulty == 2)
	                    {
	                    	if (loopCount % 3 == 0)
	                        {
	                            for (int i = 0; i < 5; i++)
	                            {
	                                SetBullet(myTransform.position + new Vector3(0.0f, -0.6f, 0.0f), 
	                                -30.0f + RotateToPlayer() + (i * 15f), 
	                                5.0f, 3, new Vector3(loopCount / 5.0f, loopCount / 5.0f, 1.0f));
	                            }
	                        }
	                    }
	                    
	                    // Sound and the three muzzle particles play on every volley, including
	                    // volleys where the branch fired no bullets.
	                    shootSound.Play();
	                    Instantiate (shootParticle, myTransform.position 
	                    	+ new Vector3(-1.22f, -0.30f, 0.0f) , Quaternion.identity);
	                    Instantiate (shootParticle, myTransform.position 
	                    	+ new Vector3(1.23f, -0.30f, 0.0f) , Quaternion.identity);
	                    Instantiate (shootParticle, myTransform.position 
	                    	+ new Vector3(0.0f, -0.60f, 0.0f) , Quaternion.identity);
	                    
	                    // loopCount runs from 0 to 20 and then starts over.
	                    loopCount ++;
	                    if (loopCount > 20)
	                    {
	                            loopCount = 0;
	                    }
	                    
	                    shootTimer = 0.1f;
	                }         
	                
	                // The red lasers open at 30 degrees per second and stop once past 180, after
	                // about six seconds. Opposite signs swing the two beams in mirror image.
	                if (temp_angle <= 180)
	                {
	                    temp_angle += 30f * Time.deltaTime;
	                }
	                
	                redLaser_tf[0].localEulerAngles = new Vector3(-temp_angle, 90f, 0f);
	                redLaser_tf[1].localEulerAngles = new Vector3(temp_angle, 90f, 0f);
	                
	                // At 80 percent: the bullet sweep restarts (stopping it first means an
	                // unfinished sweep does not keep running beside the new one), one of three
	                // power-ups drops, and the red lasers are swapped for blue ones. The boss then
	                // moves up and phase 1 starts with its laser angle at 270.
	                if (GetHealthPct() <= 80f)
	                {
	                	StopCoroutine("ClearBullets");
	                	StartCoroutine("ClearBullets");
	                	
	                	Instantiate (powerUp[Random.Range(0, 3)], 
	                    	myTransform.position, Quaternion.identity);
	                    		
	            		Instantiate (shockwave, myTransform.position, Quaternion.identity);
	                	
	                    for (int i = 0; i < 2; i++)
				        {
					        
					       // Once phase 0 ends, the red laser transforms are never touched again.
					       Destroy (redLaser_go[i]);
					       
					       blueLaser_go[i] = Instantiate (blueLaser,
			        		myTransform.position + new Vector3(-1.22f + (2.45f * i), -0.30f, 0.0f), 
			        		Quaternion.identity) as GameObject;
					        blueLaser_go[i].transform.parent = myTransform;
					        
					        blueLaser_tf[i] = blueLaser_go[i].transform.FindChild("Laser Line");
				        }
				        laserSound.Play ();
	                    
	                    movePos = new Vector3(0.0f, 2.5f, 0.0f);
	                    loopCount = 0;
	                    // Starting angle of the blue lasers; phase 1 lowers it toward 200.
	                    temp_1 = 270.0f;
	                    
	                    phase = 1;
	                }
	                
	                break;
	                
	            // Phase 1: spreading fans plus centre shots, and blue lasers closing in.
	            case 1:
	                if (shootTimer <= 0.0f)
	                {
	                    if (gameDifficulty == 0)
	                    {
	                        // With the timer at 0.1 s, the loopCount % 10 test passes once per
	                        // second. In that volley, each muzzle fires five type-5 bullets at
	                        // -150 to -210 degrees in steps of 15, at speed 10.
	                        for (int i = 0; i < 2; i ++)
	                        {
	                            if (loopCount % 10 == 0)
	                            {
	                                for (int j = 0; j < 5; j++)
	                                {
	                                    SetBullet(myTransform.position 
	                                    	+ new Vector3((-1.22f + (2.45f * i)), -0.3f, 0.0f),
	                                    	-150 - (15f * j), 10f, 5);
	                                }
	                                
	                                // On difficulty 0 this runs once per muzzle pass, so each
	                                // burst has two bullets from the centre muzzle aimed at the
	                                // player. The aim is taken from the bullet's new position.
	                                SetBullet(myTransform.position + new Vector3(-0.0f, -0.6f, 0.0f), 
	                                true, 3f, 1, new Vector3(2, 2, 1));
	                            }
	                            
	                            
	                        }
	                    }
	                    
	                    else if (gameDifficulty == 1)
	                    {
	                        for (int i = 0; i < 2; i ++)
	                        {
	                            if (loopCount % 10 == 0)
	                            {
	                                for (int j = 0; j < 5; j++)
	                                {
	                                    SetBullet(myTransform.position 
	                                    	+ new Vector3((-1.22f + (2.45f * i)), -0.3f, 0.0f),
	                                    	-150 - (15f * j), 10f, 5);
	                                }
	                                
	                                // Difficulty 1: three per muzzle pass, six per burst, each
	                                // heading 180 degrees plus an integer from -30 to 29.
	                                for (int k = 0; k < 3; k++)
	                                {
	                                    SetBullet(myTransform.position + new Vector3(-0.0f, -0.6f, 0.0f), 
	                                    180 + Random.Range(-30, 30), 3f, 1,
	                                    new Vector3(2, 2, 1));
	                                }
	                            }
	                            
	                            
	                        }
	                    }
	                    
	                    else if (gameDifficulty == 2)
	                    {
	                        for (int i = 0; i < 2; i ++)
	                        {
	                            if (loopCount % 10 == 0)
	                            {
	                                for (int j = 0; j < 5; j++)
	                                {
	                                    SetBullet(myTransform.position 
	                                    	+ new Vector3((-1.22f + (2.45f * i)), -0.3f, 0.0f),
	                                    	-150 - (15f * j), 10f, 5);
	                                }
	                                
	                                // Difficulty 2: six per muzzle pass at 135, 153, ..., 225
	                                // degrees, each shifted by an integer from -10 to 9.
	                                for (int k = 0; k < 6; k++)
	                                {
	                                    SetBullet(myTransform.position + new Vector3(-0.0f, -0.6f, 0.0f), 
	                                    135 + (k * 18f) + Random.Range(-10, 10), 4f, 1, new Vector3(2, 2, 1));
	                                }
	                            }
	                            
	                            
	                        }
	                    }
	                    
	                    shootSound.Play();
	                    Instantiate (shootParticle, myTransform.position 
	                    	+ new Vector3(-1.22f, -0.30f, 0.0f) , Quaternion.identity);
	                    Instantiate (shootParticle, myTransform.position 
	                    	+ new Vector3(1.23f, -0.30f, 0.0f) , Quaternion.identity);
	                    Instantiate (shootParticle, myTransform.position 
	                    	+ new Vector3(0.0f, -0.60f, 0.0f) , Quaternion.identity);
	                    
	                    loopCount ++;
	                    
	                    shootTimer = 0.1f;
	                }
	                
	   				// The blue lasers are mirrored. temp_1 falls from 270 at 50 degrees per second
	   				// until it reaches 200, about 1.4 s later.
	   				blueLaser_tf[0].localEulerAngles = new Vector3(temp_1, 90f, 0f);
	                blueLaser_tf[1].localEulerAngles = new Vector3(-temp_1, 90f, 0);
	                
	                if (temp_1 > 200)
	                {
	                    temp_1 -= 50 * Time.deltaTime;
	                }
	                
	                // Type-5 bullets faster than 2.5 lose 0.25 speed and gain 0.01 scale each
	                // frame. From speed 10 that takes 30 frames and ends at speed 2.5 and scale
	                // 1.3. The steps are per frame rather than per second.
	                for (int i = 0; i < 250; i ++)
	                {
	                    if (bullet[i].GetComponent<bullet>().GetBulletType() == 5 && 
	                    	bullet[i].GetComponent<bullet>().GetSpeed() > 2.5f)
	                    {
	                    	bullet[i].GetComponent<bullet>().AddSpeed(-0.25f);
	                        bullet[i].transform.localScale += new Vector3(0.01f, .01f, 0);
	                    }
	                    
	                }
	                
	                // At 60 percent: same sweep and power-up drop, then the boss moves to height
	                // 3.5 and the lasers start at 200 for phase 2.
	                if (GetHealthPct() <= 60f)
	                {
	                	StopCoroutine("ClearBullets");
	                	StartCoroutine("ClearBullets");
	                	
						laserSound.Play ();
	                	
	                	Instantiate (powerUp[Random.Range(0, 3)], 
	                    	myTransform.position, Quaternion.identity);
	                    		
	            		Instantiate (shockwave, myTransform.position, Quaternion.identity);
	                    
	                    movePos = new Vector3 (0, 3.5f, 0);
	                    loopCount = 0;
	                    temp_1 = 200;
	                    
	                    phase = 2;
	                }
	                
	                break;
	                
	            // Phase 2: stacked shots that slow, home in and then burst.
	            case 2:
	                if (shootTimer <= 0.0f)
	                {   
	                	if (gameDifficulty == 0)
	                	{
	                		// Every 0.5 s, each muzzle stacks ten type-2 bullets at the same
	                		// point, angle 180, speed 6. Difficulties 0 and 1 fire the same
	                		// pattern.
	                		for (int i = 0; i < 2; i++)
	                		{
	                			for (int j = 0; j < 10; j++)
	                			{
	                				SetBullet(myTransform.position 
	                                    	+ new Vector3((-1.22f + (2.45f * i)), -0.3f, 0.0f),
	                                    	180, 6.0f, 2);
	                			}
	                		}
	                	}
	                	
	                	else if (gameDifficulty == 1)
	                	{
	                		for (int i = 0; i < 2; i++)
	                		{
	                			for (int j = 0; j < 10; j++)
	                			{
	                				SetBullet(myTransform.position 
	                                    	+ new Vector3((-1.22f + (2.45f * i)), -0.3f, 0.0f),
	                                    	180, 6.0f, 2);
	                			}
	                		}
	                	}
	                	
	                	else if (gameDifficulty == 2)
	                	{
	                		for (int i = 0; i < 2; i++)
	                		{
	                			for (int j = 0; j < 10; j++)
	                			{
	                				SetBullet(myTransform.position 
	                                    	+ new Vector3((-1.22f + (2.45f * i)), -0.3f, 0.0f),
	                                    	180, 6.5f, 2);
	                			}
	                		}
	                	}
	                	
	                	shootSound.Play();
	                    Instantiate (shootParticle, myTransform.position 
	                    	+ new Vector3(-1.22f, -0.30f, 0.0f) , Quaternion.identity);
	                    Instantiate (shootParticle, myTransform.position 
	                    	+ new Vector3(1.23f, -0.30f, 0.0f) , Quaternion.identity);
	                    
	                    loopCount ++;
	                    
	                    shootTimer = .5f;
	                }
	                
	                // temp_1 drifts from 200 down to 180 at 10 degrees per second.
	                blueLaser_tf[0].localEulerAngles = new Vector3(temp_1, 90f, 0f);
	                blueLaser_tf[1].localEulerAngles = new Vector3(-temp_1, 90f, 0);
	                
	                if (temp_1 > 180)
	                {
	                    temp_1 -= 10 * Time.deltaTime;
	                }
	                
	                // Each frame, type-2 bullets faster than 2 lose 0.1 speed, grow 0.03 and turn
	                // toward the player. From speed 6 that takes about 40 frames, reaching scale
	                // about 2.2. Bullets in one stack share this state, so they convert together.
	                for (int i = 0; i < 250; i ++)
	                {
	                    if (bullet[i].GetComponent<bullet>().GetBulletType() == 2 && 
	                    	bullet[i].GetComponent<bullet>().GetSpeed() > 2.0f)
	                    {
	                        bullet[i].GetComponent<bullet>().AddSpeed(-.1f);
	                        bullet[i].transform.localScale += new Vector3(0.03f, .03f, 0);
	                        bullet[i].transform.localEulerAngles = new Vector3 (0.0f, 0.0f, 
	                        	RotateToPlayer(bullet[i]));
	                    }
	                    
	                    if (bullet[i].GetComponent<bullet>().GetBulletType() == 2 && 
	                    	bullet[i].GetComponent<bullet>().GetSpeed() <= 2.0f)
	                    {
	                    	// Only slots divisible by four spawn a particle and sound, limiting
	                    	// the effects one stack of ten produces.
	                    	if (i % 4 == 0)
	                    	{
	                    		Instantiate (shootParticle, bullet[i].transform.position, 
	                    			Quaternion.identity);
	                    		laserSound.Play();
	                    	}
	                        
	                        // Becoming type 3 takes the bullet out of both checks, so the
	                        // conversion happens once: speed 1 + difficulty, scale 0.5, and a
	                        // random heading from 1 to 359, which scatters the stack.
	                        bullet[i].GetComponent<bullet>().SetBulletType(3);
	                        bullet[i].GetComponent<bullet>().SetSpeed(1 + gameDifficulty);
	                        bullet[i].transform.localScale = new Vector3 (0.5f, 0.5f, 1.0f);
	                        bullet[i].transform.localEulerAngles = new Vector3 (0.0f, 0.0f, 
	                        	Random.Range(1, 360));
	                    }
	                    
	                }
	                
	                // At 40 percent, every type-3 bullet is deactivated at once, on top of the
	                // sweep. loopCount and temp_1 are not reset, so phase 3 begins with the laser
	                // near 180 and the current volley count.
	                if (GetHealthPct() <= 40f)
	                {
	                	StopCoroutine("ClearBullets");
	                	StartCoroutine("ClearBullets");
	                	
						laserSound.Play ();
	                	
	                	Instantiate (powerUp[Random.Range(0, 3)], 
	                    	myTransform.position, Quaternion.identity);
	                    		
	            		Instantiate (shockwave, myTransform.position, Quaternion.identity);
	                    
	                    for (int i = 0; i < 250; i++)
	                    {
	                        if (bullet[i].GetComponent<bullet>().GetBulletType() == 3)
	                        {
	                            bullet[i].SetActive(false);
	                        }
	                    }
	                    
	                    movePos = new Vector3 (0, 4.0f, 0);
	                    phase = 3;
	                }
	                
	                break;
	                
	            // Phase 3: stationary bullet fans, ground blasts that push bullets around, and a
	            // drifting boss.
	            case 3:
	                if (shootTimer <= 0.0f)
	                {
	                	// Every tenth volley (every 5 s at 0.5 s per volley), a new blast point is
	                	// picked on row y = -4 with x from -3.5 to 3.5, and a new horizontal
	                	// target is set at the boss's current height.
	                	if (loopCount % 10 == 0)
	                	{
	                		rand_pos = new Vector3 (Random.Range(-3.5f, 3.5f), -4.0f, 0);
	                		movePos = new Vector3 (Random.Range(-3.5f, 3.5f), myTransform.position.y, 0);
	                	}
	                	
	                	if (gameDifficulty == 0)
	                	{
	                        for (int i = 0; i < 2; i ++)
	                        {
	                            
	                            // Each muzzle leaves five type-5 bullets at 140 to 220 degrees in
	                            // steps of 20, with speed 0. They only move through the speed
	                            // changes applied later in this case.
	                            for (int j = 0; j < 5; j++)
	                            {
	                                SetBullet(myTransform.position  
	                                	+ new Vector3((-1.22f + (2.45f * i)), -0.3f, 0.0f),
	                                	140 + (20 * j), 0.0f, 5);
	                            }
	                            
	                            
	                        }
	                        
	                        if (loopCount % 10 == 0)
	                        {
	                        	Instantiate (explosion, rand_pos,
	                        		Quaternion.identity);
	                        	
	                        	Instantiate (shockwave, rand_pos, 
	                        		Quaternion.identity);
	                        	
	                        	laserSound.Play();
	                        	
	                        	// When a blast goes off, every pooled bullet within 10 units,
	                        	// active or not, is turned to face rand_pos and given speed -1.
	                        	for (int i = 0; i < 250; i++)
	                        	{
	                        		float dist = Vector3.Distance(rand_pos, bullet[i].transform.position);
	                        		
	                        		if(dist < 10.0f)
	                        		{
	                        			bullet[i].transform.localEulerAngles = new Vector3(
	                        				0, 0, RotateToPoint (rand_pos, bullet[i].transform.position));
	                        			bullet[i].GetComponent<bullet>().SetSpeed(-1.0f);
	                        		}
	                        	}
	                        }
	                    }
	                    
	                    else if (gameDifficulty == 1)
	                    {
	                         for (int i = 0; i < 2; i ++)
	                        {
	                            
	                            for (int j = 0; j < 5; j++)
	                            {
	                                SetBullet(myTransform.position  
	                                	+ new Vector3((-1.22f + (2.45f * i)), -0.3f, 0.0f),
	                                	140 + (20 * j), 0.0f, 5);
	                            }
	                            
	                            
	                        }
	                        
	                        if (loopCount % 10 == 0)
	                        {
	                        	Instantiate (explosion, rand_pos,
	                        		Quaternion.identity);
	                        	
	                        	Instantiate (shockwave, rand_pos, 
	                        		Quaternion.identity);
	                        	
	                        	laserSound.Play();
	                        	
	                        	for (int i = 0; i < 250; i++)
	                        	{
	                        		float dist = Vector3.Distance(rand_pos, bullet[i].transform.position);
	                        		
	                        		if(dist < 10.0f)
	                        		{
	                        			bullet[i].transform.localEulerAngles = new Vector3(
	                        				0, 0, RotateToPoint (rand_pos, bullet[i].transform.position));
	                        			// Difficulty 1 gives these bullets -2 instead of -1.
	                        			bullet[i].GetComponent<bullet>().SetSpeed(-2.0f);
	                        		}
	                        	}
	                        }
	                    }
	                    
	                    else if (gameDifficulty == 2)
	                    {
	                         for (int i = 0; i < 2; i ++)
	                        {
	                            
	                            for (int j = 0; j < 5; j++)
	                            {
	                                SetBullet(myTransform.position  
	                                	+ new Vector3((-1.22f + (2.45f * i)), -0.3f, 0.0f),
	                                	140 + (20 * j), 0.0f, 5);
	                                // Difficulty 2 adds a type-4 bullet at speed 0.5 along each of
	                                // the same angles.
	                                SetBullet(myTransform.position  
	                                	+ new Vector3((-1.22f + (2.45f * i)), -0.3f, 0.0f),
	                                	140 + (20 * j), 0.5f, 4);
	                            }
	                            
	                            
	                        }
	                        
	                        if (loopCount % 10 == 0)
	                        {
	                        	Instantiate (explosion, rand_pos,
	                        		Quaternion.identity);
	                        	
	                        	Instantiate (shockwave, rand_pos, 
	                        		Quaternion.identity);
	                        	
	                        	laserSound.Play();
	                        	
	                        	for (int i = 0; i < 250; i++)
	                        	{
	                        		float dist = Vector3.Distance(rand_pos, bullet[i].transform.position);
	                        		
	                        		if(dist < 10.0f)
	                        		{
	                        			bullet[i].transform.localEulerAngles = new Vector3(
	                        				0, 0, RotateToPoint (rand_pos, bullet[i].transform.position));
	                        			bullet[i].GetComponent<bullet>().SetSpeed(-1.0f);
	                        		}
	                        	}
	                        }
	                    }
	                    
	                    // Counted after the pattern, so the % 10 checks above saw the earlier
	                    // value.
	                    loopCount ++;
	                    
	                    shootSound.Play();
	                    Instantiate (shootParticle, myTransform.position 
	                    	+ new Vector3(-1.22f, -0.30f, 0.0f) , Quaternion.identity);
	                    Instantiate (shootParticle, myTransform.position 
	                    	+ new Vector3(1.23f, -0.30f, 0.0f) , Quaternion.identity);
	                    shootTimer = .5f;
	                }
	                
	                // While loopCount is a multiple of 9 (one 0.5 s window), every pooled bullet
	                // loses 1 speed per second. The loop below also adds 0.05 per frame to every
	                // active bullet on every frame.
	                if (loopCount % 9 == 0)
	                {
	                	for (int i = 0; i < 250; i++)
	                	{
	                		bullet[i].GetComponent<bullet>().AddSpeed(-1.0f * Time.deltaTime);
	                	}
	                }
	                
	                blueLaser_tf[0].localEulerAngles = new Vector3(temp_1, 90f, 0f);
	                blueLaser_tf[1].localEulerAngles = new Vector3(-temp_1, 90f, 0);
	                
	                // The lasers swing out to 230 at 50 degrees per second.
	                if (temp_1 < 230)
	                {
	                    temp_1 += 50 * Time.deltaTime;
	                }
	                
	                for (int i = 0; i < 250; i++)
	                {
	                	if (bullet[i].activeSelf)
	                	{
	                		bullet[i].GetComponent<bullet>().AddSpeed(0.05f);
	                	}
	                }
	                
	                // At 20 percent: loopCount and the ring spin offset are reset, and the boss
	                // moves to (0, 3) for phase 4.
	                if (GetHealthPct() <= 20f)
	                {
	                	StopCoroutine("ClearBullets");
	                	StartCoroutine("ClearBullets");
	                	
						laserSound.Play ();
	                	
	                	Instantiate (powerUp[Random.Range(0, 3)], 
	                    	myTransform.position, Quaternion.identity);
	                    		
	            		Instantiate (shockwave, myTransform.position, Quaternion.identity);
	                    
	                    loopCount = 0;
	                    temp_1 = 0;
	                    
	                    movePos = new Vector3 (0, 3, 0);
	                    
	                    phase = 4;
	                }
	                break;
	                
	            // Phase 4: spinning five-point rings every 0.1 s.
	            case 4:
	                if (shootTimer <= 0.0f)
	                {
	                    if (gameDifficulty == 0)
	                    {
	                        // Each muzzle fires five type-11 bullets 72 degrees apart (temp_1 + 0,
	                        // 72, 144, 216, 288), stretched to scale (0.25, 2, 1).
	                        for (int i = 0; i < 2; i++)
	                        {
	                            for (int j = 0; j < 5; j++)
	                            {
	                                SetBullet (myTransform.position + new Vector3 ((-1.22f + (2.45f * i)), -0.3f, 0.0f),
	                                temp_1 + (j * 72), 3.50f, 11, new Vector3 (0.25f, 2f, 1f));
	                            }
	                        }
	                        
	                        // The ring advances by 15 * sin(0.25 * Time.time) per volley, so the
	                        // spin slows, stops and reverses as game time passes. For example, at
	                        // Time.time 10, sin(2.5) is about 0.6, a step of 9 degrees.
	                        temp_1 += 15 * Mathf.Sin (0.25f * Time.time);
	                    }
	                    
	                    else if (gameDifficulty == 1)
	                    {
	                        for (int i = 0; i < 2; i++)
	                        {
	                            for (int j = 0; j < 5; j++)
	                            {
	                                SetBullet (myTransform.position + new Vector3 ((-1.22f + (2.45f * i)), -0.3f, 0.0f),
	                                temp_1 + (j * 72), 4.0f, 11, new Vector3 (0.25f, 2f, 1f));
	                            }
	                        }
	                        
	                        // Same ring on difficulty 1, a little faster, with a slower-changing
	                        // sine.
	                        temp_1 += 15 * Mathf.Sin (0.1f * Time.time);
	                    }
	                    
	                    else if (gameDifficulty == 2)
	                    {
	                         // Difficulty 2 moves every tenth volley (once per second) to x from
	                         // -3 to 3 and y from 2 to 3.5. It also fires wider bullets and turns
	                         // the ring by a smaller step.
	                         if (loopCount % 10 == 0)
				             {
				             	movePos = new Vector3 (Random.Range(-3f, 3f), 
				             		Random.Range(2, 3.5f), 0);
				             }
	                        for (int i = 0; i < 2; i++)
	                        {
	                            for (int j = 0; j < 5; j++)
	                            {
	                                SetBullet (myTransform.position + new Vector3 ((-1.22f + (2.45f * i)), -0.3f, 0.0f),
	                                temp_1 + (j * 72), 4.50f, 11, new Vector3 (0.5f, 2f, 1f));
	                            }
	                        }
	                        
	                        temp_1 += 5 * Mathf.Sin (0.1f * Time.time);
	                    }
	                    
	                    shootSound.Play();
	                    Instantiate (shootParticle, myTransform.position 
	                    	+ new Vector3(-1.22f, -0.30f, 0.0f) , Quaternion.identity);
	                    Instantiate (shootParticle, myTransform.position 
	                    	+ new Vector3(1.23f, -0.30f, 0.0f) , Quaternion.identity);
	                    
	                    loopCount ++;
	                    
	                    shootTimer = .1f;
	                }
	                
	                // At 0 percent: a shockwave, then phase 5, which does nothing. The death
	                // sequence itself runs in OnTriggerEnter2D.
	                if (GetHealthPct() <= 0.0f)
	                {   
	                	Instantiate (shockwave, myTransform.position, Quaternion.identity);
	                    phase = 5;
	                }
	                break;
	                
	            case 5:
					break;
					
				default:
					break;
	        }
        }
        
        // The countdown runs only after death, and deathCounter starts at 3 s.
        if (isDead && pooledBullets)
        {
            deathCounter -= Time.deltaTime;
        }
        
        // Resets the camera (undoing any shake still in progress) and deactivates the boss, which
        // stops Update.
        if (deathCounter <= 0)
        {
            Camera.main.transform.position = new Vector3(0, 0, -10);
            gameObject.SetActive(false);
        }
    }
    
    void OnTriggerEnter2D (Collider2D col)
	{
		// Hits are ignored while the dialogue shows or the pool is still filling.
		if (col.gameObject.tag == "PlayerBullet" && !showDialogue && pooledBullets)
		{
			int damageChance = Random.Range(0,10);
		   	// Every counted player bullet is moved to (-3.5, 5.5), even when it deals no damage.
		   	col.transform.position = new Vector3(-3.5f, 5.5f);
		  	
		  	// Random.Range(0, 10) returns integers 0 to 9, and values 4 to 9 pass, so 60 percent
		  	// of hits deal damage.
		  	if (damageChance > 3)
		   	{
				health -= col.GetComponent<bullet>().GetDamage();
				int hitMax = Random.Range(0,10);
				
				// Only a roll of 9 passes, so the hit sound plays on 10 percent of damaging hits.
				if (hitMax > 8)
				{
					playerShootHitSource.Play();
				}
				
				
				// Death sequence: camera shake, a final bullet sweep, explosion, four
				// inverted-screen effects 2 units out, three power particles within 0.5 units,
				// hidden sprite, other enemies cleared, and a score award. Disabling the collider
				// keeps further triggers from reaching this method, and isDead stops the stages
				// and starts the countdown.
				if (health <=0)
				{
					StartCoroutine("ShakeCamera");
					StopCoroutine("ClearBullets");
                	StartCoroutine("ClearBullets");
                	finalDeathExplosionSource.Play();
					Instantiate (explosion, myTransform.position, Quaternion.identity);
					
					Instantiate (invertScreen, myTransform.position + new Vector3(2.0f, 0.0f), 
						Quaternion.identity);
					Instantiate (invertScreen, myTransform.position + new Vector3(-2.0f, 0.0f), 
						Quaternion.identity);
					Instantiate (invertScreen, myTransform.position + new Vector3(0.0f, 2.0f), 
						Quaternion.identity);
					Instantiate (invertScreen, myTransform.position + new Vector3(0.0f, -2.0f), 
						Quaternion.identity);
					
					for (int i = 0; i < 3; i++)
					{
						Instantiate(powerParticle, myTransform.position + 
									new Vector3(Random.Range (-0.5f, 0.5f), 
												Random.Range (-0.5f, 0.5f), 0),
									Quaternion.identity);
					}
					
					gameObject.GetComponent<SpriteRenderer>().enabled = false;
					gameObject.GetComponent<BoxCollider2D>().enabled = false;
					deathSound.Play();
					
					 GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
					 for (int i = 0; i < enemies.Length; i++)
					 {
					 	if (enemies[i].name != "Boss 3")
					 	{
					 		enemies[i].SetActive (false);
							Instantiate (miniExplosion, enemies[i].transform.position, 
								Quaternion.identity);
					 	}
					 }		
					 
					AddPlayerScore();			
					
					 isDead = true;
				}
				
				if (health > 0)
				{
					// While the boss survives, a roll of 9 (10 percent) spawns one of the first
					// three hit effects within 1 unit of the centre, at z 1.
					int hit_unlikely = Random.Range (0, 10);
				
					if (hit_unlikely >= 9)
					{
						Instantiate (hit[Random.Range (0, 3)], 
							myTransform.position + new Vector3(Random.Range(-1.0f, 1.0f), Random.Range(-1.0f, 1.0f), 1), 
							Quaternion.identity);
					}
				}
				
				
			}
		}
	}
	
	/// <summary>
	/// Overwrites health without clamping. The death sequence still runs only from a hit.
	/// </summary>
	public void SetHealth (int amount)
	{ 
		health = amount;
	}
	
	/// <summary>
	/// For example, 4520 of 5650 gives 80, which ends phase 0. After an overkill hit the result is
	/// negative.
	/// </summary>
	public float GetHealthPct ()
	{
		return (health / maxHealth) * 100;
	}
	
	void AddPlayerScore()
    {
        // Random.Range with integers excludes the maximum, so the award is 35000 to 44999.
        player.GetComponent<player>().AddScore(Random.Range(35000, 45000));
    }
    
    /// <summary>
    /// Returns the z angle in degrees that turns the +y axis from the boss toward the player. The
    /// helper point c takes the player's x and the boss's y, so a is the vertical gap and b the
    /// horizontal gap, and atan(b/a) is the angle from vertical. The result becomes 180 minus that
    /// when the player is below, and is negated when the player is to the right. With a = 0, b/a is
    /// infinite and atan gives 90.
    /// </summary>
    float RotateToPlayer()
    {
        float xa = player.transform.position.x;
        
        float xb, xc;
        float ya = player.transform.position.y;
        xb = myTransform.position.x;
        float yb = myTransform.position.y;
        xc = player.transform.position.x;
        float yc = myTransform.position.y;
        
        float a = Mathf.Sqrt(Mathf.Pow(xc-xa,2) + Mathf.Pow(yc-ya,2));
        float b = Mathf.Sqrt(Mathf.Pow(xc-xb,2) + Mathf.Pow(yc-yb,2));
        float YA = Mathf.Atan(b/a);
        // Converts radians to degrees using 3.1415. Example: player at (3, -4) from a boss at (0,
        // 0) gives a = 4, b = 3 and 36.87 degrees; below gives 143.13, and right gives -143.13,
        // which turns (0, 1) into (0.6, -0.8).
        YA *= 180;
        YA /= 3.1415f;
        if (ya < yb)
        {
            YA = 180 - YA;
        }
        
        if (xa > xb)
        {
            YA *= -1f;
        }
        
        return YA;
    }
    
    /// <summary>
    /// Same calculation measured from the given object instead of the boss; re-aims individual
    /// bullets from their own positions.
    /// </summary>
    float RotateToPlayer(GameObject who)
    {
        float xa = player.transform.position.x;
        
        float xb, xc;
        float ya = player.transform.position.y;
        xb = who.transform.position.x;
        float yb = who.transform.position.y;
        xc = player.transform.position.x;
        float yc = who.transform.position.y;
        
        float a = Mathf.Sqrt(Mathf.Pow(xc-xa,2) + Mathf.Pow(yc-ya,2));
        float b = Mathf.Sqrt(Mathf.Pow(xc-xb,2) + Mathf.Pow(yc-yb,2));
        float YA = Mathf.Atan(b/a);
        YA *= 180;
        YA /= 3.1415f;
        if (ya < yb)
        {
            YA = 180 - YA;
        }
        
        if (xa > xb)
        {
            YA *= -1f;
        }
        
        return YA;
    }
    
    /// <summary>
    /// Same calculation with pos_1 as the target and pos_2 as the origin, so
    /// RotateToPoint(rand_pos, bulletPosition) turns a bullet to face the blast point.
    /// </summary>
    float RotateToPoint (Vector3 pos_1, Vector3 pos_2)
    {
        float xa = pos_1.x;
        
        float xb, xc;
        float ya = pos_1.y;
        xb = pos_2.x;
        float yb = pos_2.y;
        xc = pos_1.x;
        float yc = pos_2.y;
        
        float a = Mathf.Sqrt(Mathf.Pow(xc-xa,2) + Mathf.Pow(yc-ya,2));
        float b = Mathf.Sqrt(Mathf.Pow(xc-xb,2) + Mathf.Pow(yc-yb,2));
        float YA = Mathf.Atan(b/a);
        YA *= 180;
        YA /= 3.1415f;
        if (ya < yb)
        {
            YA = 180 - YA;
        }
        
        if (xa > xb)
        {
            YA *= -1f;
        }
        
        return YA;
    }
    
    /// <summary>
    /// The four SetBullet overloads advance the ring index (wrapping after 249), activate that slot
    /// and reset its position, speed, type and scale. The slot is taken whether or not its bullet
    /// is still in flight, so past 250 live bullets the oldest is reused.
    /// </summary>
    void SetBullet(Vector3 pos, float rot, float speed, int type)
    {
        bulletCount++;
        if (bulletCount > 249)
        {
            bulletCount = 0;
        }
        
        bullet[bulletCount].SetActive(true);
        bullet[bulletCount].transform.position = pos;
        bullet[bulletCount].transform.localEulerAngles = new Vector3(0.0f, 0.0f, rot);
        bullet[bulletCount].GetComponent<bullet>().SetSpeed(speed);
        bullet[bulletCount].GetComponent<bullet>().SetBulletType(type);
        bullet[bulletCount].transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
    
    }
    
    /// <summary>
    /// Same as above, but the caller supplies the scale.
    /// </summary>
    void SetBullet(Vector3 pos, float rot, float speed, int type, Vector3 scale)
    {
        bulletCount++;
        if (bulletCount > 249)
        {
            bulletCount = 0;
        }
        
        bullet[bulletCount].SetActive(true);
        bullet[bulletCount].transform.position = pos;
        bullet[bulletCount].transform.localEulerAngles = new Vector3(0.0f, 0.0f, rot);
        bullet[bulletCount].GetComponent<bullet>().SetSpeed(speed);
        bullet[bulletCount].GetComponent<bullet>().SetBulletType(type);
        bullet[bulletCount].transform.localScale = scale;
    
    }
    
    /// <summary>
    /// Rotation is set only when rot_to_player is true; false keeps the angle the slot had from its
    /// previous use. The position is set first so the aim is measured from the new spot.
    /// </summary>
    void SetBullet(Vector3 pos, bool rot_to_player, float speed, int type)
    {
        bulletCount++;
        if (bulletCount > 249)
        {
            bulletCount = 0;
        }
        
        bullet[bulletCount].SetActive(true);
        bullet[bulletCount].transform.position = pos;
        
        if (rot_to_player)
        {
        	bullet[bulletCount].transform.localEulerAngles = new Vector3(0.0f, 0.0f, 
            	RotateToPlayer(bullet[bulletCount]));
        }
        
        bullet[bulletCount].GetComponent<bullet>().SetSpeed(speed);
        bullet[bulletCount].GetComponent<bullet>().SetBulletType(type);
        bullet[bulletCount].transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
    
    }
    
    /// <summary>
    /// Aimed version with a caller scale; phase 1 uses it for the shots from the centre muzzle.
    /// </summary>
    void SetBullet(Vector3 pos, bool rot_to_player, float speed, int type, Vector3 scale)
    {
        bulletCount++;
        if (bulletCount > 249)
        {
            bulletCount = 0;
        }
        
        bullet[bulletCount].SetActive(true);
        bullet[bulletCount].transform.position = pos;
        
        if (rot_to_player)
        {
        	bullet[bulletCount].transform.localEulerAngles = new Vector3(0.0f, 0.0f, 
            	RotateToPlayer(bullet[bulletCount]));
        }
        
        bullet[bulletCount].GetComponent<bullet>().SetSpeed(speed);
        bullet[bulletCount].GetComponent<bullet>().SetBulletType(type);
        bullet[bulletCount].transform.localScale = scale;
    
    }
    
    /// <summary>
    /// For 200 frames the camera jumps to a random offset of up to 0.2 on each axis, at z -10.
    /// Afterwards it is put back at the centre.
    /// </summary>
    IEnumerator ShakeCamera()
	{
		int i = 0;
		while (i < 200)
		{
		 	Camera.main.transform.position = new Vector3(Random.Range(-0.2f, 0.2f),
		 	Random.Range(-0.2f, 0.2f), -10);
		 	yield return null;
		 	i++;
		}
	
		Camera.main.transform.position = new Vector3(0, 0, -10);
	}
	
	/// <summary>
	/// Ten frames of 25 slots each covers all 250 slots, spreading the work. Each active bullet is
	/// deactivated and leaves score text showing 100 to 999, which is also added to the player's
	/// score.
	/// </summary>
	IEnumerator ClearBullets()
	{
		int i = 0; 
		while (i < 10)
		{
			for (int j = 0; j < 25; j++)
			{
				if (bullet[j + (i * 25)].activeSelf)
				{
					bullet[j + (i * 25)].SetActive(false);
					
					int temp_score = Random.Range(100, 1000);
					
					GameObject ts = Instantiate (scoreParticle, 
							bullet[j + (i * 25)].transform.position, 
							Quaternion.identity) as GameObject;
							
					ts.GetComponent<score_text_fade>().SetScore (temp_score);
					
					player.GetComponent<player>().AddScore(temp_score);
				}
			}
			yield return null;
			i++;
		}
	}
	
	/// <summary>
	/// Creates one bullet per frame at (-100, -100), parents it under the BulletHolder object
	/// (looked up on each pass, so it must exist), and deactivates it. After 250 frames the flag
	/// lets Update and the hit handler run.
	/// </summary>
	IEnumerator PoolBullets()
	{
		int i = 0;
		while (i < 250)
		{
			bullet[i] = Instantiate (bulletObject, 
					new Vector3 (-100.0f, -100.0f, 0.0f), 
					Quaternion.identity) as GameObject;
					
			bullet[i].transform.parent = 
			GameObject.FindGameObjectWithTag ("BulletHolder").transform;
			
			bullet[i].SetActive(false);
			
			yield return null;
			i++;
		}
		
		pooledBullets = true;
	}
	
	IEnumerator Dialogue()
	{
		while (showDialogue)
		{
			// Text and background fade in at 1.5 alpha per second, about 0.67 s from zero.
			while (dialogueText.color.a < 1.0f)
			{
				dialogueText.color += new Color(0.0f, 0.0f, 0.0f, 1.5f * Time.deltaTime);
				dialogueBackground.GetComponent<SpriteRenderer>().color += 
					new Color (0.0f, 0.0f, 0.0f, 1.5f * Time.deltaTime);
		       	yield return null;
			}
			
			// The key is checked once per pass of the outer loop, and each pass ends in a yield. A
			// press fades only the text out, advances the counter, swaps the line and fades it
			// back in.
			if (Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Return))
			{
				while (dialogueText.color.a > 0.0f)
				{
					dialogueText.color -= new Color(0.0f, 0.0f, 0.0f, 1.5f * Time.deltaTime);
			       	yield return null;
				}
				
				// Incremented before the switch, so the first press shows the second line.
				dialogueCounter ++;
				
				switch(dialogueCounter)
				{
					case 0:
						break;
					case 1:
						dialogueText.text = "You notice that it's\nalready been taken over.";
						break;
					case 2:
						dialogueText.text = "Another ship is also\napproaching.";
						break;
					case 3:
						// The third press clears the text, which leads into the closing block
						// below.
						dialogueText.text = string.Empty;
						break;
				}
				
				while (dialogueText.color.a < 1.0f)
				{
					dialogueText.color += new Color(0.0f, 0.0f, 0.0f, 1.5f * Time.deltaTime);
			       	yield return null;
				}
			}
			
			// After the third line, text and background fade out together while the main camera's
			// AudioSource pitch rises 0.1 per second up to 1.1. Clearing showDialogue then ends
			// this loop and lets the fight and damage begin.
			if (dialogueCounter == 3)
			{
				while (dialogueText.color.a > 0.0f)
				{
					dialogueText.color -= new Color(0.0f, 0.0f, 0.0f, 1.5f * Time.deltaTime);
			       	dialogueBackground.GetComponent<SpriteRenderer>().color -= 
			       		new Color(0.0f, 0.0f, 0.0f, 1.5f * Time.deltaTime);
			       	if (Camera.main.GetComponent<AudioSource>().pitch < 1.1f)
			       	{
			       		Camera.main.GetComponent<AudioSource>().pitch += 0.1f * Time.deltaTime;
			       	}
					
			       	yield return null;
				}
				
				showDialogue = false;
			}
			
			yield return null;
		}
	}
}
