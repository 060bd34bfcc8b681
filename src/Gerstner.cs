using UnityEngine;

public static class Gerstner {
	/// <summary>
	/// The x and y of a position, for work in the 2D plane.
	/// </summary>
	public static Vector2 SwizzleXY(this Vector3 vector) {
		return new Vector2(vector.x, vector.y);
	}
}
