using UnityEngine;
using System.Collections;

public class boss_five : MonoBehaviour {

    // Base game objects
    public GameObject      bulletObject;           // Bullet base for scripting
    public GameObject      blackHole;              // For death of boss
    public GameObject      shipExplosion;          // Explosion object for death
    public GameObject      shockwave;              // For shkockwave between transitional phases
    public GameObject      invertScreen;           // For death of boss
    public GameObject      powerParticle;          // Instantiated FX on overloaded power bar
    public GameObject      shootParticle;          // Instantiated FX for whenever the player shoots a bullet
    public GameObject      scoreParticle;          // Instantiated FX for whenever a bullet touches the player
    public GameObject[]    hit;                    // Instantiated FX for whenever boss is hit
    public GameObject[]    powerUp;                // Power up prefab that appears between transitional phases

    // Audio files
    public AudioClip       deathSound;             // Sound that plays on player shooting the boss
    public AudioClip       shootSound;             // Sound that plays when the boss shoots a bullet
    public AudioClip       laserSound;             // For when laser particle appears
    public AudioClip       playerShootHitSound;    // Whenever the players bullets hit the boss
    public AudioClip       finalDeathExplosionSound;
    
    // Private variables
    private Transform   myTransform;
    private int         gameDifficulty;     // 0 == easy, 1 == normal, 2 == hard
    private int         bulletCount;        // Incrementor for boss to stop bullet spam from an over-pooled list
    private int         phase;              // The current running phase of the boss
    private int         loopCount;          // The loop counter of whatever phase the boss is on
    private int         miniPhase;          // A sub-phase only used in phase 3 for the brutal 
    private float       health;             // Health value for the boss, used against HitPointBar script and to swap moving patterns
    private float       maxHealth;          // Max health for boss, used in calculations
    private float       shootTimer;         // How long until the boss shoots Another bullet
    private float       moveSpeed;          // How fast the boss moves
    private float       deathTimer;         // Timer for when the boss finally dies. destroys boss after 3 seconds
    private float       temp_value;         // A temp float for movement varieties      
    private GameObject[] bullet;            // Array of bullets for object pool and memory efficiency
    private GameObject     player;          // Find the player    
    private Vector3        movePos;         // Where the boss is to move. Changed within phases
    private bool           isDead;          // Dictates if the boss should be alive or not
    private bool        pooledBullets;      // Have the bullets finished pooling?
    private AudioSource deathSoundSource;        
    private AudioSource shootSoundSource;
    private AudioSource laserSoundSource;
    private AudioSource playerShootHitSoundSource;
    private AudioSource finalDeathExplosionSoundSource;

    // new field for boss dialogue
    public GUIText dialogueText;    // text displayed to screen
    public GameObject dialogueBackground; // Background sprite to make the text look better & easier to read
    private int dialogueCounter;    // how far along the dialogue we are
    private bool showDialogue;      // Determines if to show the dialogue

    // Use this for initialization
	void Start () {
        // Set local variables
        myTransform   = gameObject.transform;
        gameDifficulty = GameObject.FindGameObjectWithTag("LevelSwitcher").GetComponent<game_difficulty>().GetDifficulty();
        isDead        = false;
        phase         = 0;
        miniPhase     = 0;
        loopCount     = 0;
        moveSpeed     = 2;
        deathTimer    = 3.0f;
        temp_value    = 0.0f;
        // The size must match the hard-coded 500 and 499 limits in Update, SetBullet, ClearBullets
        // and PoolBullets.
        bullet        = new GameObject[500]; // Magic number -- how many bullets to create for object pool
        // StartCoroutine runs PoolBullets up to its first yield, and the flag only turns true
        // after all 500 frames. Clearing it on the next line therefore cannot overwrite a finished
        // pool.
        StartCoroutine("PoolBullets"); // Fill the array with bullets
        pooledBullets = false; // Dictate if the boss can start shooting yet
        bulletCount = 0;

        //dialogue stuff 
        dialogueText.text = "Upon arrival at the final\nplanet in the solar system...";
        dialogueBackground.transform.position = new Vector3(0, -2.97f, 0);
        dialogueCounter = 0;    // The first text
        showDialogue = true;    // You know, we do wanna show dialogue. Dem beta invaders gotta be told who'se really the boss, d00d.

        // Create audio sources for all the sounds
        deathSoundSource  = gameObject.AddComponent<AudioSource>();
        shootSoundSource  = gameObject.AddComponent<AudioSource>();
        laserSoundSource  = gameObject.AddComponent<AudioSource>();
        playerShootHitSoundSource = gameObject.AddComponent<AudioSource>();
        finalDeathExplosionSoundSource = gameObject.AddComponent<AudioSource>();

        deathSoundSource.clip      = deathSound;
        shootSoundSource.clip      = shootSound;
        laserSoundSource.clip      = laserSound;
        playerShootHitSoundSource.clip = playerShootHitSound;
        finalDeathExplosionSoundSource.clip = finalDeathExplosionSound;

        // Move the boss towards starting position
        movePos = new Vector3(0, 4, 0);

        // Determine boss health based on the players equipped weapon
        player = GameObject.FindGameObjectWithTag("Player");
        
        // Below 50% power the boss gets a flat 3500 health, and above it health is 70 per power
        // point. The two rules meet at 50 (50 * 70 = 3500), and 80% gives 5600. maxHealth is
        // therefore never below 3500, so GetHealthPct never divides by zero.
        if (player.GetComponent<player>().GetPowerPct() < 50)
        {
            health = maxHealth = 3500;
        }
        else
        {
            health = maxHealth = player.GetComponent<player>().GetPowerPct() * 70;
        }
        // Destroy all other possible enemies
        GameObject[] things = GameObject.FindGameObjectsWithTag("Enemy");
        for (int i = 0; i < things.Length; i++)
        {
            // Other enemies are matched by name, so this object must be named exactly "Boss 5" or
            // it would disable itself.
            if (things[i].name != "Boss 5")
            {
                things[i].SetActive(false);
                Instantiate(shipExplosion, things[i].transform.position, Quaternion.identity);
            }
        }

        // While showDialogue is true, Update does nothing and OnTriggerEnter2D ignores player
        // bullets.
        StartCoroutine("Dialogue"); // Display dialogue of story
	}

