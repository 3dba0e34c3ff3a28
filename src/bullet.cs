/*
 * Moves a bullet along its local up axis each frame and deactivates it once it leaves a box around
 * the play area. Player bullets may travel up to y 15, while other bullets stop at y 5.
 * SetBulletType chooses the sprite by index, resizes the collider for monster bullets and enables
 * the collider for player bullets.
 */
using UnityEngine;

public class bullet : MonoBehaviour {

	private float speed;
	private int type;
	private int damageLevel;
	private Transform myTransform;

	public GameObject bombingEffect;
	public ParticleSystem bulletEffect;
	public Sprite[] sprites;
	public bool playerBullet;

	void Start () {
		myTransform = gameObject.transform;
	}
	
	void Update () {
		// The movement is in local space, so the object's rotation sets the direction of travel.
		myTransform.Translate(Vector3.up*speed*Time.deltaTime);
		if(!playerBullet){
			if(myTransform.position.x > 4 || myTransform.position.x < -4 || myTransform.position.y > 5 || myTransform.position.y < -5){
				// Leaving the bounds deactivates the object rather than destroying it.
				gameObject.SetActive(false);
			}
		}else{
			if(myTransform.position.x > 4 || myTransform.position.x < -4 || myTransform.position.y > 15 || myTransform.position.y < -5){
				gameObject.SetActive(false);
			}
		}
	}

	//* General setter/getter functions

	public void SetSpeed(float amount){
		speed = amount;
	}

	public void AddSpeed(float amount){
		speed += amount;
	}

	public float GetSpeed(){ 
		return speed; 
	}

	public void SetBulletType(int amount){
		type = amount;
		// The type must be a valid index into sprites, or this line throws.
		gameObject.GetComponent<SpriteRenderer>().sprite = sprites[type];

		if(gameObject.tag == "MonsterBullet"){
			// Types 0 to 7 get a square hitbox and types 8 to 14 a narrow, tall one. Any other
			// type keeps its current collider size.
			if(type >= 0 && type <= 7){gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.21f, 0.21f);}
			if(type >= 8 && type <= 14){gameObject.GetComponent<BoxCollider2D>().size = new Vector2(0.1f, 0.25f);}
		}

		if(playerBullet){
			// The collider is only ever enabled here, never disabled.
			gameObject.GetComponent<BoxCollider2D>().enabled = true;
		}
	}

	public int GetBulletType(){ 
		return type; 
	}

	public void SetDamage(int amount){
		damageLevel = amount;
	}

	public int GetDamage(){
		return damageLevel;
	}
}
