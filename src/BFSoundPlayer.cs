using UnityEngine;

// Plays the game's music and sound effects by name. Clips load through Resources as AudioClip from
// Sounds/Music/<name> and Sounds/Effects/<name>; here a clip is a blank placeholder and playing it
// prints its name. The volumes are kept in PlayerPrefs.
public class BFSoundPlayer : BFSingleton<BFSoundPlayer>
{
	private string CurrentMusicName;
	private string SavedMusicName;

	public float MusicVolume
	{
		get
		{
			return PlayerPrefs.GetFloat("kMusicVolume", 1f);
		}
		set
		{
			PlayerPrefs.SetFloat("kMusicVolume", value);
			PlayerPrefs.Save();
		}
	}

	public float SoundVolume
	{
		get
		{
			return PlayerPrefs.GetFloat("kSoundVolume", 1f);
		}
		set
		{
			PlayerPrefs.SetFloat("kSoundVolume", value);
			PlayerPrefs.Save();
		}
	}

	// Replaces the music that is playing.
	public void PlayMusicWithName(string name)
	{
		Resources.Load("Sounds/Music/" + name, typeof(AudioClip));
		CurrentMusicName = name;
		Debug.Log("***Sound*** music " + name + " at volume " + MusicVolume);
	}

	public void PlaySoundWithName(string name)
	{
		Resources.Load("Sounds/Effects/" + name, typeof(AudioClip));
		Debug.Log("***Sound*** sound " + name + " at volume " + SoundVolume);
	}

	// Nothing plays here, so pausing, resuming and stopping have nothing to act on.
	public void PauseMusic()
	{
	}

	public void ResumeMusic()
	{
	}

	public void StopSound()
	{
	}

	// Remembers the music that is playing, for PlaySavedSong.
	public void SaveCurrentBGMusic()
	{
		SavedMusicName = CurrentMusicName;
	}

	public void PlaySavedSong()
	{
		if (SavedMusicName != null)
		{
			PlayMusicWithName(SavedMusicName);
		}
	}
}