	// Update is called once per frame
	void Update () {
        // The boss neither moves nor shoots until the pool is full and the dialogue has ended.
        // Every loop below indexes all 500 slots, so it must not run before pooling completes.
        if (!isDead && pooledBullets && !showDialogue)
        {
            // Movement functions are common throughout all phases
            myTransform.position = Vector3.Lerp(myTransform.position, movePos, moveSpeed * Time.deltaTime);
            shootTimer -= Time.deltaTime;

            switch(phase)
            {
                case 0:
                    if (shootTimer <= 0.0f)
                    {
                        // Firing only starts once the boss has eased down near y = 4 from its
                        // spawn point.
                        if (myTransform.position.y < 4.1f)
                        {
                            if (gameDifficulty == 0)
                            {
                                // Creates 5 bullets, each separate by a 72 degree angle
                                for (int i = 0; i < 5; i++)
                                {
                                    // The angle steps divide a full turn evenly: 360 / 5 = 72, 360
                                    // / 6 = 60, and 7 * 51.43 = 360.01. temp_value rotates the
                                    // whole ring between volleys.
                                    SetBullet(myTransform.position + new Vector3(0,-2.2f,0), temp_value + (180.0f) + (i*72),  0.0f, 5);
                                }
                            }
                            if (gameDifficulty == 1)
                            {
                                // Creates 6 bullets, each separate by a 60 degree angle
                                for (int i = 0; i < 6; i++)
                                {
                                    SetBullet(myTransform.position + new Vector3(0,-2.2f,0), temp_value + (180.0f) + (i*60),  0.0f, 5);
                                }
                            }
                            if (gameDifficulty == 2)
                            {
                                // Creates 7 bullets, each separate by a 51.43 degree angle
                                for (int i = 0; i < 7; i++)
                                {
                                    SetBullet(myTransform.position + new Vector3(0,-2.2f,0), temp_value + (180.0f) + (i*51.43f),  0.0f, 5);
                                }
                            }
                            // Reset timers/variables, play sound, and create particle
                            shootTimer = 0.1f;
                            // The sine makes the spin drift back and forth over time instead of
                            // turning one way forever.
                            temp_value += 15.0f * Mathf.Sin(0.5f * Time.time);
                            shootSoundSource.Play();
                            Instantiate(shootParticle, myTransform.position + new Vector3(0,-2.2f,0), Quaternion.identity);
                            loopCount++;
                        }
                    }
                    // This runs every frame, not per volley. A type 5 bullet gains 0.1 speed per
                    // frame, so starting from 0 it reaches 5 after 50 frames, and the timing
                    // depends on the frame rate.
                    for (int i = 0; i < 500; i++)
                    {
                        // Set all possible bullets of this phase to be in 'boss-form', accelerate and change sprite
                        if (bullet[i].GetComponent<bullet>().GetBulletType() == 5)
                        {
                            bullet[i].GetComponent<bullet>().AddSpeed(0.1f);
                            if (bullet[i].GetComponent<bullet>().GetSpeed() >= 5.0f)
                            {
                                bullet[i].GetComponent<bullet>().SetBulletType(11);
                                bullet[i].GetComponent<bullet>().SetSpeed(3.0f);
                                bullet[i].transform.localEulerAngles += new Vector3(0, 0, 90.0f);
                                bullet[i].transform.localScale = new Vector3(0.5f, 1.0f, 1.0f);
                                // Additionally, when the bullet changes it creates a new bullet half the size for variety.
                                SetBullet(bullet[i].transform.position, bullet[i].transform.localEulerAngles.z - 180.0f, 2.0f, 11, new Vector3(0.5f,1.0f,1.0f));
                                Instantiate(shootParticle, bullet[i].transform.position, Quaternion.identity);
                            }
                        }
                    }
                    // Phase move switch -- health percentage
                    if (GetHealthPct() <= 80.0f)
                    {
                        // Stopping before starting restarts a clear that is still running, so the
                        // sweep begins again at slot 0.
                        StopCoroutine("ClearBullets");
                        StartCoroutine("ClearBullets");
                        StartCoroutine("SetUpLines");
                        movePos = new Vector3(0, 3, 0);
                        temp_value = 0.0f;
                        // Choose a random power up to emerge
                        Instantiate(powerUp[Random.Range(0,3)], myTransform.position, Quaternion.identity);
                        Instantiate(shockwave, myTransform.position, Quaternion.identity);
                        // loopCount and shootTimer are not reset here, so the next phase's
                        // counters continue from their current values.
                        phase++;
                    }
                    break;
                case 1:
                    if (shootTimer <= 0.0f)
                    {
                        if (gameDifficulty == 0)
                        {
                            // Shoot a bullet at random angle within specific range. This range makes it have a direct opening to the player in most instances
                            SetBullet(myTransform.position+ new Vector3(0,-2.2f,0), Random.Range(135, 225), 1.5f, 4, new Vector3(2.5f, 2.5f, 1.0f));
                        }
                        if (gameDifficulty == 1)
                        {
                            // Same as the above, but faster
                            SetBullet(myTransform.position+ new Vector3(0,-2.2f,0), Random.Range(135, 225), 2.0f, 4, new Vector3(2.5f, 2.5f, 1.0f));
                        }
                        if (gameDifficulty == 2)
                        {
                            // Same as the above, but faster and 2 shots per round
                            for (int i = 0; i < 2; i++)
                            {
                                SetBullet(myTransform.position+ new Vector3(0,-2.2f,0), Random.Range(135, 225), 2.5f, 4, new Vector3(2.5f, 2.5f, 1.0f));
                            }
                        }
                        shootTimer = 2.0f; // Reset the timers, play a sound
                        shootSoundSource.Play();
                        temp_value += 2; // After a set amount of shots, shoot more to the sides
                        // This is checked before loopCount is incremented, and loopCount carries
                        // over from phase 0. The first line burst therefore depends on where phase
                        // 0 left the count.
                        if (loopCount % 5 == 0)
                        {
                            // Every so often create 2 lines of bullets to not give the player some breathing room
                            StartCoroutine("SetUpLines");
                        }
                        // temp_value grows by 2 per 2-second volley, so the boss moves after the
                        // sixth volley, about every 12 seconds.
                        if (temp_value > 10)
                        {
                            temp_value = 0.0f; // When you go to far, go back to the center, aaaannnnddd pick a random spot to moveto
                            movePos = new Vector3(Random.Range(-3.0f, 3.0f), 5.0f, 0);
                        }
                        loopCount++;
                    }
                    for (int i = 0; i < 500; i++)
                    {
                        // If the boss spawned any purple bullets from the code above
                        // that normally travel stationary, detect if the bullet is close to
                        // a white bullet, any white bullets that are indeed stationary and are close to
                        // a purple bullet will turn into an asteroid.
                        if (bullet[i].activeSelf)
                        {
                            // This is a 500 x 500 scan for each active type 4 bullet, every frame,
                            // so its cost grows with the number of type 4 bullets in play.
                            if (bullet[i].GetComponent<bullet>().GetBulletType() == 4)
                            {
                                // Check all bullets
                                for (int j = 0; j < 500; j++)
                                {
                                    // Check if the bullet is 3
                                    if (bullet[j].GetComponent<bullet>().GetBulletType() == 3 && bullet[j].GetComponent<bullet>().GetSpeed() == 0.0f)
                                    {
                                        // You only want to detect bullets that are stationary and that are not near the boss
                                        float result = Vector2.Distance(bullet[i].transform.position, bullet[j].transform.position);
                                        if (result < 0.5f)
                                        {
                                            bullet[j].transform.localEulerAngles  = new Vector3(0, 0, Random.Range(0, 360));
                                            bullet[j].GetComponent<bullet>().AddSpeed(1.0f);
                                        }
                                    }
                                }
                            }
                            // Moving type 3 bullets shrink by 0.33 per second. Starting from a
                            // scale of 1, they disappear after about 3 seconds.
                            if (bullet[i].GetComponent<bullet>().GetBulletType() == 3 && bullet[i].GetComponent<bullet>().GetSpeed() > 0.0f)
                            {
                                // Shrink bullets that are moving over time, distribute moving bullets over the whole screen
                                bullet[i].transform.localScale -= new Vector3(0.33f * Time.deltaTime, 0.33f * Time.deltaTime, 0.0f);
                                // The bullet is turned off once x reaches zero, before the scale
                                // can go negative and flip the sprite.
                                if (bullet[i].transform.localScale.x <= 0)
                                {
                                    bullet[i].SetActive(false);
                                }
                            }
                        }
                    }
                    if (GetHealthPct() <= 60.0f)
                    {
                        // Same as above, change movement, destroy all bullets, change to next phase
                        StopCoroutine("ClearBullets");
                        StartCoroutine("ClearBullets");
                        movePos = new Vector3(0, 3.5f, 0);
                        Instantiate(powerUp[Random.Range(0,3)], myTransform.position, Quaternion.identity);
                        Instantiate(shockwave, myTransform.position, Quaternion.identity);
                        // SetUpLines may still be laying lines from the last burst, so it is
                        // stopped so that no more appear in phase 2.
                        StopCoroutine("SetUpLines");
                        phase++;
                    }
                    break;
                case 2:
                    if (shootTimer <= 0.0f)
                    {
                        // Close to the end of this phase, shoot bullets in a spiral, box the player in
                        if (myTransform.position.y > 3.4f)
                        {
                            if (gameDifficulty == 0)
                            {
                                // Creates 5 bullets, each separate by a 72 degree angle
                                for (int i = 0; i < 5; i++)
                                {
                                    SetBullet(myTransform.position + new Vector3(0,-2.2f,0), temp_value + (180.0f) + (i*72),  0.0f, 2);
                                }
                            }
                            if (gameDifficulty == 1)
                            {
                                // Creates 6 bullets, each separate by a 60 degree angle
                                for (int i = 0; i < 6; i++)
                                {
                                    SetBullet(myTransform.position + new Vector3(0,-2.2f,0), temp_value + (180.0f) + (i*60),  0.0f, 2);
                                }
                            }
                            if (gameDifficulty == 2)
                            {
                                // Creates 7 bullets, each separate by a 51.43 degree angle
                                for (int i = 0; i < 7; i++)
                                {
                                    SetBullet(myTransform.position + new Vector3(0,-2.2f,0), temp_value + (180.0f) + (i*51.43f),  0.0f, 2);
                                }
                            }
                            // Reset timers/variabls, and create an effect
                            shootTimer = 0.1f;
                            temp_value -= 30.0f * Mathf.Sin(0.75f * Time.time);
                            shootSoundSource.Play();
                            Instantiate(shootParticle, myTransform.position + new Vector3(0,-2.2f,0), Quaternion.identity);
                            loopCount++;
                            // Every 25 volleys, about 2.5 seconds at the 0.1 s timer, the boss
                            // picks a new x between -3 and 3.
                            if (loopCount % 25 == 0)
                            {
                                // Every 25 bullets, move the boss
                                movePos = new Vector3(Random.Range(-3.0f, 3.0f), 3.5f, 0);
                            }
                        }
                    }
                    for (int i = 0; i < 500; i++)
                    {
                        // Set all bullets in this phase to change into boss mode
                        if (bullet[i].GetComponent<bullet>().GetBulletType() == 2)
                        {
                            // 0.15 per frame reaches 5 in about 34 frames from 0, so this is
                            // faster than phase 0's 0.1.
                            bullet[i].GetComponent<bullet>().AddSpeed(0.15f);
                            if (bullet[i].GetComponent<bullet>().GetSpeed() >= 5.0f)
                            {
                                bullet[i].GetComponent<bullet>().SetBulletType(11);
                                bullet[i].GetComponent<bullet>().SetSpeed(2.0f);
                                bullet[i].transform.localEulerAngles += new Vector3(0, 0, 90.0f);
                                bullet[i].transform.localScale = new Vector3(0.5f, 1.0f, 1.0f);
                                // When the bullet swaps, also create another bullet half the size
                                SetBullet(bullet[i].transform.position, bullet[i].transform.localEulerAngles.z - 180.0f, 2.0f, 11, new Vector3(0.5f,1.0f,1.0f));
                                Instantiate(shootParticle , bullet[i].transform.position, Quaternion.identity);
                            }
                        }
                    }
                    // Same as above, progress to next phase, change movement, clear bullets
                    if (GetHealthPct() <= 40.0f)
                    {
                        StopCoroutine("ClearBullets");
                        StartCoroutine("ClearBullets");
                        // temp_value becomes the y of the first row in phase 3 and starts at the
                        // top of the screen.
                        temp_value = 4.5f;
                        miniPhase = 0;
                        Instantiate(powerUp[Random.Range(0,3)], myTransform.position, Quaternion.identity);
                        Instantiate(shockwave, myTransform.position, Quaternion.identity);
                        phase++;
                    }
                    break;
                case 3:
                    // The brutal phase, split into sub-phases, combining the above.
                    if (shootTimer <= 0.0f)
                    {
                        switch (miniPhase)
                        {
                            case 0:
                                // Start from top, move downwards spawning lines of bullets as we go, progressing to the next miniphase when we get to the bottom
                                for (int i = 0; i < 7; i++)
                                {
                                    // Each row holds 7 stationary bullets at x = -3 to 3. Rows
                                    // fall 0.5 every 0.1 s from 4.5 to -4.5, which is 18 rows over
                                    // about 1.8 seconds.
                                    SetBullet(new Vector3(-3+(i*1), temp_value, 0), 0.0f, 0.0f, 3);
                                    Instantiate(shipExplosion, new Vector3(-3+(i*1), temp_value, 0), Quaternion.identity);
                                }
                                // Reset timers/vars
                                temp_value -= 0.5f;
                                shootTimer = 0.1f;
                                shootSoundSource.Play();
                                loopCount++;
                                // temp_value is clamped back to -4.5 so the upward sweep starts
                                // exactly on the bottom row.
                                if (temp_value <= -4.5)
                                {
                                    // Progress to a new miniphase when the lines get to the bottom, set bullets to rotate to the player (homing)
                                    temp_value = -4.5f;
                                    loopCount = 0;
                                    miniPhase = 1;
                                    for (int i = 0; i < 500; i++)
                                    {
                                        if (bullet[i].GetComponent<bullet>().GetBulletType() == 3)
                                        {
                                            // Every type 3 bullet is aimed at where the player
                                            // stands at this moment. They do not track the player
                                            // after this.
                                            bullet[i].transform.localEulerAngles = new Vector3(0, 0, RotateToPoint(player.transform.position, bullet[i].transform.position));
                                        }
                                    }
                                }
                                break;
                            case 1:
                                if (gameDifficulty == 0)
                                {
                                    // Same as above, moving upwards, with a small set of bullets from the boss downwards
                                    for (int i = 0; i < 7; i++)
                                    {
                                        SetBullet(new Vector3(-3+(i*1), temp_value, 0), 0.0f, 0.0f, 11);
                                        Instantiate(shipExplosion, new Vector3(-3+(i*1), temp_value, 0), Quaternion.identity);
                                        if (i < 4)
                                        {
                                            // For i = 0 to 3 this fires 4 aimed shots at speeds
                                            // 1.0, 1.25, 1.5 and 1.75, so they spread out along
                                            // one line.
                                            SetBullet(myTransform.position + new Vector3(0, -2.2f, 0), RotateToPoint(player.transform.position, myTransform.position + new Vector3(0, -2.2f, 0)), 1.0f + (i * 0.25f), 0);
                                        }
                                    }
                                }
                                if (gameDifficulty == 1)
                                {
                                    // Same as above, moving upwards, with a small set of bullets from the boss downwards
                                    for (int i = 0; i < 7; i++)
                                    {
                                        SetBullet(new Vector3(-3+(i*1), temp_value, 0), 0.0f, 0.0f, 11);
                                        Instantiate(shipExplosion, new Vector3(-3+(i*1), temp_value, 0), Quaternion.identity);
                                        if (i < 4)
                                        {
                                            SetBullet(myTransform.position + new Vector3(0, -2.2f, 0), RotateToPoint(player.transform.position, myTransform.position + new Vector3(0, -2.2f, 0)), 1.0f + (i * 0.25f), 0);
                                        }
                                    }
                                }
                                if (gameDifficulty == 2)
                                {
                                    // Same as above, moving upwards, with a small set of bullets from the boss downwards
                                    for (int i = 0; i < 7; i++)
                                    {
                                        SetBullet(new Vector3(-3+(i*1), temp_value, 0), 0.0f, 0.0f, 11);
                                        Instantiate(shipExplosion, new Vector3(-3+(i*1), temp_value, 0), Quaternion.identity);
                                        if (i < 4)
                                        {
                                            SetBullet(myTransform.position + new Vector3(0, -2.2f, 0), RotateToPoint(player.transform.position, myTransform.position + new Vector3(0, -2.2f, 0)), 1.0f + (i * 0.25f), 0);
                                        }
                                    }
                                }
                                
                                shootTimer = 0.1f;
                                temp_value += 0.5f;
                                shootSoundSource.Play();
                                Instantiate(shootParticle, myTransform.position + new Vector3(0, -2.2f, 0), Quaternion.identity);
                                loopCount++;
                                if (temp_value >= 4.5f)
                                {
                                    // Progress to a new miniphase when the lines get to the top, change bullet types to move towards player + new bullet type
                                    temp_value = 4.5f;
                                    loopCount = 0;
                                    miniPhase = 0;
                                    movePos = new Vector3(Random.Range(-2.5f, 2.5f), 4.0f, 0);
                                    for (int i = 0; i < 500; i++)
                                    {
                                        // Turning 11 into 12 makes sure these bullets are aimed
                                        // once only, and rows laid in later sweeps keep type 11
                                        // until their own sweep ends.
                                        if (bullet[i].GetComponent<bullet>().GetBulletType() == 11)
                                        {
                                            bullet[i].transform.localEulerAngles = new Vector3(0, 0, RotateToPoint(player.transform.position, bullet[i].transform.position));
                                            bullet[i].GetComponent<bullet>().SetBulletType(12);
                                        }
                                    }
                                }
                                break;
                            default:
                                break;
                        }
                        
                    }
                    // Change bullets into their respective homing steps every frame.
                    for (int i = 0; i < 500; i++)
                    {
                        if (bullet[i].GetComponent<bullet>().GetBulletType() == 3)
                        {
                            // The sign of temp_value follows the sweep direction: type 3 bullets
                            // slow while the rows rise and speed up while they fall.
                            if (temp_value <= 0.0f)
                            {
                                bullet[i].GetComponent<bullet>().AddSpeed(-0.03f);
                            }
                            if (temp_value > 0.0f)
                            {
                                bullet[i].GetComponent<bullet>().AddSpeed(0.03f);
                            }
                        }
                        if (bullet[i].GetComponent<bullet>().GetBulletType() == 11 || bullet[i].GetComponent<bullet>().GetBulletType() == 12)
                        {
                            bullet[i].GetComponent<bullet>().AddSpeed(0.03f);
                        }
                    }
                    if (GetHealthPct() <= 20.0f)
                    {
                        // Same as above, progress to phase
                        StopCoroutine("ClearBullets");
                        StartCoroutine("ClearBullets");
                        temp_value = 0.0f;
                        // shootTimer is set to 1 second so that phase 4 opens with a short pause.
                        shootTimer = 1.0f;
                        movePos = new Vector3(0, 4, 0);
                        Instantiate(powerUp[Random.Range(0,3)], myTransform.position, Quaternion.identity);
                        Instantiate(shockwave, myTransform.position, Quaternion.identity);
                        phase++;
                    }
                    break;
                case 4:
                    if (shootTimer <= 0.0f)
                    {
                        if (gameDifficulty == 0)
                        {
                            // Just bullets in a cross pattern -- fast paced
                            for (int i = 0; i < 4; i++)
                            {
                                SetBullet(myTransform.position + new Vector3(0,-2.2f,0), temp_value + (i*90),  0.0f, 4);
                                
                                // Below 15% health, every sixth volley adds 4 larger type 0
                                // bullets set 90 degrees off the cross.
                                if (GetHealthPct() <= 15.0f && loopCount % 6 == 0)
                                {
                                    // On easy these bullets move at speed 3. On normal and hard
                                    // they start still and only move under the 10% rule further
                                    // down.
                                    SetBullet(myTransform.position + new Vector3(0,-2.2f,0), temp_value + (i*90) + 90.0f,  3.0f, 0, new Vector3(2.0f, 2.0f, 1.0f));
                                }

                            }
                            temp_value += 10.0f * Mathf.Sin(0.75f * Time.time);
                        }
                        
                        if (gameDifficulty == 1)
                        {
                            // Just bullets in a cross pattern -- fast paced
                            for (int i = 0; i < 4; i++)
                            {
                                SetBullet(myTransform.position + new Vector3(0,-2.2f,0), temp_value + (i*90),  0.0f, 4);
                                
                                if (GetHealthPct() <= 15.0f && loopCount % 6 == 0)
                                {
                                    SetBullet(myTransform.position + new Vector3(0,-2.2f,0), temp_value + (i*90) + 90.0f,  0.0f, 0, new Vector3(2.0f, 2.0f, 1.0f));
                                }

                            }
                            temp_value += 10.0f * Mathf.Sin(0.75f * Time.time);
                        }
                        
                        if (gameDifficulty == 2)
                        {
                            // Just bullets in a cross pattern -- fast paced
                            for (int i = 0; i < 4; i++)
                            {
                                SetBullet(myTransform.position + new Vector3(0,-2.2f,0), temp_value + (i*90),  0.0f, 4);
                                
                                if (GetHealthPct() <= 15.0f && loopCount % 6 == 0)
                                {
                                    SetBullet(myTransform.position + new Vector3(0,-2.2f,0), temp_value + (i*90) + 90.0f,  0.0f, 0, new Vector3(2.0f, 2.0f, 1.0f));
                                }

                            }
                            temp_value += 25.0f * Mathf.Sin(0.75f * Time.time);
                        }
                        
                        // Reset times and create a particle
                        shootTimer = 0.1f;
                        shootSoundSource.Play();
                        Instantiate(shootParticle, myTransform.position + new Vector3(0,-2.2f,0), Quaternion.identity);
                        loopCount++;
                    }
                    // Type 4 bullets go to 12 above speed 5. Type 12 bullets go to 10 above speed
                    // 2, and each stage restarts at speed 0.
                    for (int i = 0; i < 500; i++)
                    {
                        // Cross bullet changes into spirals, which turn into plasma explosions. Interesting. The bullets will suddenly trigger a tracking system.
                        // Only active bullets take part, so the ones cleared at the phase change
                        // keep still.
                        if (bullet[i].activeSelf && bullet[i].GetComponent<bullet>().GetBulletType() == 4)
                        {
                            bullet[i].GetComponent<bullet>().AddSpeed(0.1f);
                            if (bullet[i].GetComponent<bullet>().GetSpeed() > 5.0f)
                            {
                                bullet[i].GetComponent<bullet>().SetBulletType(12);
                                bullet[i].GetComponent<bullet>().SetSpeed(0.0f);
                                bullet[i].transform.localEulerAngles += new Vector3(0, 0, 90.0f);
                                // The spawned twin is type 12 at speed 0, so it enters the second
                                // stage straight away.
                                SetBullet(bullet[i].transform.position, bullet[i].transform.localEulerAngles.z + 180.0f, 0.0f, 12);
                                // Effects are spawned only for even slots, which halves the
                                // particles from a burst.
                                if (i%2 == 0)
                                {
                                    Instantiate(shootParticle, bullet[i].transform.position, Quaternion.identity);
                                }
                            }
                        }
                        if (bullet[i].activeSelf && bullet[i].GetComponent<bullet>().GetBulletType() == 12)
                        {
                            bullet[i].GetComponent<bullet>().AddSpeed(0.025f);
                            if (bullet[i].GetComponent<bullet>().GetSpeed() > 2.0f)
                            {
                                bullet[i].GetComponent<bullet>().SetBulletType(10);
                                bullet[i].GetComponent<bullet>().SetSpeed(0.0f);
                                bullet[i].transform.localEulerAngles += new Vector3(0, 0, 135.0f);
                                bullet[i].transform.localScale = new Vector3(0.5f, 1f, 1f);
                                if (i%2 == 0)
                                {
                                    Instantiate(shootParticle, bullet[i].transform.position, Quaternion.identity);
                                }
                            }
                        }
                        if (bullet[i].activeSelf && bullet[i].GetComponent<bullet>().GetBulletType() == 10)
                        {
                            bullet[i].GetComponent<bullet>().AddSpeed(0.025f);
                        }
                        /// normal / hard difficulties.. spawn bullet rings and asteroids, boss gets pissed near death is what it comes down to
                        // Explode if there is any speed set to the bullet
                        // Random angles to move towards
                        if (bullet[i].activeSelf && gameDifficulty > 0 && GetHealthPct() <= 10.0f)
                        {
                            // Speed up, then burst into two bullets at random angles
                            if (bullet[i].GetComponent<bullet>().GetBulletType() == 0)
                            {
                                bullet[i].GetComponent<bullet>().AddSpeed(0.025f);
                                if (bullet[i].GetComponent<bullet>().GetSpeed() > 4.0f)
                                {
                                    bullet[i].GetComponent<bullet>().SetBulletType(1);
                                    bullet[i].GetComponent<bullet>().SetSpeed(0.0f);
                                    bullet[i].transform.localScale = new Vector3(1, 1, 1);
                                    bullet[i].transform.localEulerAngles  = new Vector3(0, 0, Random.Range(0, 360));
                                    // Each split makes one extra type 1 bullet. With the original
                                    // turned to type 1, every type 0 bullet becomes two.
                                    SetBullet(bullet[i].transform.position, Random.Range(0, 360), 0.0f, 1);
                                    Instantiate(shipExplosion, bullet[i].transform.position, Quaternion.identity);
                                }
                            }
                            if (bullet[i].GetComponent<bullet>().GetBulletType() == 1)
                            {
                                bullet[i].GetComponent<bullet>().AddSpeed(0.025f);
                            }
                        }
                    }
                    if (GetHealthPct() <= 0.0f)
                    {
                        // Player killed boss, progress to next phase
                        StopCoroutine("ClearBullets");
                        StartCoroutine("ClearBullets");
                        Instantiate(powerUp[Random.Range(0,3)], myTransform.position, Quaternion.identity);
                        Instantiate(shockwave, myTransform.position, Quaternion.identity);
                        phase++;
                    }
                    break;
                default:
                    break;
            }
        }
        // Once isDead is set, the phase logic above stops and only this countdown runs.
        if (isDead && pooledBullets) // Boss dies, has no other function besides destroying
        {
            // Countdown destroy the boss, showering money on the player
            deathTimer -= Time.deltaTime;
            // deathTimer starts at 3, so the boss object is disabled 3 seconds after the killing
            // hit.
            if (deathTimer <= 0.0f)
            {
                // The 200-frame shake outlasts the 3 seconds and stops with the object, so the
                // camera is put back here.
                Camera.main.transform.position = new Vector3(0,0,-10);
                gameObject.SetActive(false);
            }
        }
	}

