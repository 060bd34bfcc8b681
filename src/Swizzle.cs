using UnityEngine;

/// <summary>
/// Names of component selections; nothing in the game reads the values.
/// </summary>
public enum Swizzle {
	xz, xxyy, zzww, xy, zw
}
