/*
 * A player entity that starts idle, picks a walk or idle animation from its movement direction,
 * and takes contact damage with knockback from living enemies it overlaps.
 */
using UnityEngine;

public class Player : Entity {
    public float MovementSpeed = 5f;

    protected override void Start() {
        Animator.SetTrigger("Idle");
        base.Start();
    }

    protected override void Update() {
        base.Update();
    }

    public void Die() {
        Renderer.color = new Color(0, 0, 0, 0);
    }

    public override void HandleAnimation(Vector2 direction) {
        if (direction.x > 0) {
            Animator.CrossFade("PlayerWalkRight", 0.1f);
        } else {
            Animator.CrossFade("PlayerIDle", 0f);
        }
    }

    protected void OnTriggerEnter2D(Collider2D collider) {
        HandleCollisions(collider);
    }

    protected void OnTriggerStay2D(Collider2D collider) {
        HandleCollisions(collider);
    }

    /// <summary>
    /// Runs on enter and on every stay callback, so damage repeats for as long as the overlap
    /// lasts. Cos and Sin take radians, and the knockback points along the angle AngleBetween
    /// returns.
    /// </summary>
    private void HandleCollisions(Collider2D collider) {
        var enemy = collider.GetComponent<Enemy>();
        if (enemy != null &&
            enemy.CurrentHealth > 0 &&
            CurrentHealth > 0) {
            CurrentHealth -= enemy.ContactDamage;
            float angle =
                enemy.transform.position.SwizzleXY().AngleBetween(transform.position.SwizzleXY());
            SpeedForce = new Vector2(Mathf.Cos(angle) * enemy.KnockBackForce, Mathf.Sin(angle) * enemy.KnockBackForce);
        }
    }
}
