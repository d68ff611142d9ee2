using UnityEngine;

// Plays the game's music and sound effects by name. Clips load through Resources as AudioClip from
// Sounds/Music/<name> and Sounds/Effects/<name>; here a clip is a blank placeholder and playing it
// prints its name. The volumes are kept in PlayerPrefs.
public class BFSoundPlayer : BFSingleton<BFSoundPlayer> {

	public const string KMusicFolder = "Sounds/Music/";
	public const string KSoundsFolder = "Sounds/Effects/";
	public const string KMusicVolumeKey = "kMusicVolume";
	public const string KSoundVolumeKey = "kSoundVolume";

	public string CurrentMusicName { get; private set; }
	public AudioClip CurrentMusic { get; private set; }
	public bool IsMusicPaused { get; private set; }
	public string LastSoundName { get; private set; }

	private string SavedMusicName { get; set; }

	public float MusicVolume {
		get {
			return PlayerPrefs.GetFloat(KMusicVolumeKey, 1f);
		}
		set {
			PlayerPrefs.SetFloat(KMusicVolumeKey, value);
			PlayerPrefs.Save();
		}
	}

	public float SoundVolume {
		get {
			return PlayerPrefs.GetFloat(KSoundVolumeKey, 1f);
		}
		set {
			PlayerPrefs.SetFloat(KSoundVolumeKey, value);
			PlayerPrefs.Save();
		}
	}

	// Replaces the music that is playing.
	public void PlayMusicWithName(string name) {
		CurrentMusic = (AudioClip)Resources.Load(KMusicFolder + name, typeof(AudioClip));
		CurrentMusicName = name;
		IsMusicPaused = false;
		Debug.Log("***Sound*** music " + name + " at volume " + MusicVolume);
	}

	public void PlaySoundWithName(string name) {
		AudioClip clip = (AudioClip)Resources.Load(KSoundsFolder + name, typeof(AudioClip));
		BFDebug.NotUsed(clip);
		LastSoundName = name;
		Debug.Log("***Sound*** sound " + name + " at volume " + SoundVolume);
	}

	public void PauseMusic() {
		IsMusicPaused = true;
	}

	public void ResumeMusic() {
		IsMusicPaused = false;
	}

	// Remembers the music that is playing, for PlaySavedSong.
	public void SaveCurrentBGMusic() {
		SavedMusicName = CurrentMusicName;
	}

	public void PlaySavedSong() {
		if (SavedMusicName != null) {
			PlayMusicWithName(SavedMusicName);
		}
	}

	// Stops the sound effects that are playing.
	public void StopSound() {
		LastSoundName = null;
	}
}
