using UnityEngine;
using System.Xml.Serialization;

/// <summary>
/// Serialized under the root element "Settings", so the file format does not depend on the class
/// name.
/// </summary>
[XmlRoot("Settings")]
public class GameSettings : Settings {
	public float MusicVolume;
	public float SfxVolume;
	public int ResolutionWidth;
	public int ResolutionHeight;
	public bool Fullscreen;

	/// <summary>
	/// Resolved against Application.dataPath by the base class, so the file sits next to the game
	/// data.
	/// </summary>
	public override string FileName { get { return "Settings.xml"; } }

	public void Save() {
		Save<GameSettings>();
	}

	public static GameSettings Load() {
		return Load<GameSettings>(new GameSettings().FileName);
	}

	/// <summary>
	/// Creates a settings object containing the default values
	/// </summary>
	public override void Default() {
		MusicVolume = 0.75f;
		SfxVolume = 0.75f;
		ResolutionWidth = 1024;
		ResolutionHeight = 768;
		Fullscreen = false;
	}

	/// <summary>
	/// Updates this object if it's on a different version then the code
	/// </summary>
	protected override void Update() {
		// A stored zero is treated as missing and replaced by the default, so a volume
		// deliberately set to 0 comes back as 0.75 after a version change.
		GameSettings defaultSettings = DefaultSettings<GameSettings>();
		if(MusicVolume == 0)
			MusicVolume = defaultSettings.MusicVolume;
		if(SfxVolume == 0)
			SfxVolume = defaultSettings.SfxVolume;
		if(ResolutionWidth == 0)
			ResolutionWidth = defaultSettings.ResolutionWidth;
		if(ResolutionHeight == 0)
			ResolutionHeight = defaultSettings.ResolutionHeight;
	}
}
