using System;
using UnityEngine;
using System.Xml.Serialization;
using System.IO;

/// <summary>
/// Base for XML settings files; Version is compared with GameManager.ClientVersion on load to
/// trigger Update.
/// </summary>
public abstract class Settings {
	public int Version;

	public Settings () {
		// Set here so a freshly made default object already counts as current; the deserializer
		// then overwrites it with the stored value.
		Version = Singleton<GameManager>.Instance.ClientVersion;
	}

	/// <summary>
	/// File name to save and read to/from when loading
	/// </summary>
	public abstract string FileName { get; }
	/// <summary>
	/// Updates this instance if it's version doesn't match the current version in code
	/// </summary>
	protected abstract void Update ();
	/// <summary>
	/// Resets this instance to the default values
	/// </summary>
	public abstract void Default ();
	/// <summary>
	/// T chooses the serializer's type and should be the concrete class, or the XML root and fields
	/// will not match.
	/// </summary>
	protected virtual void Save<T> () where T : Settings, new(){
		XmlSerializer serializer = new XmlSerializer(typeof(T));

		// FileMode.Create truncates any existing file. If Serialize throws, the stream is not
		// closed.
		FileStream stream = new FileStream(Path.Combine(Application.dataPath, FileName), FileMode.Create);

		serializer.Serialize(stream, this);

		stream.Close();
	}
	/// <summary>
	/// Loads the specified file
	/// </summary>
	/// <param name="fileName">
	/// The file to load
	/// </param>
	/// <returns>
	/// If the file was found and loaded correctly, you will get back your requested type.
	/// <para>If there was an error while loading, or the file wasn't found, you will get back the requested type with the default values</para>
	/// </returns>
	protected static T Load<T> (string fileName) where T : Settings, new() {
		XmlSerializer serializer = new XmlSerializer(typeof(T));
		try {
			// make object
			T mySettingsData = null;
			// The version check happens inside the using block, so Update runs before the stream
			// is closed.
			using(FileStream stream = new FileStream(Path.Combine(Application.dataPath, fileName), FileMode.Open)) {
				mySettingsData = (T)serializer.Deserialize(stream);
				if(mySettingsData.Version != Singleton<GameManager>.Instance.ClientVersion) {
					Debug.Log(string.Format("{0} file is on a different version as code, updating", fileName));
					mySettingsData.Update();
				}
			}
			return mySettingsData;
		} catch(Exception exception) {
			// stream failed
			if(exception is FileNotFoundException) {
				Debug.Log(string.Format("{0} file was not found, creating file", fileName));
				return DefaultSettings<T>();
			} else {
				Debug.Log(string.Format("{0} file corrupted, recreating file", fileName));
				return DefaultSettings<T>();
			}
		}
	}

	/// <summary>
	/// Makes a copy of the this settings object with the default values
	/// </summary>
	/// <returns>
	/// A settings object with the default values
	/// </returns>
	public static T DefaultSettings<T> () where T : Settings, new() {
		// A new object has the current version, so defaults never trigger Update.
		T settings = new T();
		settings.Default();
		return settings;
	}
}
