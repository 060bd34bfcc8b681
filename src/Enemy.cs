using UnityEngine;

/// <summary>
/// Walks toward the player and, once in range, asks PlayerManager for a duel; fires a Shotgun.
/// </summary>
public class Enemy : Entity {
	public float ContactDamage = 10f;
	public float KnockBackForce = 10f;
	public float MovementSpeed = 1f;
	/// <summary>
	/// Under the 6 units at which PlayerManager drops a duel.
	/// </summary>
	public float DuelRange = 5f;
	/// <summary>
	/// Seconds of the fire animation left; the enemy stands until they run out.
	/// </summary>
	public float FinishFiring;
	public bool InConflict;

	private bool _dead;

	protected override void Start() {
		Weapon = new Shotgun(0f, 2f, this);
		base.Start();
	}

	protected override void Update() {
		if (CurrentHealth <= 0) {
			if (!_dead) {
				_dead = true;
				SetAnimationState("EnemyDie");
			}
			return;
		}
		base.Update();
		if (FinishFiring > 0) {
			FinishFiring -= Time.deltaTime;
			return;
		}
		Player player = PlayerManager.Instance.Player;
		if (InConflict || player == null) {
			return;
		}
		float distance = player.transform.position.x - transform.position.x;
		// A refused enemy keeps coming, and can touch the player.
		if (Mathf.Abs(distance) < DuelRange && player.CurrentHealth > 0 && PlayerManager.Instance.SetConflict(this)) {
			InConflict = true;
			// Holds its pose until PlayerManager sets the speed back when it fires.
			Animator.speed = 0;
			return;
		}
		transform.position = transform.position + new Vector3(Mathf.Sign(distance) * MovementSpeed * Time.deltaTime, 0, 0);
		Animator.CrossFade("EnemyWalk", 0.1f);
	}
}
