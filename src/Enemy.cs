/*
 * Runs an enemy's life cycle. Enabling it turns both colliders back on and hides the death sprite.
 * It deactivates itself once the Knight is more than 15 units to its right. Calling death turns
 * the colliders off, shows the death sprite, throws a points object upward and deactivates the
 * enemy 0.13 s later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Enemy : MonoBehaviour
{

	public GameObject pointsGainSprite;
	public SpriteRenderer deathsprite;
	public BoxCollider2D trigger;
	public BoxCollider2D hitBox;

	// Use this for initialization
	void OnEnable()
	{
		// This undoes what death switched off, so a reactivated enemy can be hit again.
		trigger.enabled = true;
		hitBox.enabled = true;
		deathsprite.transform.gameObject.SetActive(false);
	}
	
	void LateUpdate()
	{
		var knightPosition = Singleton<Knight>.Instance.transform.position;

		if (knightPosition.x - transform.position.x > 15)
		{
			this.gameObject.SetActive(false);
		}
	}

	public virtual GameObject death()
	{
		trigger.enabled = false;
		hitBox.enabled = false;

		deathsprite.transform.gameObject.SetActive(true);

		StartCoroutine(deathCountdown(0.13f));
		var pointsTraveler = Instantiate(pointsGainSprite, this.transform.position, Quaternion.identity).GetComponent<Rigidbody2D>();
		
		pointsTraveler.AddForce(2 *(transform.up * 5) / Time.fixedDeltaTime);

		return pointsTraveler.gameObject;
	}

	public IEnumerator deathCountdown(float time)
	{

		yield return new WaitForSeconds(time);
		
		this.gameObject.SetActive(false);
		
	}
}
