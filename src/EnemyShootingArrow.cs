/*
 * An archer enemy that runs a per-frame state machine once the knight comes near. It loads a
 * single arrow onto the bow, picks an aim angle, turns the bow toward it, fires, then waits three
 * seconds in a coroutine before returning to Ready. Every frame the bow eases toward targetAngle
 * whatever the state, so the states only change the target. OnEnable resets the state, the
 * colliders and the sprites, so a deactivated instance starts fresh when it is enabled again.
 * death() stops shooting, shows the death sprite and launches a points sprite upward.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EnemyShootingArrow : Enemy
{
    public GameObject arrowPrefab;
    public GameObject bow;
    public ShootState state;
    public Arrow currentArrow;
    public float distance = 10;

    private float targetAngle;
    private float speed = 2;

    private void OnEnable()
    {
        state = ShootState.Ready;
        targetAngle = 20;
        trigger.enabled = true;
        hitBox.enabled = true;
        deathsprite.transform.gameObject.SetActive(false);
        currentArrow.gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {

        // Only x is compared: once the knight is more than 15 units to the right, the archer
        // switches itself off, though the rest of this Update still runs this frame.
        if (Singleton<Knight>.Instance.transform.position.x - transform.position.x > 15)
        {
            gameObject.SetActive(false);
        }
        switch (state)
        {
            case ShootState.Ready:
                if (Vector3.Distance(transform.position, Singleton<Knight>.Instance.transform.position) < distance)
                {
                    state = ShootState.Loading;
                }
                break;
            case ShootState.Loading:
                Vector3 pos = bow.transform.position;
                // The first shot creates the arrow as a child of the bow; later shots reactivate
                // and Reset that same instance.
                if (currentArrow == null)
                {
                    currentArrow = Instantiate(arrowPrefab, pos, Quaternion.identity).GetComponent<Arrow>();
                    currentArrow.transform.parent = bow.transform;
                }
                else
                {
                    currentArrow.gameObject.SetActive(true);
                    currentArrow.Reset();
                    currentArrow.transform.position = pos;
                }
                currentArrow.transform.eulerAngles = Vector3.zero;
                state = ShootState.Deciding;
                break;
            case ShootState.Deciding:
                targetAngle = UnityEngine.Random.Range(-25, -50);
                state = ShootState.Aiming;
                break;
            case ShootState.Aiming:
                // Aiming ends within 5 degrees of the target; DeltaAngle handles wrap-around, so a
                // z of 330 against a target of -30 counts as 0 apart.
                if (Mathf.Abs(Mathf.DeltaAngle(bow.transform.eulerAngles.z, targetAngle)) < 5)
                {
                    // reached selected angle
                    state = ShootState.Shooting;
                }
                break;
            case ShootState.Shooting:
                //shoot
                currentArrow.Fire();
                // Moving to Waiting first means Shooting lasts one frame, so Fire and the
                // coroutine each run once per shot.
                state = ShootState.Waiting;
                StartCoroutine(ResetFiredArrow(3));
                break;
            case ShootState.Waiting:
                // While waiting, the bow drifts back to its resting 20 degrees.
                targetAngle = 20;
                break;
        }
        // Each frame Slerp covers a fraction deltaTime*speed of the remaining turn (about 3% at 60
        // fps), so the bow approaches the target but never lands on it exactly; hence the 5-degree
        // tolerance.
        bow.transform.localRotation = Quaternion.Slerp(bow.transform.localRotation, Quaternion.AngleAxis(targetAngle, Vector3.forward), Time.deltaTime * speed);
    }

    /// <summary>
    /// Waits for the specified time, then sets the state back to Ready.
    /// </summary>
    IEnumerator ResetFiredArrow(float delay)
    {
        yield return new WaitForSeconds(delay);
        state = ShootState.Ready;
    }

    /// <summary>
    /// Cycle order: Ready, Loading, Deciding, Aiming, Shooting, Waiting, then back to Ready through
    /// ResetFiredArrow.
    /// </summary>
    public enum ShootState
    {
        Ready,
        Loading,
        Deciding,
        Aiming,
        Shooting,
        Waiting,

    }

    public override GameObject death()
    {
        // Waiting stops loading and firing; the trigger and the hitbox go off so the archer can't
        // be hit again.
        state = ShootState.Waiting;

        trigger.enabled = false;
        hitBox.enabled = false;
        deathsprite.transform.gameObject.SetActive(true);
        StartCoroutine(deathCountdown(0.5f));

        Rigidbody2D pointsTraveler = Instantiate(pointsGainSprite, transform.position, Quaternion.identity).GetComponent<Rigidbody2D>();
        // With the default force mode, a force of F/fixedDeltaTime over one physics step changes
        // velocity by F/mass, so this acts as an upward push of 10.
        pointsTraveler.AddForce(2 * (transform.up * 5) / Time.fixedDeltaTime);
        return pointsTraveler.gameObject;
    }
}
