/*
 * Pairs a name string with an AudioClip as one serializable entry.
 */
using UnityEngine;

[System.Serializable]
public struct AudioClipDictEntry {
    public string Name;
    public AudioClip Clip;
}