    // Bullet detection sytem
    void OnTriggerEnter2D(Collider2D col)
    {
        // Only deal with player bullets when not dead or pooling bullets
        if (col.gameObject.tag == "PlayerBullet" && !showDialogue)
        {
            if (pooledBullets)
            {
                // Values 4 to 9 count as a hit, so each bullet has a 6 in 10 chance of doing
                // damage.
                int rand_val = Random.Range(0, 10);
                // Set the bullet off screen & move health bar up / possibly play a sfx
                col.transform.position = new Vector3(-3.5f, 5.5f, 0);
                if (rand_val > 3)
                {
                    health -= col.GetComponent<bullet>().GetDamage();
                    int sound = Random.Range(0, 10);
                    // Only a roll of 9 passes, so the hit sound plays on about 1 damaging hit in
                    // 10.
                    if (sound > 8)
                    {
                        playerShootHitSoundSource.Play();
                    }
                    // If the player finished the boss
                    if (health <= 0.0f)
                    {
                        // Shake the camera and destroy all bullets
                        StartCoroutine("ShakeCamera");
                        StopCoroutine("ClearBullets");
                        StartCoroutine("ClearBullets");
                        finalDeathExplosionSoundSource.Play();
                        // Instantiate some FX
                        Instantiate(blackHole, myTransform.position, Quaternion.identity);
                        Instantiate(invertScreen, myTransform.position + new Vector3(2.0f,0,0), Quaternion.identity);
                        Instantiate(invertScreen, myTransform.position + new Vector3(-2.0f,0,0), Quaternion.identity);
                        Instantiate(invertScreen, myTransform.position + new Vector3(0,2.0f,0), Quaternion.identity);
                        Instantiate(invertScreen, myTransform.position + new Vector3(0,-2.0f,0), Quaternion.identity);
                        // Create some FX randomly around the bosses position
                        for (int i = 0; i < 3; i++)
                        {
                            Instantiate(powerParticle, myTransform.position + new Vector3(Random.Range(-0.5f,0.5f), Random.Range(-0.5f,0.5f),0), Quaternion.identity);
                        }
                        // Make the boss invisible and disable the collider
                        gameObject.GetComponent<SpriteRenderer>().enabled = false;
                        // The collider is disabled so that no more triggers reach this object
                        // during the 3-second countdown.
                        gameObject.GetComponent<BoxCollider2D>().enabled = false;
                        deathSoundSource.Play();
                        // Destroy any other possible enemies
                        GameObject[] things = GameObject.FindGameObjectsWithTag("Enemy");
                        for (int i = 0; i < things.Length; i++)
                        {
                            if (things[i].name != "Boss 5")
                            {
                                things[i].SetActive(false);
                                Instantiate(shipExplosion, things[i].transform.position, Quaternion.identity);
                            }
                        }
                        // Give the player some money
                        AddPlayerScore();
                        isDead = true;
                    }
                    // The boss is still alive after taking damgage
                    if (health > 0.0f)
                    {
                        int impact = Random.Range(0, 10);
                        // Only a roll of 9 passes, so hit effects show on 1 damaging hit in 10.
                        // hit needs at least 3 entries.
                        if (impact >= 9)
                        {
                            // Instantiate randomized FX for when the boss gets shot
                            Instantiate(hit[Random.Range(0,3)], myTransform.position + new Vector3(Random.Range(-1f,1f), Random.Range(-1f,1f), 1.0f), Quaternion.identity);
                        }
                    }
                }
            }
        }
    }

