/*
 * Keeps the player's progress, held by the BKPlayer singleton, in a local file and restores it.
 * LoadPlayerDictionary either seeds the player from a built-in starting dictionary or reads the
 * Base64 save file. It accepts that file only when a SHA1 over the JSON plus a stored ticks
 * timestamp matches the signature stored beside it. SaveGame adds the time since a PlayerPrefs
 * tick checkpoint to the player's playing time and moves the checkpoint to now. It writes the file
 * only after loading has finished. GameData and LoadGameData move the player as plain UTF-8 JSON,
 * with no signature or Base64.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.IO;
using BFStringExtensions;
using BFObjectExtensions;

public class BKGameLoader : BFSingleton<BKGameLoader> 
{
	public event System.Action OnGameSaved;
	public event System.Action OnGameLoaded;
    public event System.Action OnGameDataLoaded;
    public event System.Action OnGameDataVerificationFailed;

    const string CONST_PLAYER_SAVE_FILE = "Player.txt";
    const string kLastTimeCheckpoint = "kLastLoadTime";
    const string kGameLoaderSignatureKey = "Player appirate string";
    const string kGameLoaderSignatureTimestampKey = "Player unistack purhcase timestamp";

    /// <summary>
    /// True whenever the file exists; its content is not checked, so a damaged file still sends
    /// LoadPlayerDictionary to ReadPlayerData, which then reports failure.
    /// </summary>
    bool HasSavedData
    {
        get
        {
            if (File.Exists(DataPath))
            {
                return true;
            }
            return false;
        }
    }

    string DataPath
    {        
        get
        {
			// The file name is fixed, so every read and write in this class uses this one path; it
			// is rebuilt and logged on each access.
			string result = Application.persistentDataPath + "/" + CONST_PLAYER_SAVE_FILE;
			
			Debug.Log ("***Game Loader***  Data Path is " + result);

			return result;
        }

    }

	/// <summary>
	/// Starting state, fed straight to BKPlayer.DeserializeFromJSON in place of a saved file. It
	/// has location and region 1, starting resources from BKConstants, one kitten, one bread and
	/// five ovens.
	/// </summary>
	JSON BuildInitialPlayerDictionary ()
	{
		JSON dict = new JSON ();

		dict ["location-code"] = 1;

		BKLocationState state = new BKLocationState ();
		state.Unlocked = true;
		JSON location_states = new JSON ();
		// Location states are keyed by the location code as a string, here "1".
		location_states ["1"] = state.Serialize ();
		dict ["locations-state"] = location_states;

		int[] regions = { 1 };
		dict ["visited-regions-codes"] = regions;

		dict ["region-code"] = 1;

		JSON resources = new JSON ();
		resources ["flour"] = BKConstants.KInitialResourceFlour;
		resources ["meowbux"] = BKConstants.KInitialResourceMeowbux;
		resources ["food"] = BKConstants.KInitialResourceFood;
		resources ["captureBread"] = BKConstants.KInitialResourceCaptureBread;
		dict ["resources"] = resources;

		JSON kitten = new JSON ();
		kitten ["name"] = "Ginger";
		kitten ["hit-points"] = 999999;
		kitten ["energy"] = 5;
		kitten ["xp"] = 400;
		kitten ["def-code"] = BKConstants.KInitialFreeKittenCode;
		
		JSON[] kittens_array = {kitten};
		
		// The starting kitten code appears three times (seen list, kittens array, team list);
		// these must stay in step if the starting kitten changes.
		int[] seen_kitten_codes = {BKConstants.KInitialFreeKittenCode};
		dict["seen-kitten-codes"] = seen_kitten_codes;
		
		dict["kittens"] = kittens_array;
		
		int[] kitten_codes = {BKConstants.KInitialFreeKittenCode};
		
		JSON team = new JSON();
		team["kittens"] = kitten_codes;
		
		dict["team"] = team;
		
		JSON unlocked_oven = new JSON ();
		unlocked_oven["unlocked"] = true;
		JSON locked_oven = new JSON ();
		locked_oven["unlocked"] = false;
		
		// unlocked_oven is added twice and locked_oven three times, giving five slots: indexes 0–1
		// unlocked and 2–4 locked.
		List<JSON> ovens = new List<JSON>();
		ovens.Add (unlocked_oven);
		ovens.Add (unlocked_oven);
		ovens.Add (locked_oven);
		ovens.Add (locked_oven);
		ovens.Add (locked_oven);
		
		List<JSON> breads = new List<JSON> ();
		JSON bread = new JSON ();
		bread ["def-code"] = 1;
		breads.Add (bread);
		
		JSON bakery = new JSON();
		bakery["breads"] = breads;
		bakery["ovens"] = ovens;
		
		dict["bakery"] = bakery;
		
		dict["total-playing-time"] = 0;

		return dict;
	}

	/// <summary>
	/// ReadPlayerData undoes these steps in reverse. The two key names and the hash input order
	/// (JSON text, then timestamp text) must match on both sides.
	/// </summary>
	void WritePlayerData()
	{
		var progress_json = BFSingleton<BKPlayer>.Instance.Serialize ();

		var timestamp = DateTime.Now.Ticks.ToString();
		var sha = (progress_json.serialized + timestamp).CalculateSHA1();
		Debug.LogWarning ("***Game Loader*** WRITE player data, signature: " + sha + " timestamp " + timestamp);
		
		// The signature fields are added after hashing, so the hash covers only the unsigned JSON
		// and the reader must strip them before recomputing.
		progress_json[kGameLoaderSignatureTimestampKey] = timestamp;
		progress_json[kGameLoaderSignatureKey] = sha;
		
		var base64Progress = progress_json.serialized.Base64Encode ();

		File.WriteAllText(DataPath, base64Progress);
	}

	/// <summary>
	/// Returns true only when the recomputed hash equals the stored one, and only then is the
	/// player replaced. Any exception, such as a missing file, bad Base64, bad JSON or a missing
	/// key, is caught and returns false with the player untouched.
	/// </summary>
	bool ReadPlayerData()
	{
		try
		{
			var progress = File.ReadAllText(DataPath);
			
			var decodedJsonString = progress.Base64Decode();
			var progress_json = new JSON (decodedJsonString);
			var signature = progress_json.ToString(kGameLoaderSignatureKey);
			var timestamp = progress_json.ToString(kGameLoaderSignatureTimestampKey);
			
			// Stripping both fields rebuilds the JSON that was hashed at write time; the check
			// passes only if serializing again gives exactly the same text.
			progress_json.fields.Remove(kGameLoaderSignatureKey);
			progress_json.fields.Remove(kGameLoaderSignatureTimestampKey);
			
			var unsigned_progress = progress_json.serialized;

			var computed_signature = (unsigned_progress + timestamp).CalculateSHA1();
			
			Debug.LogWarning ("***Game Loader*** READ player data signature: " + signature + " timestamp " + timestamp + " computed signature " + computed_signature);

			if (computed_signature.Equals(signature))
			{
				BFSingleton<BKPlayer>.Instance.DeserializeFromJSON(progress_json);
				return true;
			}
			else
			{
				return false;
			}
		}
		catch (Exception ex)
		{
			BFDebug.NotUsed (ex);
			
			return false;
		}
	}

	public bool InitAndLoadGame(bool forceLoadFromZero = false)
	{
		// Definitions are loaded before any player data is read or built.
		BFSingleton<BFGameObjectDefinitions>.Instance.LoadFromFile("DefinitionsJson");
		
		if (LoadPlayerDictionary(forceLoadFromZero))
		{
			// A successful load also takes the player out of any battle; on failure only
			// OnGameDataVerificationFailed fires and the player keeps its earlier state.
			BFSingleton<BKPlayer>.Instance.LeaveBattle();
            this.Notify(OnGameLoaded);            
            return true;
		}
		else
		{
			this.Notify(OnGameDataVerificationFailed);
            return false;
		}
	}

	/// <summary>
	/// The starting dictionary is used when there is no file or loadFromZero is set, and that path
	/// always returns true. In both branches the checkpoint is reset and HasFinishedLoading becomes
	/// true, even after a failed check. A later SaveGame then writes the current player to the
	/// file.
	/// </summary>
	public bool LoadPlayerDictionary (bool loadFromZero = false)
	{
		bool verificationSucceeded = true;
		if (HasSavedData && !loadFromZero) 
		{
			verificationSucceeded = ReadPlayerData();
		} 
		else 
		{
			BFSingleton<BKPlayer>.Instance.DeserializeFromJSON(BuildInitialPlayerDictionary());
		}

		// Resetting here keeps time spent before loading out of the next SaveGame's playing-time
		// increment.
		SaveTimeCheckpoint();

		HasFinishedLoading = true;

		return verificationSucceeded;
	}

	public bool HasFinishedLoading
	{
		get; set;
	}

	/// <summary>
	/// Elapsed time is added before the checkpoint moves, so each interval counts once. For
	/// example, a checkpoint at 10:00 and a save at 10:05 adds five minutes and sets the checkpoint
	/// to 10:05. Playing time is recorded even when the file is not written.
	/// </summary>
	public void SaveGame ()
	{
		var timeElapsedSinceLastCheckpoint = UnbiasedTime.Instance.Now().Subtract (LastTimeCheckPoint);
		BFSingleton<BKPlayer>.Instance.AddPlayingTime (timeElapsedSinceLastCheckpoint);
		SaveTimeCheckpoint ();

		// No write happens before loading finishes or while the player has no kittens, but
		// OnGameSaved fires either way.
		if (HasFinishedLoading && BFSingleton<BKPlayer>.Instance.KittensArray.Count > 0) 
		{
			WritePlayerData();
		}

		this.Notify (OnGameSaved);
	}

	/// <summary>
	/// Unsigned, un-encoded JSON bytes of the player; null when serialization yields no text.
	/// </summary>
	public byte[] GameData {
		get {
			var serialized = BFSingleton<BKPlayer>.Instance.Serialize ().serialized;
			if (serialized != null)
			{
				return serialized.ToUTF8Bytes();
			}
			return null;
		}
	}

	/// <summary>
	/// Reverse of GameData: the bytes are read as UTF-8 and loaded with no signature check.
	/// </summary>
	public void LoadGameData (byte[] progress) {
		var decodedProgress = "".FromUTF8Bytes(progress);
		LoadGameDataFromString(decodedProgress);
	}

    /// <summary>
    /// Replaces the player, then resets the checkpoint so the SaveGame right after adds almost no
    /// playing time. That SaveGame writes the signed local file when allowed, and it raises
    /// OnGameSaved before OnGameDataLoaded fires.
    /// </summary>
    public void  LoadGameDataFromString (string progress)
    {
        JSON progress_json = new JSON(progress);
        
        Debug.Log("***Game Loader***  Loading GameData :" + progress_json.serialized);        
        Debug.Log("***Game Loader***  About to load data into player: " + BFSingleton<BKPlayer>.Instance);        
        
        BFSingleton<BKPlayer>.Instance.DeserializeFromJSON(progress_json);        
        
        Debug.Log("***Game Loader***  Data loaded, player now is: " + BFSingleton<BKPlayer>.Instance);
        
        SaveTimeCheckpoint();
        
        SaveGame();
        
        this.Notify(OnGameDataLoaded);
    }

	public TimeSpan TotalPlayingTime
	{
		get { 
			return BFSingleton<BKPlayer>.Instance.TotalPlayingTime;
		}
	}
	
	/// <summary>
	/// Stored as decimal tick text. With no key it returns now, so SaveGame's elapsed time is about
	/// zero. Text that is not a number makes long.Parse throw.
	/// </summary>
	DateTime LastTimeCheckPoint {
		get {
			if (PlayerPrefs.HasKey(kLastTimeCheckpoint))
			{
				var ticksString = PlayerPrefs.GetString(kLastTimeCheckpoint);
				var ticks = long.Parse(ticksString);
				var lastTimeCheckpoint = new DateTime(ticks);
				
				return lastTimeCheckpoint;
			}
			
			return UnbiasedTime.Instance.Now();
		}	
	}

	/// <summary>
	/// Uses UnbiasedTime rather than DateTime.Now. PlayerPrefs are saved at once so the checkpoint
	/// persists; nowString is only logged, and the stored value is built the same way.
	/// </summary>
	void SaveTimeCheckpoint ()
	{
		var now = UnbiasedTime.Instance.Now();
		var ticks = now.Ticks;
		var nowString = string.Empty + ticks;

		PlayerPrefs.SetString(kLastTimeCheckpoint, string.Empty + ticks);
		
		Debug.Log ("***Game Loader***  Saving ticks: " + ticks + " of date " + now + " actually " + nowString);
		
		PlayerPrefs.Save ();
	}
}
