/*
 * Holds the game's tuning numbers, asset and sound names, analytics format strings, store
 * identifiers and a few localized texts, all as members of one class. Most members are
 * compile-time constants that other code reads directly; BKKitten, for example, builds its level,
 * hit-point and damage curves from KExperienceLevelRate, KHPLevelRate, KAttackLevelRate, KMinHP
 * and KMinDam. The remaining string fields are instance fields filled by Language.Get when a
 * BKConstants object is constructed, so they can only be reached through an instance. No member
 * refers to another, so any relationship between values has to be kept by hand.
 */
using UnityEngine;

/// <summary>
/// Const members are inlined at every use, so an edited value reaches only code compiled after the
/// change.
/// </summary>
public class BKConstants
{
	public const int KVIPReward = 400;

	/// <summary>
	/// The KXpBase* values form one set with a value per rarity tier, rising from 30 for common to
	/// 100 for unique.
	/// </summary>
	public const int KXpBaseRare = 50;

	/// <summary>
	/// The KCatchRate* set runs from 0.5001 for common down to 0.02001 for unique, beside the
	/// KCatchCost* prices that rise from 150 to 2650.
	/// </summary>
	public const float KCatchRateUnique = 0.02001f;

	public const int KDailyBonusDelay = 540;

	public const int KOvenNr4MeowbuxCost = 600;

	public const int KCatchCostCommon = 150;

	public const int KXpBaseCommon = 30;

	/// <summary>
	/// Drops come in parallel KO and capture sets, and each resource has a fractional rate and a
	/// whole quantity; a KO pairs flour rate 0.70 with quantity 2.
	/// </summary>
	public const float KDropKOFlourRate = 0.70f;

	/// <summary>
	/// Added after the level curve in BKKitten.AttackDamage, so a level 0 kitten still deals 100
	/// before the difficulty and attack bonuses are applied.
	/// </summary>
	public const int KMinDam = 100;

	public const int KCatchCostRare = 550;

	/// <summary>
	/// Exponent in BKKitten.Level, which is (XP / 10) ^ 0.38, truncated. BKKitten.XpForLevel uses
	/// 2.631579, about 1 / 0.38, as the inverse, so the two must change together. For example, 1000
	/// XP gives 100 ^ 0.38 ≈ 5.75, which is level 5.
	/// </summary>
	public const float KExperienceLevelRate = 0.38f;

	/// <summary>
	/// Scales AttackDamage for the medium attack. With basic 1, strong 1.5 and special 2.2 it sets
	/// the order of the attacks, and each product is truncated to uint.
	/// </summary>
	public const float KAttackMediumMultiplier = 1.25f;

	public const int KXpBaseVeryRare = 60;

	public const int KCatchCostUnique = 2650;

	public const int KXpBaseUncommon = 40;

	public const float KCatchRateRare = 0.1001f;

	public const int KDropCaptureFlourQtty = 3;

	public const int KBaseExperienceReq = 10;

	public const float KHPHealingRate = 0.5f;

	public const float KDropLevelDiffRate = 0.20f;

	public const float KAttackBarAcceleration = 0.9f;

	public const float KCatchRateUncommon = 0.2501f;

	public const float KAttackBarBaseSpeed = 220.0f;

	public const int KInitialResourceMeowbux = 550;

	public const int KBonusSpin2Threshold = 15;

	public const int KBonusSpin3Threshold = 30;

	/// <summary>
	/// Exponent on level in BKKitten.MaxHitPoints, which is BaseHitPoints × 10 × Level ^ 1.35 +
	/// KMinHP. With BaseHitPoints 5 at level 5 that is 50 × 8.78 + 500 ≈ 939 before bonuses.
	/// </summary>
	public const float KHPLevelRate = 1.35f;

	public const int KInitialResourceCaptureBread = 8;

	public const int KOvenNr2MeowbuxCost = 100;

	/// <summary>
	/// Floor term of MaxHitPoints, so a level 0 kitten still gets 500 before the bonus and power-up
	/// steps.
	/// </summary>
	public const int KMinHP = 500;

	/// <summary>
	/// Exponent on level in AttackDamage. At level 5 the factor is 5 ^ 1.2 ≈ 6.90, so BaseAttack 4
	/// with zero noise gives 4 × 6.90 + 100 ≈ 127.
	/// </summary>
	public const float KAttackLevelRate = 1.2f;

