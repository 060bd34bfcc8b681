/*
 * Holds a weapon's bullet prefab, owner, damage and a cooldown timer that Update advances by
 * Time.deltaTime on each call. Shotgun and TommyGun fire only once CurrentCooldown reaches
 * MaxCooldown and then set it to zero, so Update must be called every frame for a weapon to become
 * ready again.
 */
using UnityEngine;

public abstract class Weapon {
	private GameObject _bullet;
	private float _maxCooldown;
	private float _currentCooldown;
	private Entity _owner;
	private float _damage;
	/// <summary>
	/// Fires a bullet at the specified angle
	/// </summary>
	/// <returns>Spawned Bullet, if applicable</returns>
	public abstract Bullet[] Fire(float angle);

	public Weapon(float maxCooldown, float damage, Entity owner) : this(maxCooldown, damage, Singleton<BulletManager>.Instance.DefaultBulletPrefab, owner) {
	}

	public Weapon(float maxCooldown, float damage, GameObject bullet, Entity owner) {
		_maxCooldown = maxCooldown;
		// Starts at 0, so a new weapon cannot fire until MaxCooldown has built up through Update
		// calls.
		_currentCooldown = 0;
		_bullet = bullet;
		_owner = owner;
		_damage = damage;
	}

	public GameObject Bullet {
		get { return _bullet; }
		set { _bullet = value; }
	}
	public float MaxCooldown {
		get { return _maxCooldown; }
		set { _maxCooldown = value; }
	}

	public float CurrentCooldown {
		get { return _currentCooldown; }
		set { _currentCooldown = value; }
	}

	public Entity Owner {
		get { return _owner; }
		set { _owner = value; }
	}

	public float Damage {
		get { return _damage; }
		set { _damage = value; }
	}

	public virtual void Update() {
		_currentCooldown += Time.deltaTime;
	}
}
