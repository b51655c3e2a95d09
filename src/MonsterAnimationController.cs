/*
 * Drives a monster's Animator through its isMoved bool and its attack and death triggers. Movement
 * plays at the given speed, while stopping and every other call restore speed 1 so those clips run
 * at normal rate. ResetAnimation clears isMoved without touching speed.
 */
using UnityEngine;


public class MonsterAnimationController : IMonsterAnimation, IAnimationController {

    Animator animator;

    public MonsterAnimationController(Animator animator) {
        this.animator = animator;
    }

    public void Move(float speed, bool status) {
        if (status)
            animator.speed = speed;
        else
            ResetAnimatorSpeed();
        animator.SetBool("isMoved", status);
    }

    public void JumpInEarth() {
        ResetAnimatorSpeed();
    }

    public void JumpOfEarth() {
        ResetAnimatorSpeed();
    }

    public void Attack() {
        animator.SetTrigger("isAttack");
        ResetAnimatorSpeed();
    }

    public void DeathFromWorm() {
        animator.SetTrigger("DeathFromWorm");
        ResetAnimatorSpeed();
    }

    public void ResetAnimatorSpeed() {
        animator.speed = 1;
    }

    public void Death() {
        ResetAnimatorSpeed();
        animator.SetTrigger("IsDeath");
    }

    public void ResetAnimation() {
        animator.SetBool("isMoved", false);
    }
}
