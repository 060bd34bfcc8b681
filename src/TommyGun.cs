/*
 * Works like Shotgun but uses the BulletManager's TommyGunBullet prefab and TommyBullet instances.
 * When the cooldown is full, Fire creates six bullets by default within a narrow 0.05 spread,
 * gives each an increasing delay value, resets the cooldown and returns them; before that it
 * returns null.
 */
using UnityEngine;
using System.Collections.Generic;

public class TommyGun : Weapon {
	private static readonly int DefaultShotCount = 6;
	private static readonly float DefaultSpread = 0.05f;
	private static readonly float DefaultDelay = 0.02f;

	private int _shotCount;
	private float _spread;

	public TommyGun(float maxCooldown, float damage, Entity owner) : this(maxCooldown, damage, owner, DefaultShotCount, DefaultSpread) { }

	public TommyGun(float maxCooldown, float damage, Entity owner, int shotCount, float spread) : base(maxCooldown, damage, Singleton<BulletManager>.Instance.TommyGunBullet, owner) {
		_shotCount = shotCount;
		_spread = spread;
	}

	public override Bullet[] Fire(float angle) {
		if(CurrentCooldown >= MaxCooldown) {
			// fire
			List<Bullet> bullets = new List<Bullet>();
			for(int i = 0; i < _shotCount; i++) {
				TommyBullet bullet = Singleton<BulletManager>.Instance.Instantiate<TommyBullet>(this.Bullet);
				bullet.transform.parent = Singleton<BulletManager>.Instance.BulletFolder;
				float shotAngle = Random.Range(-_spread / 2, _spread / 2) + angle;
				Vector2 vel = new Vector2(Mathf.Cos(shotAngle) * bullet.BaseSpeed, Mathf.Sin(shotAngle) * bullet.BaseSpeed);
				// The i-th bullet gets i * 0.02, so the default six get 0, 0.02 and so on up to
				// 0.1; DefaultDelay applies even when a custom shot count is passed.
				bullet.Initialize(Owner, vel, i * DefaultDelay, Damage);
				bullets.Add(bullet);
			}

			CurrentCooldown = 0;
			return bullets.ToArray();
		} else {
			return null;
		}
	}
}