    // Used to change boss' health during debug
    public void SetHealth(int amount)
    {
        health = amount;
    }

    // Used for other functions to get the boss' health
    public float GetHealthPct()
    {
        // This is a percentage of maxHealth. For example, 2800 of 3500 gives 80, and damage past
        // zero gives a negative value.
        return (health / maxHealth) * 100.0f;
    }

    // Give the player money
    void AddPlayerScore()
    {
        // The int overload returns 35000 to 44999.
        player.GetComponent<player>().AddScore(Random.Range(35000, 45000)); // Strange sized look at how many phases this game has
    }

    // Used to rotate the sprites, first one rotated a bullet to face the player
    float RotateToPlayer()
    {
        float Player_x = player.transform.position.x;
        float Player_y = player.transform.position.y;
        float B_x = myTransform.position.x;
        float B_y = myTransform.position.y;
        float C_x = player.transform.position.x;
        float C_y = myTransform.position.y;
        // AC is the vertical gap and BC the horizontal gap. Atan(BC/AC) is the angle away from
        // straight up, converted to degrees with 3.1415 standing in for pi.
        float AC = Mathf.Sqrt(Mathf.Pow(C_x - Player_x, 2) + Mathf.Pow(C_y - Player_y, 2));
        float BC = Mathf.Sqrt(Mathf.Pow(C_x - B_x, 2) + Mathf.Pow(C_y - B_y, 2));
        float theta = Mathf.Atan(BC/AC);
        theta *= 180.0f;
        theta /= (3.1415f);
        // Targets below are mirrored to 180 - theta, and targets to the right are negated. So 0
        // points up, 180 points down, and a target level to the right gives AC = 0, which makes
        // atan(infinity) = 90 and then -90.
        if (Player_y < B_y)
        {
            theta = 180.0f - theta;
        }
        if (Player_x > B_x)
        {
            theta *= -1;
        }
        return theta;
    }

