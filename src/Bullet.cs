using UnityEngine;

/// <summary>
/// Flies from its owner at a fixed velocity; the first living entity other than its owner that it
/// touches takes its damage, and blood is left there.
/// </summary>
public class Bullet : MonoBehaviour {
	public float BaseSpeed = 20f;
	public GameObject BloodPrefab;

	private Entity _owner;
	private Vector2 _velocity;
	private float _damage;

	public void Initialize(Entity owner, Vector2 velocity, float damage) {
		_owner = owner;
		_velocity = velocity;
		_damage = damage;
		transform.position = owner.transform.position;
	}

	protected virtual void Update() {
		transform.position = transform.position + new Vector3(_velocity.x * Time.deltaTime, _velocity.y * Time.deltaTime, 0);
	}

	protected void OnTriggerEnter2D(Collider2D collider) {
		Entity entity = collider.GetComponent<Entity>();
		if (entity != null && entity != _owner && entity.CurrentHealth > 0) {
			entity.CurrentHealth -= _damage;
			Blood blood = this.Instantiate<Blood>(BloodPrefab);
			blood.transform.position = transform.position;
			Destroy(gameObject);
		}
	}
}
