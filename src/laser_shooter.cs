/*
 * Fires a growing laser along this object's up axis, drawn with a LineRenderer and driven by the
 * FireLaser coroutine until the line is disabled; Reset restarts it. Each frame a 3D raycast
 * reaches one unit past the current length: on a miss the beam extends 5 units per second up to
 * 50, and on a hit it ends at the hit point. Hitting an object tagged PlayerCube costs its
 * parent's player 1 health for that frame and drops length and width to zero.
 */
using UnityEngine;
using System.Collections;

public class laser_shooter : MonoBehaviour
{
	public GameObject playerHit;
	public GameObject shotEffect;
	public AudioClip laserClip;
	private AudioSource laserSource;

	private LineRenderer line;
	private float laser_length;
	private float laser_width;
	// Use this for initialization
	void Start ()
	{
		line = gameObject.GetComponent<LineRenderer>();
		line.enabled = false;
	
		laser_length = 0;
		line.SetWidth(0,0);
		laser_width = 0;

		laserSource = gameObject.AddComponent<AudioSource>();
		laserSource.clip = laserClip;

		StartCoroutine("FireLaser");
	}

	public void Reset()
	{
		StopCoroutine("FireLaser");
		StartCoroutine("FireLaser");
	}
	IEnumerator FireLaser()
	{
		line = gameObject.GetComponent<LineRenderer>();
		line.enabled = true;

		laser_length = 0;

		while(line.enabled)
		{
			Ray ray = new Ray(transform.position, transform.up);
		
			// Width grows 0.5 per second and stops once it passes 0.33.
			if (laser_width <= 0.33f)
			{
				line.SetWidth(laser_width,laser_width);
				laser_width += 0.5f*Time.deltaTime;
			}
			line.SetPosition(0,ray.origin);
		

			RaycastHit hit;
			if(Physics.Raycast(ray,out hit, laser_length + 1))
			{
				line.SetPosition (1,hit.point);

				if (hit.transform.tag == "PlayerCube")
				{
					hit.transform.parent.GetComponent<player>().AddHealth (-1);

					// Setting laser_length back to 0 makes the next miss play the sound and shot
					// effect again.
					laser_length = 0;
					laser_width = 0;
					
					// Integer 0..9; only 8 or 9 pass, a 1 in 5 chance of a hit effect.
					if (Random.Range(0,10) > 7)
					{
						Instantiate(playerHit, hit.point, Quaternion.identity);
					}
				}
			}
			else
			{
				if (laser_length == 0)
				{
					laserSource.Play();
					Instantiate(shotEffect, gameObject.transform.position, Quaternion.identity);
				}
				line.SetPosition(1,ray.GetPoint(laser_length));
				if (laser_length < 50)
				{
					laser_length+=5*Time.deltaTime;
				}
			}
			yield return null;
		}
		line.enabled = false;
	}

}