    // Used to rotate the spites, this one to face a bullets center to the player.
    float RotateToPlayer(GameObject who)
    {
        float Player_x = player.transform.position.x;
        float Player_y = player.transform.position.y;
        float B_x = who.transform.position.x;
        float B_y = who.transform.position.y;
        float C_x = player.transform.position.x;
        float C_y = who.transform.position.y;
        float AC = Mathf.Sqrt(Mathf.Pow(C_x - Player_x, 2) + Mathf.Pow(C_y - Player_y, 2));
        float BC = Mathf.Sqrt(Mathf.Pow(C_x - B_x, 2) + Mathf.Pow(C_y - B_y, 2));
        float theta = Mathf.Atan(BC/AC);
        theta *= 180.0f;
        theta /= (3.1415f);
        if (Player_y < B_y)
        {
            theta = 180.0f - theta;
        }
        if (Player_x > B_x)
        {
            theta *= -1;
        }
        return theta;
    }

    // Used to rotate the spites, this one is there for an object to face another object, pos 1 facing towards pos 2
    float RotateToPoint(Vector3 pos_1, Vector3 pos_2)
    {
        float Player_x = pos_1.x;
        float Player_y = pos_1.y;
        float B_x = pos_2.x;
        float B_y = pos_2.y;
        float C_x = pos_1.x;
        float C_y = pos_2.y;
        float AC = Mathf.Sqrt(Mathf.Pow(C_x - Player_x, 2) + Mathf.Pow(C_y - Player_y, 2));
        float BC = Mathf.Sqrt(Mathf.Pow(C_x - B_x, 2) + Mathf.Pow(C_y - B_y, 2));
        float theta = Mathf.Atan(BC/AC);
        theta *= 180.0f;
        theta /= (3.1415f);
        if (Player_y < B_y)
        {
            theta = 180.0f - theta;
        }
        if (Player_x > B_x)
        {
            theta *= -1;
        }
        return theta;
    }

