/// <summary>
/// Defines string keys for achievement-related game events and a singleton entry point that
/// receives them. ProcessEvent returns at once, so every event passed to it is ignored and no state
/// changes.
/// </summary>
public class BKAchievements : BFSingleton<BKAchievements>
{
	public const string kBKAchievements_OnWinScreenClosed = "WinScreenClosed";
	public const string kBKAchievements_OnRecipePurchased = "RecipePurchased";
	public const string kBKAchievements_OnOvenPurchased = "OvenPurchased";
	public const string kBKAchievements_OnModifyTeam = "ModifyTeam";
	public const string kBKAchievements_OnFinishRegionClose = "FinishRegionClose";
	public const string kBKAchievements_OnLoseScreenClosed = "LoseScreenClosed";
	public const string kBKAchievements_Escaped = "Escaped";
	public const string kBKAchievements_SpeedUpBaking = "SpeedUpBaking";

	public void ProcessEvent(string e)
	{
		return;
	}
}
