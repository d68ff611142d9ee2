using UnityEngine;

// What a won battle gives: experience for each kitten of the team, in team order, and the drops.
// Drops roll with BKConstants' rates, those of a capture when the enemy was captured, else those
// of a knock-out; an enemy below the team's level drops less (KDropLevelDiffRate per level).
// An XP boost doubles the experience, a loot boost the drops (its extra flour is FlourBonus).
// An elite battle gives a treat of the region's colour.
public class BKRewards
{
	public BKRewards(BKBattle battle)
	{
		BKPlayer player = BKPlayer.Instance;
		BKTeam team = battle.PlayerTeam;
		BKKitten enemy = battle.EnemyTeam.CurrentKitten;

		bool xpBoost = player.BoostType == BKBoost.BKBoostType.KBKBoostTypeXP && player.BoostRemainingTime > 0;
		bool lootBoost = player.BoostType == BKBoost.BKBoostType.KBKBoostTypeLoot && player.BoostRemainingTime > 0;
		uint multiplier = (uint)(xpBoost ? 2 : 1);

		Kitten1XP = ExperienceFor(team.KittenAtIndex(0), enemy) * multiplier;
		Kitten2XP = ExperienceFor(team.KittenAtIndex(1), enemy) * multiplier;
		Kitten3XP = ExperienceFor(team.KittenAtIndex(2), enemy) * multiplier;

		float dropFactor = Mathf.Clamp01(1.0f + BKConstants.KDropLevelDiffRate * ((int)enemy.Level - (int)team.MaxKittenLevel));
		if (battle.HasPlayerCapturedKitten)
		{
			Flour = Drop(BKConstants.KDropCaptureFlourRate * dropFactor, BKConstants.KDropCaptureFlourQtty);
			Food = Drop(BKConstants.KDropCaptureFoodRate * dropFactor, BKConstants.KDropCaptureFoodQtty);
			Meowbux = Drop(BKConstants.KDropCaptureMeowbuxRate * dropFactor, BKConstants.KDropCaptureMeowbuxQtty);
		}
		else
		{
			Flour = Drop(BKConstants.KDropKOFlourRate * dropFactor, BKConstants.KDropKOFlourQtty);
			Food = Drop(BKConstants.KDropKOFoodRate * dropFactor, BKConstants.KDropKOFoodQtty);
			Meowbux = Drop(BKConstants.KDropKOMeowbuxRate * dropFactor, BKConstants.KDropKOMeowbuxQtty);
		}

		if (lootBoost)
		{
			FlourBonus = Flour;
			Flour += FlourBonus;
			Food *= 2;
			Meowbux *= 2;
		}

		// Treats by region, as the level start popup shows them: 1-3 blue, 4-6 purple, 7-9 red,
		// then orange.
		if (battle.IsElite)
		{
			uint regionCode = battle.Location.Region.Code;
			if (regionCode < 4)
			{
				Treat1Reward = 1;
			}
			else if (regionCode < 7)
			{
				Treat2Reward = 1;
			}
			else if (regionCode < 10)
			{
				Treat3Reward = 1;
			}
			else
			{
				Treat4Reward = 1;
			}
		}
	}

	public uint Kitten1XP { get; private set; }
	public uint Kitten2XP { get; private set; }
	public uint Kitten3XP { get; private set; }

	public uint Flour { get; private set; }
	public uint FlourBonus { get; private set; }
	public uint Food { get; private set; }
	public uint Meowbux { get; private set; }

	public uint Treat1Reward { get; private set; }
	public uint Treat2Reward { get; private set; }
	public uint Treat3Reward { get; private set; }
	public uint Treat4Reward { get; private set; }

	uint ExperienceFor(BKKitten kitten, BKKitten enemy)
	{
		if (kitten == null)
		{
			return 0;
		}
		return kitten.ExperienceFromBeating(enemy);
	}

	uint Drop(float rate, int quantity)
	{
		if (UnityEngine.Random.Range(0f, 1f) < rate)
		{
			return (uint)quantity;
		}
		return 0;
	}
}