    // The following four funcitons all set new bullets with new parameters
    void SetBullet(Vector3 pos, float rot, float speed, int type)
    {
        // Set a bullet to be active. bulletCount is an incrementor that stops at 500. Make sure bulletCount array command generates 500 bullets
        // Spawn the current bullet imn the next set position and set the type
        bulletCount++;
        if(bulletCount > 499) // Magic number -- accurate to bullet count
        {
            bulletCount = 0;
        }
        bullet[bulletCount].SetActive(true);
        bullet[bulletCount].transform.position = pos;
        bullet[bulletCount].transform.localEulerAngles = new Vector3(0, 0, rot);
        bullet[bulletCount].GetComponent<bullet>().SetSpeed(speed);
        bullet[bulletCount].GetComponent<bullet>().SetBulletType(type);
        bullet[bulletCount].transform.localScale = new Vector3(1, 1, 1);
    }

    /// <summary>
    /// This is the same as the overload above but takes a caller-given scale, for example 0.5 by 1
    /// for the split bullets.
    /// </summary>
    void SetBullet(Vector3 pos, float rot, float speed, int type, Vector3 scale)
    {
        bulletCount++;
        if(bulletCount > 499)
        {
            bulletCount = 0;
        }
        bullet[bulletCount].SetActive(true);
        bullet[bulletCount].transform.position = pos;
        bullet[bulletCount].transform.localEulerAngles = new Vector3(0, 0, rot);
        bullet[bulletCount].GetComponent<bullet>().SetSpeed(speed);
        bullet[bulletCount].GetComponent<bullet>().SetBulletType(type);
        bullet[bulletCount].transform.localScale = scale;
    }

