/*
 * Once the cooldown has reached its maximum, Fire spawns a burst of bullets (12 by default) from
 * the weapon's prefab under the BulletManager's folder. Each is aimed at a random angle within the
 * spread around the requested angle, and the cooldown is then reset; before that Fire returns
 * null.
 */
using UnityEngine;
using System.Collections.Generic;

public class Shotgun : Weapon {
	private static readonly int DefaultShotCount = 12;
	private static readonly float DefaultSpread = 0.3f;

	private int _shotCount;
	private float _spread;

	public Shotgun(float maxCooldown, float damage, Entity owner) : this(maxCooldown, damage, owner, DefaultShotCount, DefaultSpread) { }

	public Shotgun(float maxCooldown, float damage, Entity owner, int shotCount, float spread) : base(maxCooldown, damage, owner) {
		_shotCount = shotCount;
		_spread = spread;
	}

	public override Bullet[] Fire(float angle) {
		if(CurrentCooldown >= MaxCooldown) {
			// fire
			List<Bullet> bullets = new List<Bullet>();
			for(int i = 0; i < _shotCount; i++) {
				Bullet bullet = Singleton<BulletManager>.Instance.Instantiate<Bullet>(this.Bullet);
				bullet.transform.parent = Singleton<BulletManager>.Instance.BulletFolder;
				// Angles are radians for Mathf.Cos and Sin; the default spread 0.3 gives offsets
				// between -0.15 and 0.15.
				float shotAngle = Random.Range(-_spread / 2, _spread / 2) + angle;
				Vector2 vel = new Vector2(Mathf.Cos(shotAngle) * bullet.BaseSpeed, Mathf.Sin(shotAngle) * bullet.BaseSpeed);
				bullet.Initialize(Owner, vel, Damage);
				bullets.Add(bullet);
			}

			CurrentCooldown = 0;
			return bullets.ToArray();
		} else {
			return null;
		}
	}
}
