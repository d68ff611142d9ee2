/*
 * Holds the single player profile and persists it as one JSON object. Serialize writes every field
 * under the key constants and DeserializeFromJSON rebuilds them, so a load (or an equivalent setup
 * of Location, Region, Resources, Bakery, Team and the collections) must come before saving or
 * most queries. Currency, food and treat counts live in a BFResourceManager keyed by the
 * resource-name constants. Location progress is kept per location code in LocationsState, created
 * on demand, and region, star and boss queries are derived from it. Timers for free spins, boosts,
 * VIP, elite battles and offers are DateTime stamps compared against UnbiasedTime.Instance.Now(),
 * and several actions save at once through BKGameLoader.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using UnityEngine;
using BFObjectExtensions;

/// <summary>
/// Derives from BFSingleton&lt;BKPlayer&gt;; the reward for the invite-ten-friends offer reaches
/// the profile through BKPlayer.Instance, so one shared instance acts as the active player.
/// </summary>
public class BKPlayer : BFSingleton<BKPlayer>{

    #region Constants
    /// <summary>
    /// Special offer codes. The same integers are matched in ObtainRewardFromOfferWithCode, stored
    /// in CompletedOffersCodes and used as keys of CompletedOffersTimestamps, so changing a value
    /// detaches it from saved progress.
    /// </summary>
    public const int kSpecialOfferCodeOpenTapjoy = 1;
    public const int kSpecialOfferCodeWatchVideo = 2;
    public const int kSpecialOfferCodeLikeUs = 3;
    public const int kSpecialOfferCodeFollowUs = 4;
    public const int kSpecialOfferCodeSharePhoto = 5;
    public const int kSpecialOfferCodeTweetPhoto = 6;
    public const int kSpecialOfferCodeRateUs = 7;
    public const int kSpecialOfferCodeOpenMoreGames = 8;
    public const int kSpecialOfferCodeInviteFriends = 9;
    public const int kSpecialOfferCodePlayPVP = 10;
    public const int kSpecialOfferWatchFlurryVideo = 11;
    public const int kSpecialOfferCodeFacebookPromo = 12;

    public const int kSpecialOfferCodeInvite10Friends = 13;
    public const uint KMaxLevel = 40;

    public const uint KPvPWinXP = 20;
        

    public const string KPlayerGiftsReceivedToUnlockKittensKey = "kPlayerGiftsReceivedToUnlockKittensKey";
    public const string KPlayerRejectedFacebookPromoKey = "kPlayerRejectedFacebookPromoKey";
    /// <summary>
    /// Resource names passed to Resources.Resource and Resources.AddValue by the currency, food,
    /// treat and capture-bread accessors further down.
    /// </summary>
    public const string KPlayerResourceFlour = "flour";
    public const string KPlayerResourceMeowbux = "meowbux";
    public const string KPlayerResourceFood = "food";
    public const string KPlayerResourceTreat1 = "treat1";
    public const string KPlayerResourceTreat2 = "treat2";
    public const string KPlayerResourceTreat3 = "treat3";
    public const string KPlayerResourceTreat4 = "treat4";
    public const string KPlayerResourceCaptureBread = "captureBread";
    #endregion
    #region JSON Keys
    /// <summary>
    /// Field names of the saved JSON. Serialize and DeserializeFromJSON both use these constants,
    /// so renaming a value makes older saves load that field as missing.
    /// </summary>
    public const string KPlayerTeamKey = "team";
    public const string KPlayerDefaultKittenKey = "defaultKitten";
    public const string KPlayerResourcesKey = "resources";
    public const string KPlayerLocationCodeKey = "location-code";
    public const string KPlayerGenderKey = "gender";
    public const string KPlayerKittensKey = "kittens";
    public const string KPlayerRegionCodeKey = "region-code";
    public const string KPlayerVisitedRegionsCodesKey = "visited-regions-codes";
    public const string KPlayerAchievementsCodesKey = "achievements-codes";
    public const string KPlayerLocationsStateKey = "locations-state";
    public const string KPlayerSeenKittenCodesKey = "seen-kitten-codes";
    public const string KPlayerBakeryKey = "bakery";
    public const string KPlayerCharacterNameKey = "character-name";
    public const string KPlayerOldCharacterNameKey = "old-character-name";
    public const string KPlayerTotalPlayingTimeKey = "total-playing-time";
    public const string KPlayerHasFinishedInitialTeamSelection = "has-finished-initial-team";
    public const string KLastPurchaseKey = "lastPurchase";
    public const string KWinsKey = "wins";
    public const string KExperienceKey = "xp";
    public const string KLosesKey = "loses";
    public const string KEscapesKey = "escapes";
    public const string KSpeedUpTimesKey = "speedUpTimes";
    public const string KFreeSpinsKey = "freeSpins";
    public const string KFriendsBonusKey = "friendsBonus";
    public const string KFreeSpinsTimestampKey = "freeSpinsTimestamp";
    public const string KPvPWonKey = "pvpWon";
    public const string KPlayerTalentsCodesKey = "kPlayerTalentsCodesKey";
    public const string KPlayerHasLoadedFreeResourcesBeforeKey = "kPlayerHasLoadedFreeResourcesBeforeKey";
    public const string KPlayerCompletedOffersCodesKey = "kPlayerCompletedOffersCodesKey";
    public const string KPlayerTicksForProducts = "KPlayerTicksForProducts";
    public const string KPlayerCompletedOffersTimestampsKey = "kPlayerCompletedOffersTimestampsKey";
    public const string KPlayerFlourGiftsTimestapsKey = "kPlayerFlourGiftsTimestapsKey";
    public const string KPlayerWatchedVideosKey = "kPlayerVideosKey";
    public const string KPlayerVideosQuantityKey = "kPlayerVideosQuantityKey";
    public const string KPlayerInvitesSentKey = "kPlayerInvitesSentKey";
    public const string KBoostTimestampKey = "kBoostTimestampKey";
    public const string KBoostTypeKey = "kBoostTypeKey";
    public const string KBoostLengthKey = "kBoostLengthKey";
    public const string KLastElitePlayedKey = "kLastElitePlayedKey";
    public const string KOffer1EnabledDateKey = "KOffer1EnabledDateKey";
    public const string KOffer2EnabledDateKey = "KOffer2EnabledDateKey";
    public const string KOffer3EnabledDateKey = "KOffer3EnabledDateKey";
    public const string kTapjoyPointsToSpendKey = "kTapjoyPointsToSpend";
    public const string kSeenTutorialsKey = "kSeenTutorialsKey";
    public const string KVIPTimestampKey = "KVIPTimestampKey";
    #endregion
        
    #region Event Notifications
    /// <summary>
    /// Raised through Notify: spins spent, an offer or video reward, a kitten captured in
    /// AddKitten, a location unlocked for the first time, and the two character-creation choices.
    /// </summary>
    public event Action OnFreeSpinsChanged;
    public event Action OnPlayerCompletedSpecialOffer;        
    public event Action<BKKitten> OnPlayerCapturedKitten;
    public event Action<BKLocationDef> OnPlayerUnlockedLocation;
    public event Action OnPlayerSelectedGender;
    public event Action OnPlayerSelectedInitialTeam;
    #endregion
        
    #region Properties
    /// <summary>
    /// Saved as its enum integer under the gender key; only the Select and Unselect methods change
    /// it after loading.
    /// </summary>
    public BKGender Gender{
        get;
        private set;
    }
        
    /// <summary>
    /// Every owned kitten, at most one per definition code because AddKitten refuses duplicates;
    /// Team and DefaultKitten refer to objects from this list.
    /// </summary>
    public List<BKKitten> KittensArray
    {
        get;
        set;
    }
        
    /// <summary>
    /// Active party. AddKitten fills it up to three members, and EnterBattle hands it to the battle
    /// as PlayerTeam.
    /// </summary>
    public BKTeam Team
    {
        get;
        set;
    }
        
    /// <summary>
    /// Holds every counted resource; the currency and treat properties below are thin wrappers that
    /// read and add by name.
    /// </summary>
    public BFResourceManager Resources{
        get;
        set;
    }
        
    /// <summary>
    /// Current location. Serialize reads Location.Code, so it must be set before saving.
    /// </summary>
    public BKLocationDef Location{
        get;
        set;
    }
    public BKRegionDef Region{
        get;
        set;
    }
        
    /// <summary>
    /// Set by EnterBattle and cleared by LeaveBattle; IsInBattle and ActiveKitten read it.
    /// </summary>
    public BKBattle CurrentBattle{
        get;
        set;
    }
        
    /// <summary>
    /// Per-location progress keyed by location code. Entries are created lazily by
    /// LocationStateFor, so even read-only queries can add default entries, which are then saved.
    /// </summary>
    public Dictionary<uint,BKLocationState> LocationsState{
        get;
        set;
    }
        
    /// <summary>
    /// Regions entered at least once; GoToRegion adds to it and saves on a first visit.
    /// </summary>
    public List<BKRegionDef> VisitedRegions{
        get;
        set;
    }
        
        
    /// <summary>
    /// Saved as the codes of the achievement definitions and resolved back to definitions on load.
    /// </summary>
    public List<BKAchievementDef> Achievements{
        get;
        set;
    }
        
    /// <summary>
    /// Set by FinishInitialTeamSelection; HasSelectedTeam and HasFinishedInitialization both read
    /// it.
    /// </summary>
    public bool HasFinishedInitialTeamSelection{
        get;
        set;
    }
        
    /// <summary>
    /// Start of the nine-hour wait for the next free-spin refill. It is set when spins drop to zero
    /// and loads as DateTime.MaxValue when none was saved.
    /// </summary>
    public DateTime FreeSpinsTimestamp{
        get;
        set;
    }
        
    /// <summary>
    /// Extra spins added on top of one each time the FreeSpins getter refills an empty balance.
    /// </summary>
    public uint FriendsBonus{
        get;
        set;
    }
        
    /// <summary>
    /// Spin count seen by the last NewSpinAvailable read, kept only for that comparison.
    /// </summary>
    public uint LastFreeSpins{
        get;
        set;
    }
        
    /// <summary>
    /// Saved and loaded as a flag; nothing shown here changes it.
    /// </summary>
    public bool HasLoadedFreeResourcesBefore{
        get;
        set;
    }
        
    public string CharacterName{
        get;
        set;
    }
        
    public BKLocationDef TargetLocation{
        get;
        set;
    }
        
    /// <summary>
    /// Optional; saved only as its definition code and matched back to an owned kitten on load.
    /// </summary>
    public BKKitten DefaultKitten{
        get;
        set;
    }
        
    /// <summary>
    /// Kitten definitions the player has met, filled by captures and by each battle's enemy team;
    /// HasSeenKitten checks membership.
    /// </summary>
    public HashSet<BKKittenDef> SeenKittens{
        get;
        set;
    }
        
    /// <summary>
    /// Strings saved as a plain array and rebuilt as a set, so duplicates collapse on load.
    /// </summary>
    public HashSet<string> InvitesSent{
        get;
        set;
    }
        
    public BKBakery Bakery{
        get;
        set;
    }
        
    /// <summary>
    /// DateTime.MaxValue is the marker for no recorded purchase, which ShouldSeeAdvertisments
    /// checks.
    /// </summary>
    public DateTime LastPurchase{
        get;
        set;
    }
        
    /// <summary>
    /// Codes of offers already completed. The getter creates an empty list on first use, so callers
    /// never see null. Repeating offers leave it again when SpecialOffers finds that their wait has
    /// passed.
    /// </summary>
    List<int> _CompletedOffersCodes;
    private List<int>  CompletedOffersCodes{
        get{
            if(_CompletedOffersCodes == null){
                _CompletedOffersCodes = new List<int>();
            }
            return _CompletedOffersCodes;
        }
        set{
            _CompletedOffersCodes = value;
        }
    }

    private List<string>  _TicksForProducts;

    /// <summary>
    /// Strings added by AddTickForProduct and saved as an array; the getter creates the list on
    /// first use.
    /// </summary>
    public List<string> TicksForProducts{
        get{
            if(_TicksForProducts == null){
                _TicksForProducts = new List<string>();
            }
            return _TicksForProducts;
        }
        set{
            _TicksForProducts = value;
        }
    }

    /// <summary>
    /// Completion time of each repeating offer, keyed by offer code; SecondsUntilOfferIsAvailable
    /// measures the repeat wait from these.
    /// </summary>
    Dictionary<int, DateTime> _CompletedOffersTimestamps;
    private Dictionary<int, DateTime>  CompletedOffersTimestamps{
        get{
            if(_CompletedOffersTimestamps == null){
                _CompletedOffersTimestamps = new Dictionary<int, DateTime>();
            }
            return _CompletedOffersTimestamps;
        }
        set{
            _CompletedOffersTimestamps = value;
        }
    }
        
    /// <summary>
    /// Videos watched per video definition code since the last prize; WatchVideoFromProvider resets
    /// a count to zero when it pays out.
    /// </summary>
    Dictionary<uint, uint> _WatchedVideos;
    private Dictionary<uint, uint> WatchedVideos{
        get{
            if(_WatchedVideos == null){
                _WatchedVideos = new Dictionary<uint, uint>();
            }
            return _WatchedVideos;
        }
        set{
            _WatchedVideos = value;
        }
    }
        
    public uint Wins{
        get;
        set;
    }
        
    public uint Loses{
        get;
        set;
    }
        
    public uint Escapes{
        get;
        set;
    }
        
    /// <summary>
    /// Saved and loaded counter; nothing shown here changes it.
    /// </summary>
    public uint SpeedUpTimes{
        get;
        set;
    }
        
    /// <summary>
    /// Raw spin balance. The public FreeSpins getter may add to it before returning, while
    /// AddFreeSpin's spending branch reads this backing value directly so that no refill is
    /// triggered.
    /// </summary>
    private uint _FreeSpins{
        get;
        set;
    }
        
    public string OldCharacterName{
        get;
        set;
    }
        
    /// <summary>
    /// Boost start time; together with BoostLength, in seconds, it gives BoostRemainingTime.
    /// </summary>
    public DateTime BoostTimestamp{
        get;
        set;
    }
        
    /// <summary>
    /// Saved as its enum integer; a value of 0 makes BoostRemainingTime report no boost.
    /// </summary>
    public BKBoost.BKBoostType BoostType{
        get;
        set;
    }
        
    public uint BoostLength{
        get;
        set;
    }
        
    /// <summary>
    /// Point from which VIPTotalReward counts whole days; it is set to now on load when nothing was
    /// saved.
    /// </summary>
    public DateTime VIPTimestamp{
        get;
        set;
    }
        

    /// <summary>
    /// Not saved. DeserializeFromJSON sets it to false and only EnableVIP turns it on, so
    /// VIPTotalReward yields 0 until EnableVIP runs in the current session.
    /// </summary>
    public bool VIPEnabled{
        get;
        set;
    }
        

    /// <summary>
    /// Start of the 22-hour elite window; ElitePlaysFor clears all elite play counts once that
    /// window has elapsed.
    /// </summary>
    public DateTime LastElitePlayed{
        get;
        set;
    }
        
    /// <summary>
    /// Saved and loaded under the Tapjoy points key; nothing shown here changes it.
    /// </summary>
    public int TapjoyEarnedMeowbux{
        get;
        set;
        }
        

    /// <summary>
    /// The three offer dates feed the Offer RemainingTime properties. When none was saved they load
    /// as 1 January 1990, which makes the remaining time 0.
    /// </summary>
    private DateTime Offer1EnabledDate{
        get;
        set;
    }
        

    private DateTime Offer2EnabledDate{
        get;
        set;
    }

    private DateTime Offer3EnabledDate{
        get;
        set;
    }

    /// <summary>
    /// Saved as ticks and grown by AddPlayingTime.
    /// </summary>
    public TimeSpan TotalPlayingTime{
        get;
        set;
    }

    /// <summary>
    /// Tutorial codes already shown. Only DeserializeFromJSON creates this set, so the tutorial
    /// methods and Serialize need a load first.
    /// </summary>
    private HashSet<int> SeenTutorials{
        get;
        set;
    }
        
    #endregion

    #region JSON Utilities
    /// <summary>
    /// Builds the save object. Collections of definitions are written as int arrays of their codes,
    /// dictionaries as nested objects keyed by the code's decimal string, and DateTime and TimeSpan
    /// values as tick counts; DeserializeFromJSON reverses each of these.
    /// </summary>
    public JSON Serialize() {
        JSON json = new JSON();
        json[KPlayerResourcesKey] = Resources.Serialize();
        json[KPlayerLocationCodeKey] = Location.Code;
        json[KPlayerRegionCodeKey] = Region.Code;
        json[KPlayerGenderKey] = (int)Gender;

        JSON locationsStateJson = new JSON();
        // Keys become strings such as "12" because JSON field names are strings;
        // DeserializeFromJSON parses them back with int.Parse.
        foreach (uint aLocationCode in LocationsState.Keys) {
            locationsStateJson[aLocationCode.ToString()] = LocationsState[aLocationCode].Serialize();
        }
        json[KPlayerLocationsStateKey] = locationsStateJson;

        // Regions, tutorials, achievements and seen kittens are flattened into arrays in
        // enumeration order. Loading only rebuilds membership, so the order of a HashSet does not
        // matter.
        int[] regionCodes = new int[VisitedRegions.Count];
        int index = 0;
        foreach(BKRegionDef aRegion in VisitedRegions){
            regionCodes[index] = (int)aRegion.Code;
            index++;
        }
        json[KPlayerVisitedRegionsCodesKey] = regionCodes;
                        
        int[] tuts = new int[SeenTutorials.Count];
        index = 0;
        foreach(int tut in SeenTutorials){
            tuts[index] = tut;
            index++;
        }
        json[kSeenTutorialsKey] = tuts;
                        
        int[] achievementCodes = new int[Achievements.Count];
        index = 0;
        foreach(BKAchievementDef anAchi in Achievements){
            achievementCodes[index] = (int)anAchi.Code;
            index++;
        }
        json[KPlayerAchievementsCodesKey] = achievementCodes;
                        
        json[KPlayerBakeryKey] = Bakery.Serialize();
                        
        int[] seenKittenCodes = new int[SeenKittens.Count];
        index = 0;
        foreach (BKKittenDef aKittenDef in SeenKittens) {
            seenKittenCodes[index] = (int)aKittenDef.Code;
            index++;
        }
        string[] invites = new string[InvitesSent.Count];
        index = 0;
        foreach (string aUser in InvitesSent) {
            invites[index] = aUser;
            index++;
        }
        json[KPlayerInvitesSentKey] = invites;
        json[KPlayerSeenKittenCodesKey] = seenKittenCodes;

        json[KPlayerHasFinishedInitialTeamSelection] = HasFinishedInitialTeamSelection;
                                                        
        json[KWinsKey] = Wins;
        json[KLosesKey] = Loses;
        json[KEscapesKey] = Escapes;
        json[KSpeedUpTimesKey] = SpeedUpTimes;
        // Reads the FreeSpins property rather than _FreeSpins, so saving can first apply a pending
        // refill.
        json[KFreeSpinsKey] = FreeSpins;
        json[KFriendsBonusKey] = FriendsBonus;
        json[KPlayerHasLoadedFreeResourcesBeforeKey] = HasLoadedFreeResourcesBefore;
        // A MaxValue marker is written as its tick count, which is positive, so it reloads as the
        // same MaxValue.
        json[KLastPurchaseKey] = LastPurchase.Ticks;
                        
        json[KPlayerCharacterNameKey] = CharacterName;
        json[KPlayerOldCharacterNameKey] = OldCharacterName;
        json[KPlayerTotalPlayingTimeKey] = TotalPlayingTime.Ticks;


        // Each owned kitten is saved in full. The team and the default kitten are saved only as
        // definition codes and are matched against this list on load.
        JSON[] kittensJSONs = new JSON[KittensArray.Count];
        index = 0;
        foreach (BKKitten aKitten in KittensArray) {
            kittensJSONs[index] = aKitten.Serialize();
            index++;
        }
        json[KPlayerKittensKey] = kittensJSONs;
				
				// Omitted when there is no default kitten; on load, a missing or zero code leaves
				// DefaultKitten unset.
				if(DefaultKitten != null){
			json[KPlayerDefaultKittenKey] = DefaultKitten.Definition.Code;
				}
        #region Team
        // The team object is written only when the team has members; without a team key,
        // DeserializeFromJSON falls back to the strongest kitten.
        if (Team.Kittens.Count > 0) {
            int[] kittensCodes = new int[Team.Kittens.Count];
            index = 0;
            foreach (BKKitten teamKitten in Team.Kittens) {
                kittensCodes[index] = (int)teamKitten.Definition.Code;
                index++;
            }
            JSON teamJSON = new JSON();
            teamJSON[KPlayerKittensKey] = kittensCodes;
            json[KPlayerTeamKey] = teamJSON;
        }
        #endregion
        json[KFreeSpinsTimestampKey] = FreeSpinsTimestamp.Ticks;



        json[KBoostTimestampKey] = BoostTimestamp.Ticks;
        json[KBoostLengthKey] = BoostLength;
        json[KBoostTypeKey] = (int)BoostType;
        json[KLastElitePlayedKey] = LastElitePlayed.Ticks;

        json[KVIPTimestampKey] = VIPTimestamp.Ticks;


        json[KOffer1EnabledDateKey] = Offer1EnabledDate.Ticks;
        json[KOffer2EnabledDateKey] = Offer2EnabledDate.Ticks;
        json[KOffer3EnabledDateKey] = Offer3EnabledDate.Ticks;

        // ToArray copies the lists into arrays for the JSON writer.
        json[KPlayerCompletedOffersCodesKey] = CompletedOffersCodes.ToArray();
        json[KPlayerTicksForProducts] = TicksForProducts.ToArray();
        JSON offerTimestamps = new JSON();
        foreach (int offerCode in CompletedOffersTimestamps.Keys) {
            offerTimestamps[offerCode.ToString()] = CompletedOffersTimestamps[offerCode].Ticks;
        }
        json[KPlayerCompletedOffersTimestampsKey] = offerTimestamps;



        JSON videos = new JSON();
        foreach (uint videoCode in WatchedVideos.Keys) {
            videos[videoCode.ToString()] = WatchedVideos[videoCode];
        }
        json[KPlayerWatchedVideosKey] = videos;

        json[kTapjoyPointsToSpendKey] = TapjoyEarnedMeowbux;



        return json;
    }

    /// <summary>
    /// Rebuilds the whole profile from a saved object. Kittens must load before the team and
    /// default kitten, because those are looked up by definition code in KittensArray. Missing
    /// timestamps (ticks of 0 or less) get fallbacks: MaxValue for last purchase and free spins,
    /// now for boost and VIP, and 1 January 1990 for elite play and offers.
    /// </summary>
    public void DeserializeFromJSON(JSON json) {
        #region Smaller Sections
        #region Locations
        // Codes are resolved to shared definition objects through
        // BFGameObjectDef.DefinitionWithCode, so later checks such as VisitedRegions.Contains and
        // SeenKittens compare those objects.
        Location = BFGameObjectDef.DefinitionWithCode<BKLocationDef>((uint)json.ToInt(KPlayerLocationCodeKey));
        VisitedRegions = new List<BKRegionDef>();
        int[] regionCodes = json.ToArray<int>(KPlayerVisitedRegionsCodesKey);
        foreach (int aRegionCode in regionCodes) {
            VisitedRegions.Add(BFGameObjectDef.DefinitionWithCode<BKRegionDef>((uint)aRegionCode));
        }
        #endregion
        #region Tutorials
        SeenTutorials = new HashSet<int>();
        int[] tutorials = json.ToArray<int>(kSeenTutorialsKey);
        foreach (int tut in tutorials) {
            SeenTutorials.Add(tut);
        }
        #endregion
        #region Achievements
        Achievements = new List<BKAchievementDef>();
        int[] achievementCodes = json.ToArray<int>(KPlayerAchievementsCodesKey);
        foreach (int aCode in achievementCodes) {
            Achievements.Add(BFGameObjectDef.DefinitionWithCode<BKAchievementDef>((uint)aCode));
        }
        #endregion
        #region LocationsState
        // Keys that Serialize wrote as decimal strings are parsed back to uint; a non-numeric key
        // would make int.Parse throw FormatException.
        LocationsState = new Dictionary<uint, BKLocationState>();
        JSON thisLocationsStateJSON = json.ToJSON(KPlayerLocationsStateKey);
        foreach (string aCodeStringised in thisLocationsStateJSON.fields.Keys) {
            JSON aLocationStateJSON = thisLocationsStateJSON.ToJSON(aCodeStringised);
            LocationsState.Add((uint)int.Parse(aCodeStringised), new BKLocationState(aLocationStateJSON));
        }
        #endregion
        #region Player's Region
        Region = BFGameObjectDef.DefinitionWithCode<BKRegionDef>((uint)json.ToInt(KPlayerRegionCodeKey));
        #endregion
        #region Resources from serialized JSON
        Resources = new BFResourceManager(json.ToJSON(KPlayerResourcesKey));
        #endregion
        #region Kittens from their serialized JSONs
        KittensArray = new List<BKKitten>();
        JSON[] kittensJSONs = json.ToArray<JSON>(KPlayerKittensKey);
        foreach (JSON aKittenJSON in kittensJSONs) {
            BKKitten aKitten = new BKKitten(aKittenJSON);
            KittensArray.Add(aKitten);
        }
        #endregion
        #region Team from JSON
        JSON teamJSON = json.ToJSON(KPlayerTeamKey);
        if (teamJSON != null) {
            // Each saved code is matched with List.Find to the first owned kitten of that
            // definition code, keeping the saved team order.
            int[] kittensCodes = teamJSON.ToArray<int>(KPlayerKittensKey);
            List<BKKitten> teamKittens = new List<BKKitten>();
            foreach (int code in kittensCodes) {
                BKKitten kitten = KittensArray.Find(k=>k.Definition.Code == code);
                teamKittens.Add(kitten);
            }
            Team = new BKTeam(teamKittens);
        } else {
            Team = new BKTeam();
        }
        // An empty team after loading is filled with the highest-level owned kitten. Because the
        // comparison is <=, a tie goes to the later kitten; levels 5, 7, 7 pick the second 7.
        if (Team.Kittens.Count == 0) {
            BKKitten strongest = null;

            foreach (BKKitten k in KittensArray) {
                strongest = strongest == null || strongest.Level <= k.Level ? k : strongest;
            }
            if (strongest != null) {
                Team.AddKitten(strongest);
            }
        }
        #endregion
				#region DefaultKitten
				// Zero means no default kitten; any other code selects the owned kitten with that
				// definition code.
				uint defaultKittenCode = (uint)json.ToInt(KPlayerDefaultKittenKey);
				if(defaultKittenCode > 0){
					DefaultKitten = KittensArray.Find(k=>k.Definition.Code == defaultKittenCode);
				}
				#endregion
        #region SeenKittens
        int[] seenKittensCodes = json.ToArray<int>(KPlayerSeenKittenCodesKey);
        SeenKittens = new HashSet<BKKittenDef>();
        // When the save has no seen-kitten array, every owned kitten's definition counts as seen.
        if (seenKittensCodes != null) {
            foreach (int aCode in seenKittensCodes) {
                SeenKittens.Add(BFGameObjectDef.DefinitionWithCode<BKKittenDef>((uint)aCode));
            }
        } else {
            foreach (BKKitten aKitten in KittensArray) {
                SeenKittens.Add(aKitten.Definition);
            }

        }               


        // A missing invites array leaves an empty set, so InvitesSent is never null after loading.
        string[] invites = json.ToArray<string>(KPlayerInvitesSentKey);
        this.InvitesSent = new HashSet<string>();
        if (invites != null) {                       
            foreach(string aUser in invites) {
                this.InvitesSent.Add(aUser);
            }
        }


        #endregion
        #region Bakery
        JSON bakeryJSON = json.ToJSON(KPlayerBakeryKey);
        Bakery = new BKBakery(bakeryJSON);
        #endregion
        #endregion
        #region Gender
        // The saved integer is cast straight to BKGender; 0, 1 and 2 map to not selected, male and
        // female.
        Gender = (BKPlayer.BKGender)json.ToInt(KPlayerGenderKey);
        #endregion

        #region Stats
        Wins = (uint)json.ToInt(KWinsKey);
        // A missing purchase time loads as DateTime.MaxValue, the marker that
        // ShouldSeeAdvertisments treats as never purchased.
        long ticksPurchase = json.ToLong(KLastPurchaseKey);
        if (ticksPurchase > 0) {
            LastPurchase = new System.DateTime(ticksPurchase);
        } else {
            LastPurchase = System.DateTime.MaxValue;
        }
        Loses = (uint)json.ToInt(KLosesKey);
        Escapes = (uint)json.ToInt(KEscapesKey);
        SpeedUpTimes = (uint)json.ToInt(KSpeedUpTimesKey);
        #endregion

        CharacterName = json.ToString(KPlayerCharacterNameKey);
        OldCharacterName = json.ToString(KPlayerOldCharacterNameKey);
        TotalPlayingTime = new TimeSpan(json.ToLong(KPlayerTotalPlayingTimeKey));

        HasFinishedInitialTeamSelection = json.ToBoolean(KPlayerHasFinishedInitialTeamSelection);
        // Goes through the FreeSpins setter, which writes _FreeSpins directly without any refill.
        FreeSpins = (uint)json.ToInt(KFreeSpinsKey);
        FriendsBonus = (uint)json.ToInt(KFriendsBonusKey);
        // Without a saved timestamp, FreeSpinsTimestamp is DateTime.MaxValue. The elapsed time in
        // the FreeSpins getter is then negative, so no automatic refill happens until spending to
        // zero sets a real timestamp.
        long ticks = json.ToLong(KFreeSpinsTimestampKey);
        if (ticks > 0) {
            FreeSpinsTimestamp = new System.DateTime(ticks);
        } else {
            FreeSpinsTimestamp = System.DateTime.MaxValue;
        }
        HasLoadedFreeResourcesBefore = json.ToBoolean(KPlayerHasLoadedFreeResourcesBeforeKey);

        ticks = json.ToLong(KBoostTimestampKey);
        if (ticks > 0) {
            BoostTimestamp = new System.DateTime(ticks);
        } else {
            // A missing boost time defaults to now; BoostRemainingTime still reports 0 when the
            // loaded BoostType is 0.
            BoostTimestamp = UnbiasedTime.Instance.Now();
        }

        ticks = json.ToLong(KVIPTimestampKey);
        if (ticks > 0) {
            VIPTimestamp = new System.DateTime(ticks);
        } else {
            VIPTimestamp = UnbiasedTime.Instance.Now();
        }
        
        VIPEnabled = false;


        BoostLength = (uint)json.ToInt(KBoostLengthKey);
        BoostType = (BKBoost.BKBoostType)json.ToInt(KBoostTypeKey);
        ticks = json.ToLong(KLastElitePlayedKey);
        if (ticks > 0) {
            LastElitePlayed = new System.DateTime(ticks);
        } else {
            // The 1990 default puts the elite window far in the past, so the first ElitePlaysFor
            // call resets the counters.
            LastElitePlayed = new System.DateTime(1990, 1, 1);
        }
        // Completed codes are appended to the lazily created list rather than to a new one, so
        // this relies on the list being empty at load; TicksForProducts below works the same way.
        int[] completedOffersCodes = json.ToArray<int>(KPlayerCompletedOffersCodesKey);
        foreach (int aCode in completedOffersCodes) {
            CompletedOffersCodes.Add(aCode);
        }

        string[] ticksForProducts = json.ToArray<string>(KPlayerTicksForProducts);
        foreach (string tick in ticksForProducts) {
            TicksForProducts.Add(tick);
        }


        ticks = json.ToLong(KOffer1EnabledDateKey);
        if (ticks > 0) {
            Offer1EnabledDate = new System.DateTime(ticks);
        } else {
            Offer1EnabledDate = new DateTime(1990, 1, 1);
        }
        ticks = json.ToLong(KOffer2EnabledDateKey);
        if (ticks > 0) {
            Offer2EnabledDate = new System.DateTime(ticks);
        } else {
            Offer2EnabledDate = new DateTime(1990, 1, 1);
        }
        ticks = json.ToLong(KOffer3EnabledDateKey);
        if (ticks > 0) {
            Offer3EnabledDate = new System.DateTime(ticks);
        } else {
            Offer3EnabledDate = new DateTime(1990, 1, 1);
        }
        // Non-positive saved ticks load as 1 January 1990, which SecondsUntilOfferIsAvailable
        // treats as long past.
        CompletedOffersTimestamps = new Dictionary<int, DateTime>();
        JSON offerTimestampsJSON = json.ToJSON(KPlayerCompletedOffersTimestampsKey);
        foreach (string offerCodeString in offerTimestampsJSON.fields.Keys) {
            long tick = offerTimestampsJSON.ToLong(offerCodeString);
            DateTime date;
            if (tick > 0) {
                date = new System.DateTime(tick);
            } else {
                date = new DateTime(1990, 1, 1);
            }
            CompletedOffersTimestamps.Add(int.Parse(offerCodeString), date);
        }
        WatchedVideos = new Dictionary<uint, uint>();
        JSON videosJSON = json.ToJSON(KPlayerWatchedVideosKey);
        // Video codes and counts are stored as JSON ints and cast back to uint for both the key
        // and the value.
        foreach (string aCodeString in videosJSON.fields.Keys) {
            int quantity = videosJSON.ToInt(aCodeString);
            WatchedVideos.Add((uint)int.Parse(aCodeString), (uint)quantity);
        }

        TapjoyEarnedMeowbux = json.ToInt(kTapjoyPointsToSpendKey);



    }
    #endregion

    #region Time
    /// <summary>
    /// Returns Constants.kSecondsInHour minus the seconds elapsed since aDate, floored at 0; a date
    /// in the future gives more than that constant.
    /// </summary>
    int RemainingTimeFromDate(DateTime aDate) {
        int timeRemaining = (int)((UnbiasedTime.Instance.Now() - aDate).TotalSeconds);
        timeRemaining = Constants.kSecondsInHour - timeRemaining;
        if(timeRemaining < 0) {
            timeRemaining = 0;
        }
        return timeRemaining;
    }
    #endregion
    #region Locations and Regions

    /// <summary>
    /// Starts from the first location listed in region.Locations, whatever its state, then switches
    /// to any unlocked location with a lower code. With codes listed 5, 3, 4 and only 3 unlocked,
    /// the result is 3; with none unlocked it is 5. A region without locations gives null.
    /// </summary>
    BKLocationDef FirstPlayableLocationInRegion(BKRegionDef region) {
        BKLocationDef first = null;
        foreach(BKLocationDef loc in region.Locations) {
            if(first == null)
                first = loc;
            else if (HasUnlockedLocation(loc) && (loc.Code < first.Code))
                first = loc;
        }
        return first;
    }
    #endregion

    public void AddTickForProduct(string tick){
        TicksForProducts.Add(tick);
    }
    #region Player Kittens
    /// <summary>
    /// Compares definitions by reference, while HasAKittenOfKind compares definition codes.
    /// </summary>
    public BKKitten KittenWithDefinition(BKKittenDef def) {
        return this.KittensArray.Find(k=>k.Definition == def);
    }

    /// <summary>
    /// Spends one food and restores half of MaxHitPoints, truncated: a kitten with 25 maximum hit
    /// points gains 12. HasFood is not checked here.
    /// </summary>
    public void FeedKitten(BKKitten kitten){
        this.AddFood(-1);
        float value = kitten.MaxHitPoints * 0.5f;
        uint hpToAdd = (uint)value;
        kitten.AddHitPoints(hpToAdd);
    }

    #endregion
    #region MeowBux
    /// <summary>
    /// Read from the resource manager by name and cast to uint; AddMeowBux takes a signed amount,
    /// so a negative value spends.
    /// </summary>
    public uint MeowBux{
        get{
            return (uint)this.Resources.Resource(KPlayerResourceMeowbux);	
        }
    }
    public void AddMeowBux(int value){
        this.Resources.AddValue(value,KPlayerResourceMeowbux);
    }
    #endregion

    #region Flour
    public uint Flour{
        get{
            return (uint)this.Resources.Resource(KPlayerResourceFlour);	
        }
    }
    public void AddFlour(int value){
        this.Resources.AddValue(value,KPlayerResourceFlour);
    }
    #endregion

    #region Food
    public uint Food{
        get{
            return (uint)this.Resources.Resource(KPlayerResourceFood);
        }
    }

    /// <summary>
    /// True for any nonzero food count.
    /// </summary>
    public bool HasFood(){
        return this.Food != 0;
    }

    public void AddFood(int value){
        this.Resources.AddValue(value, KPlayerResourceFood);
    }
    #endregion
    #region Treats
    public uint Treat1{
        get{
            return (uint)this.Resources.Resource(KPlayerResourceTreat1);
        }
    }
    public void AddTreat1(int value){
        this.Resources.AddValue(value, KPlayerResourceTreat1);
    }
    public uint Treat2{
        get{
            return (uint)this.Resources.Resource(KPlayerResourceTreat2);
        }
    }
    public void AddTreat2(int value){
        this.Resources.AddValue(value, KPlayerResourceTreat2);
    }
    public uint Treat3{
        get{
            return (uint)this.Resources.Resource(KPlayerResourceTreat3);
        }
    }
    public void AddTreat3(int value){
        this.Resources.AddValue(value, KPlayerResourceTreat3);
    }
    public uint Treat4{
        get{
            return (uint)this.Resources.Resource(KPlayerResourceTreat4);
        }
    }
    public void AddTreat4(int value){
        this.Resources.AddValue(value, KPlayerResourceTreat4);
    }
    #endregion
    /// <summary>
    /// Matches by definition code, so two kitten objects of the same kind count as one.
    /// </summary>
    public bool HasAKittenOfKind(BKKittenDef kind) {
        return this.KittensArray.Exists(k=>k.Definition.Code == kind.Code);        
    }

    /// <summary>
    /// Ignores a kitten whose kind is already owned. A new kitten is taken out of battle state and
    /// healed to full, joins the team only while it has fewer than three members, is marked seen,
    /// and raises OnPlayerCapturedKitten.
    /// </summary>
    public void AddKitten(BKKitten kitten) {
        if(!HasAKittenOfKind(kitten.Definition)){
            this.KittensArray.Add(kitten);
            kitten.LeaveBattle ();
            kitten.HitPoints = kitten.MaxHitPoints;
            if(Team.Kittens.Count < 3){
                Team.AddKitten(kitten);   
            }
            this.SeenKittens.Add(kitten.Definition);            
            this.Notify(OnPlayerCapturedKitten, kitten);
        }
    }

    public bool HasSeenKitten(BKKittenDef kind) {
        return this.SeenKittens.Contains(kind);
    }

    /// <summary>
    /// Given a definition, takes the matching bread from the bakery, equips it and removes it from
    /// bakery stock; given null, only unequips. Bread that was equipped before is not returned to
    /// the bakery here.
    /// </summary>
    public void EquipBread(BKBreadDef breadDef,BKKitten kitten) {
        if(breadDef != null) {
            BKBread bread = this.Bakery.BreadWithDefinition (breadDef);
            kitten.EquippedBread = bread;
            this.Bakery.RemoveUsedBread(bread);
        }else {
            kitten.EquippedBread = null;
        }

    }

    /// <summary>
    /// Counts owned kittens whose definition belongs to this region, comparing the region by
    /// reference.
    /// </summary>
    public uint CapturedKittensInRegion(BKRegionDef region) {
        List<BKKitten> capturedKittensInRegion = KittensArray.FindAll(k=>k.Definition.Region == region);
        return (uint)capturedKittensInRegion.Count;
    }

    #region Battles
    /// <summary>
    /// The two flags passed to BKBattle tell plain, random and elite battles apart, all fought at
    /// the current Location.
    /// </summary>
    public void EnterBattle() {		
        BKBattle battle = new BKBattle(Location,false,false);
        EnterBattle(battle);
    }

    /// <summary>
    /// Counts the elite play on the current location before the battle is built; LocationStateFor
    /// creates that location's state if it is missing.
    /// </summary>
    public void EnterEliteBattle(){
        LocationStateFor(this.Location.Code).ElitePlays++;
        BKBattle battle = new BKBattle(Location,false,true);
        EnterBattle(battle);
    }

    public void EnterRandomBattle()
    {
        BKBattle battle = new BKBattle(Location, true, false);
        EnterBattle(battle);
    }


    /// <summary>
    /// The order matters: the team is attached to the battle, reset, given its power-ups, and only
    /// then does each member enter battle. Every enemy kind is recorded as seen on entry, before
    /// any capture.
    /// </summary>
    public void EnterBattle(BKBattle battle) {
        CurrentBattle = battle;
        CurrentBattle.PlayerTeam = Team;
        Team.Reset ();
        Team.InstallPowerUps ();           
        foreach(BKKitten kitten in this.Team.Kittens){
            kitten.EnterBattle();
        }

        foreach(BKKitten kitten in battle.EnemyTeam.Kittens){
            SeenKittens.Add(kitten.Definition);
        }
    }

    /// <summary>
    /// Power-ups are removed only while a battle is set, but team kittens always leave battle
    /// state.
    /// </summary>
    public void LeaveBattle() {
        if(CurrentBattle != null){
            this.Team.UninstallPowerUPs();
            this.CurrentBattle = null;
        }
        foreach(BKKitten kitten in this.Team.Kittens){
            kitten.LeaveBattle();
        }
    }

    public bool IsInBattle {
        get {
            return this.CurrentBattle != null;
        }
    }
    #endregion
    #region Locations
    /// <summary>
    /// Changes only the location; Region and VisitedRegions are handled by GoToRegion.
    /// </summary>
    public void GoToLocation(BKLocationDef location) {
        this.Location = location;
    }
    /// <summary>
    /// Returns the stored state, or creates, stores and returns a default one, so it never returns
    /// null and every lookup leaves an entry behind.
    /// </summary>
    public BKLocationState LocationStateFor(uint locationCode){
        BKLocationState state;
        if (!LocationsState.ContainsKey(locationCode)) {
            state = new BKLocationState ();
            this.LocationsState.Add (locationCode, state);

        } else {
            state = LocationsState [locationCode];
        }

        return state;
    }
    public bool HasUnlockedLocation(BKLocationDef location){
        BKLocationState ls = LocationStateFor (location.Code);
        return ls.Unlocked;
    }
    /// <summary>
    /// Notifies only on the first unlock of a location; unlocking again changes nothing.
    /// </summary>
    public void UnlockLocation(BKLocationDef location){
        if(!HasUnlockedLocation(location)){
            BKLocationState ls = LocationStateFor (location.Code);
            ls.Unlocked = true;
            this.Notify(OnPlayerUnlockedLocation,location);
        }
    }
    /// <summary>
    /// Scans every location definition and returns the unlocked one with the highest code, or null
    /// when none is unlocked. Each check goes through LocationStateFor and so adds default states.
    /// </summary>
    public BKLocationDef LastUnlockedLocation{
        get{
            BKLocationDef def = null;
            foreach(BKLocationDef locationDef in BFGameObjectDef.AllDefinitions<BKLocationDef>()){
                if(HasUnlockedLocation(locationDef)){
                    if((def == null || locationDef.Code > def.Code)){
                        def = locationDef;
                    }
                }
            }
            return def;
        }
    }

    public bool HasBeatenBossOnLocation(BKLocationDef location){
        return LocationStateFor(location.Code).BossBeaten;
    }

    public void BeatenBossOnLocation(BKLocationDef location){
        BKLocationState state = LocationStateFor(location.Code);
        state.BossBeaten = true;
    }

    /// <summary>
    /// Stars come from the location state, which starts at its default for a location never played.
    /// </summary>
    public uint StarsForLocation(BKLocationDef location){
        return LocationStateFor(location.Code).Stars;
    }

    /// <summary>
    /// Sums the best star results of the region's locations.
    /// </summary>
    public uint StarsEarnedInRegion(BKRegionDef region){
        uint result = 0;
        foreach(BKLocationDef def in region.Locations){
            result += StarsForLocation(def);
        }
        return result;
    }

    /// <summary>
    /// Sums stars over every location definition, not just those already visited.
    /// </summary>
    public uint StarsCount{
        get{
            uint res = 0;
            foreach (BKLocationDef def in BFGameObjectDef.AllDefinitions<BKLocationDef>()) {
                res += StarsForLocation(def);
            }
            return res;
        }
    }

    /// <summary>
    /// Assumes three stars per location: 20 location definitions give 60.
    /// </summary>
    public uint MaxNumberOfStars{
        get{
            return (uint)(BFGameObjectDef.AllDefinitions<BKLocationDef>().Count * 3);
        }
    }

    /// <summary>
    /// Keeps the best result. A lower count never overwrites a higher one: a stored 3 followed by
    /// an update of 2 stays 3.
    /// </summary>
    public void UpdateStars(uint stars, BKLocationDef location){
        BKLocationState state = LocationStateFor (location.Code);
        if(stars > state.Stars){
            state.Stars = stars;
        }
    }

    #endregion

    #region Regions

    /// <summary>
    /// A region counts as unlocked when any of its locations is unlocked.
    /// </summary>
    public bool HasUnlockedRegion(BKRegionDef region){
        return region.Locations.Exists(l=>HasUnlockedLocation(l));
    }

    /// <summary>
    /// Completed when the boss of any location in it is beaten; a null region counts as completed.
    /// </summary>
    public bool HasCompletedRegion(BKRegionDef region){
        if(region == null){	return true; }
        return region.Locations.Exists(l=>HasBeatenBossOnLocation(l));
    }

    public bool HasVisitedRegion(BKRegionDef region){
        return this.VisitedRegions.Contains(region);
    }

    /// <summary>
    /// Moves to the region and to its first playable location; the save happens only on the first
    /// visit.
    /// </summary>
    public void GoToRegion(BKRegionDef region){
        this.Region = region;
        this.GoToLocation(FirstPlayableLocationInRegion(region));
        if(!this.HasVisitedRegion(region)){            
            this.VisitedRegions.Add(region);
            BKGameLoader.Instance.SaveGame();
        }

    }
    #endregion

    #region Player Creation

    public bool HasSelectedCharacter{
        get{
            return this.Gender != BKPlayer.BKGender.KBKGender_notSelected;
        }
    }

    /// <summary>
    /// A null name means no name has been chosen, which is also the state ResetCharacterName leaves
    /// behind.
    /// </summary>
    public bool HasSelectedCharacterName{
        get{
            return this.CharacterName != null;
        }
    }

    public bool HasSelectedTeam{
        get{
            return this.HasFinishedInitialTeamSelection;
        }
    }

    /// <summary>
    /// Initialization counts as complete once the initial team selection is finished; gender and
    /// name are not checked here.
    /// </summary>
    public bool HasFinishedInitialization{
        get{
            return this.HasSelectedTeam;
        }
    }

    public void FinishInitialTeamSelection(){
        this.HasFinishedInitialTeamSelection = true;
        this.Notify(OnPlayerSelectedInitialTeam);
    }

    /// <summary>
    /// Moves the current name into OldCharacterName before clearing it; with no name set, nothing
    /// changes.
    /// </summary>
    public void ResetCharacterName(){
        if(this.CharacterName != null){
            this.OldCharacterName = this.CharacterName;                                    
            this.CharacterName = null;
        }
    }

    public void SelectMaleCharacter(){
        this.Gender = BKPlayer.BKGender.KBKGender_male;
        this.Notify(OnPlayerSelectedGender);
    }

    public void SelectFemaleCharacter(){
        this.Gender = BKPlayer.BKGender.KBKGender_female;
        this.Notify(OnPlayerSelectedGender);
    }
    public void UnselectGender(){
        this.Gender = BKPlayer.BKGender.KBKGender_notSelected;
    }


    #endregion

    /// <summary>
    /// Credits bundle.Amount to the resource named by bundle.Type, debits bundle.Price in meowbux,
    /// then saves.
    /// </summary>
    public void PurchaseBundle(BKMeowbuxBundleDef bundle) {
        this.Resources.AddValue((int)bundle.Amount, bundle.Type);
        this.AddMeowBux(-(int)bundle.Price);
        BKGameLoader.Instance.SaveGame();
    }

    public uint CaptureBread{
        get{
            return (uint)this.Resources.Resource(KPlayerResourceCaptureBread);	
        }
    }

    /// <summary>
    /// True for any nonzero capture-bread count.
    /// </summary>
    public bool HasCaptureBread{
        get{
            return CaptureBread != 0;
        }
    }

    public void AddCaptureBread(int value){
        this.Resources.AddValue(value,KPlayerResourceCaptureBread);
    }

    /// <summary>
    /// The price grows with the number of ovens already unlocked: 0 or 1 cost 100, 2 cost 250, 3
    /// cost 600, 4 cost 1200, and 5 or more give 0.
    /// </summary>
    public uint UnlockOvenCost{
        get{
            uint alreadyUnlockedCount = 0;
            foreach(BKOven oven in Bakery.Ovens) {
                if(oven.Unlocked) {
                    alreadyUnlockedCount++;
                }
            }
            uint cost = 0;
            if(alreadyUnlockedCount < 2) {
                cost = BKConstants.KOvenNr2MeowbuxCost;
            } else if (alreadyUnlockedCount < 3){
                cost = BKConstants.KOvenNr3MeowbuxCost;
            }else if (alreadyUnlockedCount < 4) {
                cost = BKConstants.KOvenNr4MeowbuxCost;
            }else if (alreadyUnlockedCount < 5) {
                cost = BKConstants.KOvenNr5MeowbuxCost;
            }
            return cost;
        }
    }

    /// <summary>
    /// Charges before unlocking, because the cost depends on how many ovens are already unlocked.
    /// It then unlocks the first locked oven in Bakery.Ovens and saves.
    /// </summary>
    public void UnlockOven(){
        int amount = (int)this.UnlockOvenCost;
        this.AddMeowBux(-amount);
        BKOven ovenToUnlock = this.Bakery.Ovens.Find(o=>!o.Unlocked);
        ovenToUnlock.Unlocked = true;
        BKGameLoader.Instance.SaveGame();
    }


    /// <summary>
    /// Replaces any running boost; the timer restarts from now with the new length.
    /// </summary>
    public void EnableBoost(BKBoost boost){
        this.BoostType = boost.TypeOfBoost;
        this.BoostLength = boost.Time;
        this.BoostTimestamp = UnbiasedTime.Instance.Now();
        BKGameLoader.Instance.SaveGame();
    }

    /// <summary>
    /// Only sets the in-memory flag; VIPTimestamp is left as it is, so VIPTotalReward counts from
    /// the loaded time.
    /// </summary>
    public void EnableVIP(){      
        VIPEnabled = true;
    }

    #region Free Spins
    /// <summary>
    /// Spending (a negative value) works on _FreeSpins directly and floors at zero. Reaching zero
    /// stamps FreeSpinsTimestamp and starts the nine-hour wait: 2 spins with -3 gives 0 and a new
    /// timestamp. Adding goes through the FreeSpins getter, which may refill first, and raises no
    /// event.
    /// </summary>
    public void AddFreeSpin(int value){
        if(value < 0) {
            int remainingSpins = (int)this._FreeSpins + value;
            if(remainingSpins <= 0) {
                this._FreeSpins = 0;
                this.FreeSpinsTimestamp = UnbiasedTime.Instance.Now();
            } else {
                this._FreeSpins = (uint)remainingSpins;
            }
            this.Notify(this.OnFreeSpinsChanged);
        } else {
            this.FreeSpins += (uint)value;
        }

    }

    /// <summary>
    /// Refills lazily on read. When the balance is 0, at least 32400 seconds (nine hours) have
    /// passed since FreeSpinsTimestamp and region code 1 is completed, it adds FriendsBonus + 1; a
    /// bonus of 2 gives 3 spins. The timestamp does not move here, and once spins are nonzero the
    /// refill does not repeat.
    /// </summary>
    public uint FreeSpins {

        get {
            if (this._FreeSpins == 0) {
                if (UnbiasedTime.Instance.Now().Subtract(this.FreeSpinsTimestamp).TotalSeconds >= 32400d &&
                    this.HasCompletedRegion(BFGameObjectDef.DefinitionWithCode<BKRegionDef> (1))) {
                    this._FreeSpins += this.FriendsBonus + 1;		
                }
            }
            return this._FreeSpins;
        }
        set {
            _FreeSpins = value;
        }
    }

    /// <summary>
    /// Seconds left of the nine-hour wait, floored at 0: 32000 seconds elapsed gives 400.
    /// </summary>
    public uint SecondsForNextFreeSpin{
        get{
            return (uint)(Mathf.Max(0,(int)(32400d - UnbiasedTime.Instance.Now().Subtract(this.FreeSpinsTimestamp).TotalSeconds)));
        }
    }

    /// <summary>
    /// Also updates LastFreeSpins, so only the first read after the count rises returns true;
    /// reading again returns false.
    /// </summary>
    public bool NewSpinAvailable{
        get{
            uint currentFreeSpins = this.FreeSpins;
            bool res = this.LastFreeSpins < currentFreeSpins;
            this.LastFreeSpins = currentFreeSpins;
            return res;
        }
    }

    public uint NextBonusHavingFriends(uint qtty, bool mustShowCongrats){
        return 0;
    }

    public uint FriendsBonusSpin{
        get{
            return this.FriendsBonus;
        }
    }


    #endregion

    #region Boosts

    /// <summary>
    /// True when the location with code 2 is unlocked.
    /// </summary>
    public bool IsPlayerFromAnAppUpdate{
        get{
            return HasUnlockedLocation( BFGameObjectDef.DefinitionWithCode<BKLocationDef>(2));
        }
    }

    #endregion

    #region Battle
    /// <summary>
    /// Needs an active battle; with CurrentBattle null, reading it throws NullReferenceException.
    /// </summary>
    public BKKitten ActiveKitten {
        get {
            return CurrentBattle.ActiveKitten;
        }
    }

    #endregion

    #region Special Offers

    /// <summary>
    /// Zero when BoostType is 0. Otherwise it is BoostLength minus the seconds elapsed, floored at
    /// 0: a length of 3600 with 1000 elapsed gives 2600.
    /// </summary>
    public uint BoostRemainingTime{
        get{
            if(BoostType == 0) {return 0;}
            int timeRemaining = (int)(UnbiasedTime.Instance.Now().Subtract(this.BoostTimestamp).TotalSeconds); 
            timeRemaining = (int)this.BoostLength - timeRemaining;
            if(timeRemaining < 0) {
                timeRemaining = 0;
            }
            return (uint)timeRemaining;
        }
    }
        
    /// <summary>
    /// Whole days since VIPTimestamp while VIP is enabled, with partial days dropped: 200000
    /// seconds give 2.
    /// </summary>
    public uint VIPTotalReward{
        get{
            uint rewardToDeliver = 0;
            if(VIPEnabled){
                uint totalSecondsWithVipEnabled = (uint) UnbiasedTime.Instance.Now().Subtract(VIPTimestamp).TotalSeconds;
                rewardToDeliver = totalSecondsWithVipEnabled / 86400u;
            }
            return rewardToDeliver;

        }
    }


    /// <summary>
    /// Seconds left in the 22-hour (79200-second) elite window since LastElitePlayed, floored at 0.
    /// </summary>
    public uint LastEliteRemainingTime{
        get{
            int timeRemaining = (int)(UnbiasedTime.Instance.Now().Subtract(this.LastElitePlayed).TotalSeconds); 
            timeRemaining = 79200 - timeRemaining;
            if(timeRemaining < 0) {
                timeRemaining = 0;
            }
            return (uint)timeRemaining;
        }
    }

    public void ResetAllElitePlays(){
        foreach(BKLocationState state in this.LocationsState.Values){
            state.ElitePlays = 0;
        }
    }

    /// <summary>
    /// Reading can reset: once the window has run out, all elite counters go to 0 and the window
    /// restarts from now, before this location's count is returned.
    /// </summary>
    public uint ElitePlaysFor(BKLocationDef location) {
        if(this.LastEliteRemainingTime == 0){
            this.ResetAllElitePlays();
            this.LastElitePlayed = UnbiasedTime.Instance.Now();
        }
        return LocationStateFor (location.Code).ElitePlays;
    }


    /// <summary>
    /// Lists offers from BKSpecialOffer.AllOffers that are not completed or whose repeat wait has
    /// passed. Reading it has a side effect: a repeating offer whose wait is over is removed from
    /// CompletedOffersCodes, so it can be completed and rewarded again.
    /// </summary>
    public List<BKSpecialOffer> SpecialOffers{
        get{
            List<BKSpecialOffer> offers = BKSpecialOffer.AllOffers.FindAll (offer=>{
                bool containsCode = this.CompletedOffersCodes.Contains(offer.Code);
                bool shouldRemoveBecauseEnoughTimeHasBeenPassed = false;
                if(offer.RepeatsInSeconds > 0){
                    int secondsUntilAvailability = this.SecondsUntilOfferIsAvailable(offer);
                    shouldRemoveBecauseEnoughTimeHasBeenPassed = secondsUntilAvailability == 0;
                    if(shouldRemoveBecauseEnoughTimeHasBeenPassed){
                        this.CompletedOffersCodes.Remove(offer.Code);
                    }
                }
                
                return !containsCode || shouldRemoveBecauseEnoughTimeHasBeenPassed;
            });

            return offers;
        }

    }

    /// <summary>
    /// RepeatsInSeconds minus the seconds since completion: 3600 and 1000 give 2600. It returns 0
    /// when no timestamp was recorded or when the wait has passed.
    /// </summary>
    private int SecondsUntilOfferIsAvailable(BKSpecialOffer offer){

        DateTime offerTimestamp = this.CompletedOffersTimestamps.ContainsKey (offer.Code)? 
            this.CompletedOffersTimestamps[offer.Code] : 
            DateTime.MinValue;
        if(offerTimestamp == DateTime.MinValue){
            return 0;
        }
        DateTime currentTimestamp = UnbiasedTime.Instance.Now();
        int deltaInSeconds =(int)(currentTimestamp - offerTimestamp).TotalSeconds;
        if(deltaInSeconds >= offer.RepeatsInSeconds){
            return 0;
        }
        return offer.RepeatsInSeconds - deltaInSeconds;

    }

    public void CompleteOffer(BKSpecialOffer offer) {
        this.CompleteOfferWithCode (offer.Code);
    }
    /// <summary>
    /// Reflects only the stored codes; it does not clear expired repeating offers the way
    /// SpecialOffers does.
    /// </summary>
    public bool HasCompletedOfferWithCode(int code){
        return this.CompletedOffersCodes.Contains(code);
    }
    /// <summary>
    /// Skips an offer already in CompletedOffersCodes, so each completion rewards once. Otherwise
    /// it stamps repeating offers, records the code, grants the reward, saves and then raises
    /// OnPlayerCompletedSpecialOffer, so the saved state already includes the reward.
    /// </summary>
    public void CompleteOfferWithCode(int code) {
        if(!CompletedOffersCodes.Contains(code)){
            BKSpecialOffer offer = this.SpecialOffers.Find(o=>o.Code == code);
            if(offer.RepeatsInSeconds > 0){
                DateTime currentTimestamp = UnbiasedTime.Instance.Now();
                this.CompletedOffersTimestamps[offer.Code] = currentTimestamp;
            }
            CompletedOffersCodes.Add (code);
            this.ObtainRewardFromOfferWithCode(code);
            BKGameLoader.Instance.SaveGame();
            this.Notify(OnPlayerCompletedSpecialOffer);
        }

    }
    /// <summary>
    /// Maps each offer code to its reward; codes without a case grant nothing.
    /// </summary>
    private void ObtainRewardFromOfferWithCode(int code){
        switch (code) {
        case kSpecialOfferCodeRateUs:
            AddFlour(BKConstants.KBKRateReward);
            break;
        case kSpecialOfferCodeLikeUs:            
            AddMeowBux(BKConstants.kBKLikeUsReward);            
            break;
        case kSpecialOfferCodePlayPVP:
            AddFlour(BKConstants.kBKPlayPVPBattleReward);
            break;
        case kSpecialOfferCodeTweetPhoto:
            AddFlour(BKConstants.kBKTweetPhotoReward);
            break;
        case kSpecialOfferCodeSharePhoto:
            AddFlour(BKConstants.kBKSharePhotoReward);
            break;
        case kSpecialOfferCodeInviteFriends:
            AddFlour(BKConstants.kBKInviteFriendsReward);
            break;
        case kSpecialOfferCodeFollowUs:
            AddMeowBux(BKConstants.kBKFollowUsReward);
            break;
        case kSpecialOfferCodeFacebookPromo:
            //Facebook promotion
            AddFlour (BKConstants.kBKFacebookPromoReward);
            break;
        // Builds a new kitten from a JSON object with fixed stats and passes it to AddKitten,
        // which ignores it if a kitten of that definition is already owned.
        case kSpecialOfferCodeInvite10Friends:
            JSON json = new JSON();
            json["name"] = "Ginger";
            json["hit-points"] = 999999;
            json["energy"] = 0;
            json[KExperienceKey] = 400;
            json["def-code"] = 117;
            BKKitten gingerKitten = new BKKitten(json);
            BKPlayer.Instance.AddKitten (gingerKitten);
            break;


        default:
            break;
        }
    }

    #region Offers Are Visible Timestamps

    /// <summary>
    /// Each offer timer counts down Constants.kSecondsInHour from that offer's enabled date through
    /// RemainingTimeFromDate.
    /// </summary>
    public int Offer1RemainingTime{
        get{
            return this.RemainingTimeFromDate(this.Offer1EnabledDate);
        }
    }
    public int Offer2RemainingTime{
        get{
            return this.RemainingTimeFromDate(this.Offer2EnabledDate);
        }
    }
    public int Offer3RemainingTime{
        get{
            return this.RemainingTimeFromDate(this.Offer3EnabledDate);
        }
    }



    #endregion



    #region Watch Flurry Video

    /// <summary>
    /// Videos still needed for the prize: TotalToWatch minus the stored count, so 5 in total with 2
    /// watched gives 3.
    /// </summary>
    public uint VideosToWatchToGetPrizeFromProvider(string provider){
        BKVideoFromProviderDef videoDef = this.VideoDefFromProvider(provider);
        uint videosWatched = this.WatchedVideos.ContainsKey(videoDef.Code)? this.WatchedVideos[videoDef.Code] : 0;
        return videoDef.TotalToWatch - videosWatched;
    }

    public uint TotalVideosToWatchFromProvider(string provider){
        BKVideoFromProviderDef videoDef = this.VideoDefFromProvider(provider);
        return videoDef.TotalToWatch;
    }

    public uint VideosWatchedFromProvider(string provider){
        BKVideoFromProviderDef videoDef = this.VideoDefFromProvider(provider);
        uint videosWatched = this.WatchedVideos.ContainsKey(videoDef.Code)? this.WatchedVideos[videoDef.Code] : 0;
        return videosWatched;
    }

    public uint PrizeQuantityForWatchingVideosFromProvider(string provider){
        BKVideoFromProviderDef videoDef = this.VideoDefFromProvider(provider);
        return videoDef.PrizeQuantity;
    }

    /// <summary>
    /// Returns the first video definition whose Provider equals the given string; List.Find returns
    /// null when none matches.
    /// </summary>
    private BKVideoFromProviderDef VideoDefFromProvider(string provider){
        return BFGameObjectDef.AllDefinitions<BKVideoFromProviderDef>().Find((BKVideoFromProviderDef def) => {
            return def.Provider.Equals(provider);
        });

    }

    /// <summary>
    /// Counts one view. When the count reaches TotalToWatch, the prize resource is credited and the
    /// count starts over at 0; with 3 to watch, the third call pays. The event is raised on every
    /// call, rewarded or not.
    /// </summary>
    public void WatchVideoFromProvider(string provider){
        BKVideoFromProviderDef videoDef = this.VideoDefFromProvider(provider);
        
        uint totalWatchedOfThisProvider = this.WatchedVideos.ContainsKey(videoDef.Code)? this.WatchedVideos[videoDef.Code] : 0;
        totalWatchedOfThisProvider++;
        WatchedVideos[videoDef.Code] = totalWatchedOfThisProvider;
        if(totalWatchedOfThisProvider >= videoDef.TotalToWatch){
            Debug.Log("About to reward user after watching video from provider: "+provider+" resource: "+videoDef.PrizeResource+" quantity: "+videoDef.PrizeQuantity );
            Resources.AddValue((int)videoDef.PrizeQuantity, videoDef.PrizeResource);
            this.WatchedVideos[videoDef.Code] = 0;

        }else{
            Debug.Log("Tried to reward user after watching video from provider: "+provider+" but total to watch " + videoDef.TotalToWatch + " is bigger than times watched: "+totalWatchedOfThisProvider);
        } 
        this.Notify(OnPlayerCompletedSpecialOffer);
    }
    #endregion

    /// <summary>
    /// Ads are shown only while LastPurchase holds the MaxValue marker that is loaded when no
    /// purchase was saved.
    /// </summary>
    public bool ShouldSeeAdvertisments {
        get {
            return LastPurchase == System.DateTime.MaxValue;
        }
    }
    #endregion

    #region Stats
    /// <summary>
    /// Adds session time to the saved total.
    /// </summary>
    public void AddPlayingTime(TimeSpan playingTime){
        this.TotalPlayingTime += playingTime;
        Debug.LogWarning("***Player*** Total Playing time is " + TotalPlayingTime + " in seconds "+ TotalPlayingTime.Seconds);
    }
    #endregion

    #region Tutorial
    /// <summary>
    /// Marks the tutorial as seen and returns true only on the first call for a code; later calls
    /// return false.
    /// </summary>
    public bool TutorialFirstTimeFor(int tutCode){
        if(!SeenTutorials.Contains(tutCode)){
            SeenTutorials.Add(tutCode);
            return true;
        }
        return false;
    }
    /// <summary>
    /// Checks without marking, unlike TutorialFirstTimeFor.
    /// </summary>
    public bool ShouldProcessTutorial(int tutCode){
        return !SeenTutorials.Contains(tutCode);
    }

    #endregion

    public override string ToString() {
        return string.Format ("[BKPlayer: Gender={0}, KittensArray={1}, Team={2}, Resources={3}, Location={4}, Region={5}",Gender,KittensArray,Team,Resources,Location,Region);
    }

    /// <summary>
    /// These numeric values are what is saved under the gender key, so they must stay stable for
    /// existing saves.
    /// </summary>
    public enum BKGender{
        KBKGender_notSelected = 0,
        KBKGender_male = 1,
        KBKGender_female = 2,
    }

}
