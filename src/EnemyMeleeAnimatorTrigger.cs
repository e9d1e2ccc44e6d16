using UnityEngine;

/// <summary>
/// On a shield-bearer: swings when the knight comes near.
/// </summary>
public class EnemyMeleeAnimatorTrigger : MonoBehaviour
{
    public Animator animator;

    public void animateAttack()
    {
        animator.SetTrigger("Attack");
    }
}