	public const int KOvenNr5MeowbuxCost = 1200;

	public const float KBaseEscapeChance = 0.8f; // 80% chance to escape

	public const int KBonusSpin1Threshold = 5;

	public const float KCatchRateVeryRare = 0.04001f;

	public const float KDropCaptureMeowbuxRate = 1.0f;

	public const int KCostOfResettingTalents = 50;

	/// <summary>
	/// Per-level step in BKKitten.ExperienceFromBeating. The reward modifier is 1 + 0.25 × level
	/// gap, clamped to 0.25..1.5, so a winner two levels above gets 1.5 and one three levels below
	/// gets 0.5.
	/// </summary>
	public const float KLevelDiffRate = 0.25f;

	public const int KCatchCostUncommon = 250;

	public const float KMeowBuxToFlourRatio = 0.8f;

	public const float KAttackStrongMultiplier = 1.5f;

	public const int KDropKOFlourQtty = 2;

	public const int KDropCaptureFoodQtty = 2;

	public const string KInitialFreeKittenName = "Ginger";

	/// <summary>
	/// BaseAttackDamage casts this to uint before multiplying, so only its whole part counts; a
	/// value of 1.5 would act as 1.
	/// </summary>
	public const float KAttackBasicMultiplier = 1;

	public const float KAttackSpecialMultiplier = 2.2f;

	public const float KDropCaptureFlourRate = 0.8f;

	public const int KDropKOFoodQtty = 1;

	public const int KInitialResourceFlour = 25;

	public const float KDropCaptureFoodRate = 0.25f;

	public const float KAttackBarCatSpeedRatio = 5;

	public const int KOvenNr3MeowbuxCost = 250;

	/// <summary>
	/// Multiplied by a kitten's BaseHitPoints to give its regeneration rate, so BaseHitPoints 5
	/// heals 5 HP for each whole second out of battle.
	/// </summary>
	public const int KHpHealedPerSecond = 1;

	public const int KCatchCostVeryRare = 1350;

	public const int KInitialPaidKitten1Code = 24;

	public const float KDropKOFoodRate = 0.20f;

	public const int KInitialResourceFood = 5;

	public const int KBKRateReward = 0;

	public const int KXpBaseUnique = 100;

	public const float KCatchRateCommon = 0.5001f;

	public const int KDropKOMeowbuxQtty = 5;

	public const int KMinutesForAMeowbux = 1;

	public const float KHPHealingThresholdRate = 0.3f;

	public const int KDropCaptureMeowbuxQtty = 10;

	public const float KDropKOMeowbuxRate = 0.1f;

	public const int KInitialFreeKittenCode = 1;

	public const int KInitialPaidKitten2Code = 40;

	public const string KAppName = "Bread Kittens";

	/// <summary>
	/// Unlike the consts, this field and the other Language.Get fields are evaluated each time a
	/// BKConstants instance is created, so an instance keeps the texts returned at that moment.
	/// </summary>
	public string kSocialConnectToFacebookMessage = Language.Get("kSocialConnectToFacebookMessage");

	public string kAdoptionPiecesCollected = Language.Get("ciert");

	public string kBKCaptureSucceedFirstLine = Language.Get("kBKCaptureSucceedFirstLine");

	public string kAdoptionCenterPurchase = Language.Get("kAdoptionCenterPurchase");

	public string kSocialLoadingTextKey = Language.Get("kSocialLoadingTextKey");

	public const string KFBAppId = "YOUR_FACEBOOK_APP_ID";

	public const string KAppITunesLink = "http://links.example/bkittens"; 

	/// <summary>
	/// Extensions are stored without a leading dot.
	/// </summary>
	public const string KExtensionPNG = "png";

	public const string KExtensionJPG = "jpg";

	public const string KExtensionZIP = "zip";

	public const string KExtensionMP3 = "mp3";

	public const string KExtensionJSON = "json";

	public const string KExtensionPlist = "plist";

	/// <summary>
	/// Image name suffixes, each starting with its own separator, either '-' or '@'.
	/// </summary>
	public const string KSuffixHD = "-hd";

	public const string KSuffix2x = "@2x";

	public const string KSuffixIPad = "-ipad";

	public const string KSuffixIPadHD = "-ipadhd";

	public const string KDefinitionsFileNameWithNoExt = "Definitions";

	public const string KBattleStateMachineFileNameWithNoExt = "BattleStateMachineJson";

