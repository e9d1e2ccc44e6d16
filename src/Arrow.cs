/*
 * Moves a projectile that has no physics body until Fire adds a Rigidbody2D and gives it a push.
 * Each frame after that, it turns the arrow to face along its velocity. It deactivates the arrow
 * once the arrow has nearly stopped after more than 1 s, or when it touches a Barrier-tagged
 * trigger. Reset and SoftReset clear fired and remove the body, so a later Fire can add a new one.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Arrow : MonoBehaviour
{
	private Rigidbody2D physics;
	public TrailRenderer trail;
	private float posX;
	private float prevPosX;
	private float posY;
	private float prevPosY;
	private bool fired = false;

	private float age = 0;
	
	// Update is called once per frame
	void Update ()
	{
		if (fired)
		{
			age = age + Time.deltaTime;
			var vel = GetComponent<Rigidbody2D>().velocity;

			if (Mathf.Abs(vel.x) < 0.01f && Mathf.Abs(vel.y) < 0.03f && age > 1)
			{
				this.gameObject.SetActive(false);
			}
			
			Quaternion _lookRotation = Quaternion.FromToRotation(Vector3.left, vel);
			transform.rotation = _lookRotation;
		}
		else
		{
			age = 0;
		}
	}
	

	
	void OnTriggerEnter2D(Collider2D col)
	{
		if (col.CompareTag("Barrier"))
		{
			this.gameObject.SetActive(false);
		}
	}

	public void Fire()
	{
		gameObject.AddComponent<Rigidbody2D>();
		physics = GetComponent<Rigidbody2D>();
		// Dividing by fixedDeltaTime makes this one-step force change velocity by about 20/mass
		// along local left; at mass 1 that is 20 units/s.
		physics.AddForce(20 * (transform.right * -1) / Time.fixedDeltaTime);

		trail.time = 0.4f;

		fired = true;
	}

	public void Reset()
	{
		trail.time = 0;
		fired = false;

		if (physics != null)
		{
			Destroy(physics);
		}
		
		this.gameObject.transform.eulerAngles = Vector3.zero;
		
	}
	
	public void SoftReset()
	{
		trail.time = 0;
		fired = false;

		if (physics != null)
		{
			Destroy(physics);
		}
	}
	
	IEnumerator Destroy()
	{ 
		yield return new WaitForSeconds(5);
		Destroy(this);
	}
}