    void SetBullet(Vector3 pos, bool rot_to_player, float speed, int type)
    {
        bulletCount++;
        if(bulletCount > 499)
        {
            bulletCount = 0;
        }
        bullet[bulletCount].SetActive(true);
        bullet[bulletCount].transform.position = pos;
        // When rot_to_player is false the rotation left from the slot's previous use is kept.
        if (rot_to_player)
        {
            bullet[bulletCount].transform.localEulerAngles  = new Vector3(0, 0, RotateToPlayer(bullet[bulletCount]));
        }
        bullet[bulletCount].GetComponent<bullet>().SetSpeed(speed);
        bullet[bulletCount].GetComponent<bullet>().SetBulletType(type);
        bullet[bulletCount].transform.localScale = new Vector3(1, 1, 1);
    }

    void SetBullet(Vector3 pos, bool rot_to_player, float speed, int type, Vector3 scale)
    {
        bulletCount++;
        if(bulletCount > 499)
        {
            bulletCount = 0;
        }
        bullet[bulletCount].SetActive(true);
        bullet[bulletCount].transform.position = pos;
        if (rot_to_player)
        {
            bullet[bulletCount].transform.localEulerAngles  = new Vector3(0, 0, RotateToPlayer(bullet[bulletCount]));
        }
        bullet[bulletCount].GetComponent<bullet>().SetSpeed(speed);
        bullet[bulletCount].GetComponent<bullet>().SetBulletType(type);
        bullet[bulletCount].transform.localScale = scale;
    }