	public const string KPlayerFileNameWithNoExt = "Player";

	public const string KPlayerMD5FileNameWithNoExt = "Art";

	public const string KPlayerBackupFileNameWithNoExt = "PlayerBackup";

	public const string KPlayerBackupMD5FileNameWithNoExt = "ArtB";

	public const string KCaptureBreadClass = "BKCaptureBread";

	public const uint KMaxUpgradeRank = 4;

	public const string KPopupImageBG = "popup_small";

	public const string KPopupImageTitle = "popup_title";

	public const string KPopupImageMediumBG = "popup_medium";

	public const string KPopupImageFullBG = "popup_full";

	public const string KPopupImageLargeBG = "popup_large";

	public const string KPopupImageBackground = "popup_large_bg";

	public const string KPopupImageBackgroundDecorated = "popup_large_deco_bg";

	public const string KMaleCharacterImg = "baker_male_lg";

	public const string KFemaleCharacterImg = "baker_female_lg";

	public const string KBtnClose = "btn_close";

	public const string KBtnCloseDown = "btn_close_down";

	public const string KBtnDefaultLGImage = "btn_green_lg";

	public const string KBtnDefaultLGImageDown = "btn_green_lg_down";

	public const string KBtnDefaultTallLGImage = "btn_green_tall_lg";

	public const string KBtnDefaultTallLGImageDown = "btn_green_tall_lg_down";

	/// <summary>
	/// Holds the same asset name as KBtnDefaultLGImage, and the tall default and green constants
	/// also share one name, so the default and green buttons look alike.
	/// </summary>
	public const string KBtnGreenLGImage = "btn_green_lg";

	public const string KBtnGreenLGImageDown = "btn_green_lg_down";

	public const string KBtnRedLGImage = "btn_red_lg";

	public const string KBtnRedLGImageDown = "btn_red_lg_down";

	public const string KBtnGoldLGImage = "btn_gold_lg";

	public const string KBtnGoldLGImageDown = "btn_gold_lg_down";

	public const string KBtnGreenTallLGImage = "btn_green_tall_lg";

	public const string KBtnGreenTallLGImageDown = "btn_green_tall_lg_down";

	public const string KBtnGoldTallLGImage = "btn_gold_tall_lg";

	public const string KBtnGoldTallLGImageDown = "btn_gold_tall_lg_down";

	public const string KBtnGoldShortImage = "btn_gold_short";

	public const string KBtnGoldShortImageDown = "btn_gold_short_down";

	public const string KBtnRedTallLGImage = "btn_red_tall_lg";

	public const string KBtnRedTallLGImageDown = "btn_red_tall_lg_down";

	public const string KBtnMenuImage = "btn_menu";

	public const string KBtnMenuDownImage = "btn_menu_down";

	public const string KBtnAddResourceDownImage = "btn_add_resource_down";

	public const string KBtnAddResourceImage = "btn_add_resource";

	public const string KBtnAddDown = "btn_add_down";

	public const string KBtnAdd = "btn_add";

	public const string KBtnRemoveDown = "btn_remove_down";

	public const string KBtnRemove = "btn_remove";

	public const string KBtnBackImage = "btn_back";

	public const string KBtnBackDownImage = "btn_back_down";

	public const string KBtnOnImage = "btn_toggle_on";

	public const string KBtnOffImage = "btn_toggle_off";

	public const string KIconLockSmall = "icon_lock_sm";

	public const string KIconBread = "icon_bread";

	public const string KIconFlour = "icon_flour";

	public const string KIconMeobux = "icon_bux";

	public const string KIconFood = "icon_chow";

	public const string KIconBreadSm = "icon_bread_sm";

	public const string KIconShieldSm = "icon_shield_sm";

	public const string KIconFlourSm = "icon_flour_sm";

	public const string KIconMeobuxSm = "icon_bux_sm";

	public const string KIconFoodSm = "icon_chow_sm";

	public const string KIconTime = "icon_clock";

	public const string KQttyBgImage = "counter";

	public const string KFullStarImage = "recipe_bread_star";

	public const string KEmptyStarImage = "recipe_bread_star_empty";

	public const string KSmallFullStarImage = "inventory_bread_star";

	public const string KBattleGoldStar = "icon_star_gold_lg";

	public const string KBattleSilverStar = "icon_star_silver_lg";

	public const string KBattleBronzeStar = "icon_star_bronze_lg";

	public const string KHudBGLeft = "hud_bg_left";

