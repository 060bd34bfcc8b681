// Stand-in for the Unity engine, not Unity: parts that only hold state (animation, sprites,
// sound, camera, canvas groups, colliders). Nothing is drawn or heard.
using System.Collections.Generic;

namespace UnityEngine {
	public class Animator : Component {
		public float speed = 1f;

		/// <summary>
		/// The state or trigger last asked for.
		/// </summary>
		public string state { get; private set; }

		public void CrossFade(string stateName, float transitionDuration) {
			state = stateName;
		}

		public void Play(string stateName) {
			state = stateName;
		}

		public void SetTrigger(string name) {
			state = name;
		}
	}

	public class SpriteRenderer : Component {
		public Sprite sprite;
		public Color color = new Color(1, 1, 1, 1);
	}

	/// <summary>
	/// A blank placeholder with a name.
	/// </summary>
	public class Sprite : Object { }

	public class AudioClip : Object { }

	public class AudioSource : Component {
		public float volume = 1f;
		/// <summary>
		/// The clips played, with the volume they were played at, in order.
		/// </summary>
		public readonly List<(AudioClip clip, float volume)> played = new List<(AudioClip clip, float volume)>();

		public void PlayOneShot(AudioClip clip) {
			played.Add((clip, volume));
		}
	}

	public class Camera : Component { }

	public class CanvasGroup : Component {
		public float alpha = 1f;
	}

	public class Collider2D : Component { }

	/// <summary>
	/// A box of size around its transform's position.
	/// </summary>
	public class BoxCollider2D : Collider2D {
		public Vector2 size = new Vector2(1, 1);
	}
}
