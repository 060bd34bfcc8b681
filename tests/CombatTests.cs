/*
 * Only two modes here; Unity's Navigation.Mode also has None, Horizontal and Vertical, so the
 * numeric values differ.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Bullets, contact and the weapons, in the main scene the example host builds.
/// </summary>
public class CombatTests : World {
	[Fact]
	public void BulletHurtsTheFirstLivingEntityButItsOwnerLeavesBloodAndIsGone() {
		Player player = StartMain().Player;
		Enemy[] enemies = All<Enemy>();
		// With the first enemy's health at zero, the bullet flying left passes it by: its health
		// stays at 0 and the player takes the hit.
		enemies[0].CurrentHealth = 0;
		Bullet bullet = player.Instantiate<Bullet>(BulletManager.Instance.DefaultBulletPrefab);
		// The bullet starts at the second enemy's x, as asserted next. The 5 passed here matches
		// the loss below, taking the player from 100 to 95.
		bullet.Initialize(enemies[1], new Vector2(-bullet.BaseSpeed, 0), 5);
		Assert.Equal(enemies[1].transform.position.x, bullet.transform.position.x);
		Program.Wait(1.2f);
		Assert.Equal(60, enemies[1].CurrentHealth);
		Assert.Equal(0, enemies[0].CurrentHealth);
		Assert.Equal(95, player.CurrentHealth);
		Assert.InRange(All<Blood>().Single().transform.position.x, player.transform.position.x, player.transform.position.x + 1);
		// Compared with == because a destroyed Unity object equals null only through
		// UnityEngine.Object's operator.
		Assert.True(bullet == null);
	}

	[Fact]
	public void LivingEnemyTouchingThePlayerCostsContactDamageAndKnocksItBack() {
		Player player = StartMain().Player;
		Enemy enemy = All<Enemy>()[0];
		float x = player.transform.position.x;
		// 0.95 units right of the player at height 0.16, close enough for contact within one
		// frame.
		enemy.transform.position = new Vector3(x + 0.95f, 0.16f, 0);
		Engine.Step(Program.Frame);
		Assert.Equal(100 - enemy.ContactDamage, player.CurrentHealth);
		Assert.True(player.SpeedForce.x < 0);
		Program.Wait(1.5f);
		Assert.Equal(100 - enemy.ContactDamage, player.CurrentHealth);
		Assert.True(player.transform.position.x < x - 1);
		// After 1.5 seconds the push has faded to under a tenth of the enemy's knockback force.
		Assert.True(Mathf.Abs(player.SpeedForce.x) < 0.1f * enemy.KnockBackForce);

		// A dead enemy on top of the player costs no further health.
		enemy.CurrentHealth = 0;
		enemy.transform.position = player.transform.position;
		Program.Wait(0.2f);
		Assert.Equal(100 - enemy.ContactDamage, player.CurrentHealth);
	}

	[Fact]
	public void WeaponFiresOnlyOnceItsCooldownHasPassed() {
		Player player = StartMain().Player;
		var gun = new Shotgun(0.5f, 2, player);
		// Firing straight after creation gives null. After a 0.5 second step and an Update, a
		// volley of 12 comes out, and firing again at once gives null.
		Assert.Null(gun.Fire(0));
		Engine.Step(0.5f);
		gun.Update();
		Assert.Equal(12, gun.Fire(0).Length);
		Assert.Null(gun.Fire(0));
	}

	[Fact]
	public void ShotgunFiresItsVolleyInsideTheSpread() {
		Player player = StartMain().Player;
		Vector3 start = player.transform.position;
		Bullet[] volley = new Shotgun(0, 2, player, 8, 0.3f).Fire(1);
		Assert.All(volley, b => Assert.Same(BulletManager.Instance.BulletFolder, b.transform.parent));
		Engine.Step(0.1f);
		float[] angles = volley.Select(b => Mathf.Atan2(b.transform.position.y - start.y, b.transform.position.x - start.x)).ToArray();
		Assert.Equal(8, angles.Length);
		// With Fire(1) and a spread of 0.3, each angle measured from the start after 0.1 seconds
		// must lie within 1 ± 0.15.
		Assert.All(angles, a => Assert.InRange(a, 0.85f, 1.15f));
		Assert.True(angles.Distinct().Count() > 1);
	}

	[Fact]
	public void TommyGunBulletsStartOneAfterAnother() {
		Player player = StartMain().Player;
		float x = player.transform.position.x;
		Bullet[] burst = player.Weapon.Fire(0);
		Assert.Equal(6, burst.OfType<TommyBullet>().Count());
		Engine.Step(Program.Frame);
		// One frame in, only one of the six bullets has passed the start x. The later checks need
		// every bullet past it, in descending order with no two at the same x.
		Assert.Equal(1, burst.Count(b => b.transform.position.x > x));
		Program.Wait(0.15f);
		float[] xs = burst.Select(b => b.transform.position.x).ToArray();
		Assert.All(xs, bx => Assert.True(bx > x));
		Assert.Equal(xs.OrderByDescending(bx => bx), xs);
		Assert.Equal(xs.Length, xs.Distinct().Count());
	}
}