    // Set up two possible lines of bullets that span the entire screen width ways
    IEnumerator SetUpLines()
    {
        bool completed = false;
        float x_val = 0.0f;
        Instantiate(shockwave, myTransform.position, Quaternion.identity);
        while(!completed)
        {
            // Repeat the generation of bullets until the last one is done (counting each gap rather than each bullet)
            for (int i = 0; i < 10; i++)
            {
                bool able_to_spawn = true;
                // The 10 rows run from y = 4 down to 4 - 9 * 1.15 = -6.35.
                Vector2 spawn_pos = new Vector2(-4 + x_val, 4 - (i * 1.15f));
                // Detect if the player is near the wave that is to spawn
                if (player.transform.position.x >= (spawn_pos.x - 0.5f))
                {
                    if (player.transform.position.x <= (spawn_pos.x + 0.5))
                    {
                        if (player.transform.position.y >= (spawn_pos.y - 0.5))
                        {
                            if (player.transform.position.y <= (spawn_pos.y + 0.5f))
                            {
                                // Do not spawn a bullet in the exact path they are in. Rounding issues sometimes cause them to clip anyway, which could be considered unfair!
                                able_to_spawn = false;
                            }
                        }
                    }
                }
                if (able_to_spawn)
                {
                    // These are type 3 at speed 0, so in phase 1 they stay put until a type 4
                    // bullet comes within 0.5 of them.
                    SetBullet(spawn_pos, 270.0f, 0.0f, 3);
                }
            }
            x_val += 0.25f; // Increase the space between bullets. The higher this is, the further the survivability rate
            if (x_val > 8.25f)
            {
                completed = true; // Stop the coroutine
            }
            yield return new WaitForSeconds(0.1f);
        }
    }

    // Used for 200 frames when boss dies, slightly shake the camera
    IEnumerator ShakeCamera()
    {
        // The shake lasts 200 frames, so its length in seconds depends on the frame rate. The
        // camera is then put back at (0, 0, -10), which is taken as its resting position.
        for (int i = 0; i < 200; i++)
        {
            Camera.main.transform.position = new Vector3(Random.Range(-0.2f, 0.2f), Random.Range(-0.2f, 0.2f), -10); 
            yield return null;
        }
        Camera.main.transform.position = new Vector3(0,0,-10);
    }
    // Used for when the boss transitions to another phase, destroys bullets for he next phase and randomly gives player money for their troubles.
    IEnumerator ClearBullets()
    {
        // This clears 50 slots per frame over 10 frames, covering all 500. Each active bullet
        // gives 100 to 999 score.
        for (int i = 0; i < 10; i++)
        {
            for(int j = 0; j < 50; j++)
            {
                if (bullet[j + (i*50)].activeSelf)
                {
                    bullet[j + (i*50)].SetActive(false);
                    int temp_score = Random.Range(100, 1000);
                    GameObject ts = Instantiate(scoreParticle, bullet[j + (i*50)].transform.position, Quaternion.identity) as GameObject;
                    ts.GetComponent<score_text_fade>().SetScore(temp_score);
                    player.GetComponent<player>().AddScore(temp_score);
                }
            }
            yield return null;
        }
    }

    // Set the bullet prefabs to flood the screen around x -100.0f, y -100.0f and z 0.
    IEnumerator PoolBullets()
    {
        for (int i = 0; i < 500; i++) // Instantiate 500 priority bullets to stop flooding the screen
        {
            // Bullets are made one per frame to spread the cost, so the pool takes 500 frames to
            // fill. They are parked at (-100, -100) under the object tagged BulletHolder.
            bullet[i] = Instantiate(bulletObject, new Vector3(-100, -100, 0), Quaternion.identity) as GameObject;
            bullet[i].transform.parent = GameObject.FindGameObjectWithTag("BulletHolder").transform;
            bullet[i].SetActive(false);
            yield return null;
        }
        pooledBullets = true;
    }

    // Changes the alpha of the text object
    IEnumerator Dialogue()
    {
        while (showDialogue)
        {
            // Alpha rises 1.5 per second, so a fade takes about 0.67 seconds. The background only
            // fades in here and at the end.
            while (dialogueText.color.a < 1.0f) // Fade the text to full opacity
            {
                dialogueText.color += new Color(0, 0, 0, 1.5f * Time.deltaTime);
                dialogueBackground.GetComponent<SpriteRenderer>().color += new Color(0, 0, 0, 1.5f * Time.deltaTime);
                yield return null;
            }
            // Key presses are only read after the fade-in has finished, so presses during a fade
            // are ignored.
            if ((Input.GetKeyDown(KeyCode.Space) || Input.GetKeyDown(KeyCode.Return)))
            {
                while (dialogueText.color.a > 0)
                {
                    dialogueText.color -= new Color(0, 0, 0, 1.5f * Time.deltaTime);
                    yield return null;
                }
                dialogueCounter++;
                switch (dialogueCounter)
                {
                    case 0:
                        break;
                    case 1:
                        dialogueText.text = "You soon realize that\nthe invading armada has...";
                        break;
                    case 2:
                        dialogueText.text = "already destroyed yet another\nplanet.";
                        break;
                    case 3:
                        dialogueText.text = "Only place left is\nour own home.";
                        break;
                    case 4:
                        // Line 4 is empty text, and the check below then fades out the background
                        // and ends the dialogue.
                        dialogueText.text = "";
                        break;
                }
                while (dialogueText.color.a < 1.0f) // Fade the text to full opacity
                {
                    dialogueText.color += new Color(0, 0, 0, 1.5f * Time.deltaTime);
                    yield return null;
                }
            }
            if (dialogueCounter == 4)
            {
                while (dialogueText.color.a > 0)
                {
                    dialogueText.color -= new Color(0, 0, 0, 1.5f * Time.deltaTime);
                    dialogueBackground.GetComponent<SpriteRenderer>().color -= new Color(0, 0, 0, 1.5f * Time.deltaTime);
                    // The music pitch rises toward 1.1 only while the final fade-out runs, so it
                    // may stop short of 1.1.
                    if (Camera.main.GetComponent<AudioSource>().pitch < 1.1f)
                    {
                        Camera.main.GetComponent<AudioSource>().pitch += 0.1f * Time.deltaTime;
                    }
                    yield return null;
                }
                // Clearing this flag lets Update start the fight and lets player bullets do
                // damage.
                showDialogue = false;
            }
            
            yield return null;
        }
    }
}
