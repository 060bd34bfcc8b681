using UnityEngine;

/// <summary>
/// Holds the bullet prefabs the weapons fire and the folder their bullets go in.
/// </summary>
public class BulletManager : Singleton<BulletManager> {
	public GameObject DefaultBulletPrefab;
	public GameObject TommyGunBullet;
	public Transform BulletFolder;
}
