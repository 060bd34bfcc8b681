using UnityEngine;

/// <summary>
/// Plays the named clips on the effects source; the music source holds the music volume.
/// </summary>
public class AudioManager : Singleton<AudioManager>
{
	public AudioClipDictEntry[] Clips;
	public AudioSource Music;
	public AudioSource Effects;

	public static void Reload()
	{
		Instance.Play("Reload");
	}

	public static void Death()
	{
		Instance.Play("Death");
	}

	private void Play(string clipName)
	{
		foreach (AudioClipDictEntry entry in Clips)
		{
			if (entry.Name == clipName)
			{
				Effects.PlayOneShot(entry.Clip);
			}
		}
	}
}