	public const string KHudBGRight = "hud_bg_right";

	public const string KHudCatBarBG = "hud_cat_bar_bg";

	public const string KHudCatBar = "hud_cat_bar";

	public const string KSquadHPBarFill = "bar_fill_green";

	public const string KSquadHPBarBG = "bar_bg";

	public const string KSquadXPBarFill = "bar_fill_blue";

	/// <summary>
	/// Shares "bar_bg" with KSquadHPBarBG, so both squad bars draw the same background.
	/// </summary>
	public const string KSquadXPBarBG = "bar_bg";

	public const uint KHalfKittenSize = 50;

	/// <summary>
	/// Exactly half of KBreadSize (29 × 2 = 58), so change the two together.
	/// </summary>
	public const uint KHalfBreadSize = 29;

	public const uint KBreadSize = 58;

	/// <summary>
	/// Sound-effect names; KSFXBtnClose uses the same string as the KBtnClose image.
	/// </summary>
	public const string KSFXTap = "btn_tap";

	public const string KSFXPopup = "popup_open";

	public const string KSFXMapTap = "map_tap";

	public const string KSFXMapMove = "map_move";

	public const string KSFXMapRandomEncounter = "map_random_encounter";

	public const string KSFXBtnClose = "btn_close";

	public const string KSFXBattleCharge = "battle_charge";

	public const string KSFXBattleTailwhip = "battle_tailwhip";

	public const string KSFXBattleScratch = "battle_scratch";

	public const string KSFXBattleSpecialAttack = "battle_special_2hits_kungfu";

	public const string KSFXBattleHeal = "battle_heal";

	public const string KSFXBattleCaptureFail = "battle_capture_fail";

	public const string KSFXBattleCaptureCongrats = "battle_congrats";

	public const string KSFXBattleLevelUp = "battle_level_up";

	public const string KSFXBattleRunaway = "battle_runaway";

	public const string KSFXBattleXPFill = "battle_xp_fill";

	public const string KSFXBakeryStart = "bakery_start";

	public const string KSFXBakeryComplete = "bakery_complete";

	public const string KSFXStorePurchase = "store_purchase";

	public const string KSFXSlotsWin = "slot_machine_win";

	public const string KSFXSlotsLose = "slot_machine_lose";

	public const string KSFXAchievement = "achievement_ding";

	public const string KSFXNotification = "notification";

	public const string KSFXDeadCat = "deadcat";

	public const string KMusicBattle = "battle";

	public const string KMusicRegion = "region";

	public const string KMusicMap = "map";

	public const string KMusicBakery = "bakery";

	public const string KMusicBattleWin = "battle_win";

	public const string KMusicBattleLose = "battle_lose";

	/// <summary>
	/// Beacon names are string.Format templates and each {n} needs an argument; the won-with-stars,
	/// replaced-bread and purchased-product templates take two.
	/// </summary>
	public const string KBeaconBattleEscape = "player_escaped_battle_{0}";

	public const string KBeaconBattleWonWithStars = "player_won_battle_{0}_with_stars_{1}";

	public const string KBeaconBattleLost = "player_lost_battle_{0}";

	public const string KBeaconCapturedKitten = "captured_kitten_{0}";

	public const string KBeaconUnlockedRegion = "unlocked_region_{0}";

	public const string KBeaconUsedSpeedup = "used_speedup";

	public const string KBeaconPlayerHealsKitten = "player_heals_kitten";

	public const string KBeaconReplacedBread = "replaced_bread_{0}_with_bread_{1}";

	public const string KBeaconEquippedBread = "equipped_bread_{0}";

	/// <summary>
	/// The two character-selection beacons have no placeholders and are used as they are.
	/// </summary>
	public const string KBeaconSelectCharacterMale = "selectMaleCharacter";

	public const string KBeaconSelectCharacterFemale = "selectFemaleCharacter";

	public const string KBeaconUnlockedOven = "unlocked_oven_{0}";

	public const string KBeaconUnlockedRecipe = "unlocked_recipe_{0}";

	public const string KBeaconPurchasedBread = "purchased_bread_{0}";

	public const string KBeaconPurchasedProduct = "purchased_{0}_{1}";

	public const string KFacebookActionDefeatBoss = "defeat";

	public const string KFacebookActionAdoptKitten = "adopt";

	public const string KFacebookActionCaptureKitten = "capture";

