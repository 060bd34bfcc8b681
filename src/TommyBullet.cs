/*
 * Bullet that holds still for a spawn delay, counted in scaled time, before running the base
 * Bullet update; the four-argument Initialize stores the delay and passes the rest on.
 */
using UnityEngine;

public class TommyBullet : Bullet
{
	private float _spawnDelay;
	private float _currentTime; 

	public void Initialize(Entity owner, Vector2 speed, float spawnDelay, float damage)
	{
		_spawnDelay = spawnDelay;
		_currentTime = 0f;
		
		Initialize(owner, speed, damage);
	}
	
	// Update is called once per frame
	protected override void Update()
	{
		if (_currentTime >= _spawnDelay)
		{
			base.Update();
		}
		else
		{
			_currentTime += Time.deltaTime;
		}
	}	
}
