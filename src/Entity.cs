using UnityEngine;

/// <summary>
/// Base of Player and Enemy: health, a weapon ticked every frame, and knockback that moves the
/// entity and dies down.
/// </summary>
public class Entity : MonoBehaviour {
	/// <summary>
	/// How fast SpeedForce dies down, as a share of it lost per second.
	/// </summary>
	private static readonly float SpeedForceDecay = 4f;

	public Animator Animator;
	public SpriteRenderer Renderer;
	public float CurrentHealth = 100f;
	public Vector2 SpeedForce;
	public Weapon Weapon;

	protected virtual void Start() {
	}

	protected virtual void Update() {
		if (Weapon != null) {
			Weapon.Update();
		}
		transform.position = transform.position + new Vector3(SpeedForce.x * Time.deltaTime, SpeedForce.y * Time.deltaTime, 0);
		SpeedForce = SpeedForce * Mathf.Max(0, 1 - SpeedForceDecay * Time.deltaTime);
	}

	public Bullet[] FireWeapon(float angle) {
		return Weapon.Fire(angle);
	}

	public void SetAnimationState(string name) {
		Animator.Play(name);
	}

	public virtual void HandleAnimation(Vector2 direction) {
	}
}
