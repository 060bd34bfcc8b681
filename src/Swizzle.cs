using UnityEngine;

/// <summary>
/// Names of component selections; the values are not referenced in the code shown.
/// </summary>
public enum Swizzle {
	xz, xxyy, zzww, xy, zw
}