	public const string KFacebookActionEarnFlour = "earn";

	public const string KFacebookActionAchievementEarned = "achievement";

	public const string KChartboostLocationDefault = "Default";

	public const string KChartboostLocationAppLaunch = "App launch";

	public const string KChartboostLocationStoreOpened = "Store opened";

	public const string KChartboostLocationSpecialOffer = "Offerwall";

	public const bool kChartboostAutoCacheAds = true;

	public const string KPlayhavenPlacementGameLaunch = "game_launch";

	public const string KPlayhavenPlacementStoreClosed = "store_closed";

	public const string KPlayhavenPlacementSlotsClosed = "slotmachine_closed";

	public const string KPlayhavenPlacementGameResumed = "game_resume";

	public const string KPlayhavenPlacementStoreCell = "store_cell";

	public const string KPlayhavenPlacementEvvotoGames = "evvoto_games";

	public const string KPlayhavenPlacementStoreOpened = "store_opened";

	public const string KPlayhavenPlacementStoreOpenedAdvanced = "store_opened_advanced";

	public const string KEventMenuBg = "popover_arrow_bot_right";

	public const string KBFErrorDomain = "com.evvoto.breadkittens";

	public const string KKittensLeaderboard = "com.bf.bk.leaderboard.kittens";

	public const string KPvPLeaderboard = "com.bf.bk.leaderboard.pvpBattles";

	/// <summary>
	/// Each notification key's value spells its own constant name, starting with a lower-case k.
	/// </summary>
	public const string KNotificationWorldSceneEntered = "kNotificationWorldSceneEntered";

	public const string KNotificationRegionSceneEntered = "kNotificationRegionSceneEntered";

	public const string KAppCurrentVersionKey = "CFBundleShortVersionString";

	public const uint KPVPWinXP = 20;

	public const uint KPVPLoseXP = 1;

	public const uint KSpecialOfferInviteFriendsCount = 10;

	public const uint KNewPuppiesDelay = 86400;

	public const string KGiftRequestIdKitten = "request_for_kitten";

	public const string KGiftIdKitten = "gift_kitten";

	public const string KGiftRequestIdFlour = "request_for_flour";

	public const string KGiftIdFlour = "gift_flour";

	public const int KGiftFlourQuantity = 1;

	/// <summary>
	/// Holds the same 86400 as KNewPuppiesDelay, but as int where that one is uint.
	/// </summary>
	public const int KTimeToResetFlourGiftRequest = 86400;

	public const string KFontBubbleGumName = "BubblegumSans-Regular";

	public const string KFontSignikaName = "SignikaNegative-Regular";

	public const string KFontDefaultName = "SignikaNegative-Bold";

	/// <summary>
	/// Rewards for social actions, ranging from 1 for a PvP battle to 50 for the promo.
	/// </summary>
	public const int kBKFollowUsReward = 10;

	public const int kBKLikeUsReward = 10;

	public const int kBKSharePhotoReward = 5;

	public const int kBKTweetPhotoReward = 5;

	public const int kBKInviteFriendsReward = 5;

	public const int kBKPlayPVPBattleReward = 1;

	public const int kBKFacebookPromoReward = 50;

	public const string kOffer1BundleId = "com.bf.bk.meowbux.bundle.offer1";

	public const string kOffer2BundleId = "com.bf.bk.meowbux.bundle.offer2";

	public const string kOffer3BundleId = "com.bf.bk.meowbux.bundle.offer3";

	public const int kOfferTime = 3600;

	/// <summary>
	/// Differs from KSpecialOfferInviteFriendsCount only in the case of its first letter, and both
	/// hold 10; editing one does not change the other.
	/// </summary>
	public const uint kSpecialOfferInviteFriendsCount = 10;

	public const string kChartboostOrAdColonyProvider = "ChartboostOrAdColony";

	public const uint kNumberOfSavedToShowForCloud = 4;

	/// <summary>
	/// More Language.Get texts, filled per instance like the fields above.
	/// </summary>
	public string kFacebookPopupAskForKittenPartTitle = Language.Get("kFacebookPopupAskForKittenPartTitle");

	public string kFacebookPopupAskForKittenPartMessage = Language.Get("kFacebookPopupAskForKittenPartMessage");

	public string kConfirmPurchaseTitle = Language.Get("kConfirmPurchaseTitle");

	public string kConfirmPurchaseBody = Language.Get("kConfirmPurchaseBody");
}
