using UnityEngine;

/// <summary>
/// Left where a bullet hits; SwapBloodyVersion props soak it up.
/// </summary>
public class Blood : MonoBehaviour {
}
