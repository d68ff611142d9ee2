/*
 * Plays battles of a new player's first location through the battle UI, the harness and the
 * battle's own methods, and checks rewards, stars, unlocks and saved counters. RunUntil drives the
 * frame loop, dismissing tutorial bubbles, until a condition holds, and fails with the battle
 * state if it takes too long. Seeds for UnityEngine.Random make damage, capture and drop rolls
 * repeat from run to run. Most tests reach the level start popup with StartToLevelStart, then play
 * with HandleTap, which attacks, or WinWithOneTap, which sets the enemy to 1 HP first.
 */
using System;
using System.Globalization;
using UnityEngine;
using Xunit;

public class BattleTests {

	static BKPlayer Player { get { return GameHarness.Player; } }

	static BKBattle Battle { get { return Player.CurrentBattle; } }

	static bool PlayersTurn() {
		// The UI must also be the top view: while a tutorial bubble or popup covers it, it is not
		// yet the player's turn.
		return Battle != null && GameHarness.BattleState == "playerTurn" && GameHarness.Top<BKBattleUIController>() != null;
	}

	// Runs frames until done, tapping tutorial bubbles away as a player does.
	static void RunUntil(Func<bool> done, float seconds = 20f) {
		for (float time = 0; !done(); time += GameHarness.Frame) {
			// The check runs before each tick, so a wait that never ends fails after 20 s of
			// frames with the state it stuck in.
			Assert.True(time < seconds, "stalled in " + (Battle == null ? "no battle" : GameHarness.BattleState));
			var bubble = GameHarness.Top<BKTutorialVC>();
			if (bubble != null) {
				bubble.LeavePause();
			}
			EngineLoop.Tick(GameHarness.Frame);
		}
	}

	// A new player, from the first screen to the level start popup of location 1.
	static void StartToLevelStart() {
		GameHarness.Start();
		GameHarness.Top<BKFTCharacterSelectionVC>().SelectFemale();
		GameHarness.Run(0.5f);
		GameHarness.Top<BKChooseTeamVC>().Close();
		RunUntil(() => GameHarness.Top<BKLevelStartPopupVC>() != null);
	}

	static BKBattleUIController OpenBattle() {
		BFSingleton<BKScenesController>.Instance.OpenBattleScene();
		RunUntil(PlayersTurn);
		return GameHarness.Top<BKBattleUIController>();
	}

	// A tap on the attack bar while its scope crosses the middle: a strong attack.
	static void TapStrong(BKBattleUIController ui) {
		var scope = GameHarness.Field<BKSprite>(GameHarness.Field<BKAttackBar>(ui, "AttackBar"), "Scope");
		// This waits for the scope to be within 10 units of the bar's centre on x before tapping.
		RunUntil(() => Mathf.Abs(scope.Position.x) < 10);
		ui.HandleTap();
	}

	static BKKitten AddKittenToTeam(uint code) {
		var kitten = new BKKitten(BFGameObjectDef.DefinitionWithCode<BKKittenDef>(code));
		Player.AddKitten(kitten);
		return kitten;
	}

	[Fact]
	public void AWonBattleFromTheLevelStartPopupShowsTheRewardsRecordsTheStarsAndUnlocksLocation2() {
		StartToLevelStart();
		// Seed 1 makes the rolls repeat from run to run, so the fight is won with the heals below.
		UnityEngine.Random.InitState(1);
		GameHarness.Top<BKLevelStartPopupVC>().PlayRegular();
		RunUntil(PlayersTurn);
		var ui = GameHarness.Top<BKBattleUIController>();
		var kitten = Battle.PlayerTeam.CurrentKitten;
		var enemy = Battle.EnemyTeam.CurrentKitten;
		// The expected experience is taken before the fight: what the kitten has now plus its
		// reward for this enemy.
		var xp = kitten.Experience + kitten.ExperienceFromBeating(enemy);

		while (GameHarness.Top<BKWinVC>() == null) {
			// A heal below 60% of max HP keeps the kitten from fainting before the enemy does.
			if (kitten.HitPoints < kitten.MaxHitPoints * 0.6f) {
				ui.HealKitten();
			}
			uint enemyHP = enemy.HitPoints, playerHP = kitten.HitPoints;
			TapStrong(ui);
			RunUntil(() => PlayersTurn() || GameHarness.Top<BKWinVC>() != null);
			Assert.True(enemy.HitPoints < enemyHP);
			// Each round the enemy loses HP, and unless it fainted it hits back.
			Assert.True(enemy.HitPoints == 0 || kitten.HitPoints < playerHP);
		}
		GameHarness.Run(0.5f);
		var rewards = Battle.Rewards;
		Assert.Contains("+" + rewards.Kitten1XP + " XP", GameHarness.Labels(GameHarness.Top<BKWinVC>().gameObject));
		Assert.Equal(xp, kitten.Experience);

		GameHarness.Top<BKWinVC>().Close();
		GameHarness.Run(0.5f);
		Assert.Null(Battle);
		Assert.NotNull(GameHarness.Screen<BKRegionVC>());
		GameHarness.Restart();
		Assert.Equal(3u, Player.StarsForLocation(BFGameObjectDef.DefinitionWithCode<BKLocationDef>(1)));
		Assert.True(Player.HasUnlockedLocation(BFGameObjectDef.DefinitionWithCode<BKLocationDef>(2)));
		Assert.Equal(1u, Player.Wins);
		// Flour and meowbux are checked as the starting 25 and 550 plus the battle's drops, read
		// after the restart from saved data.
		Assert.Equal(25 + rewards.Flour, Player.Flour);
		Assert.Equal(550 + rewards.Meowbux, Player.MeowBux);
		Assert.Equal(xp, Player.Team.Kittens[0].Experience);
	}

	[Fact]
	public void AFaintedKittenCostsAStarAndTheNextOneStartsAndALostBattleOpensTheRegionAndSquad() {
		StartToLevelStart();
		var second = AddKittenToTeam(4);
		GameHarness.Top<BKLevelStartPopupVC>().PlayRegular();
		RunUntil(PlayersTurn);
		var ui = GameHarness.Top<BKBattleUIController>();

		// At 1 HP the enemy's answer to this tap makes the kitten faint.
		Battle.PlayerTeam.CurrentKitten.HitPoints = 1;
		ui.HandleTap();
		RunUntil(() => GameHarness.Top<BKKittenSelectionVC>() != null);
		GameHarness.Run(0.1f);
		Assert.Equal(2u, Battle.Stars);
		// The selection screen cannot be closed: a fainted kitten has to be replaced from the
		// team.
		Assert.False(GameHarness.Top<BKKittenSelectionVC>().ButtonClose.interactable);
		GameHarness.Top<BKKittenSelectionVC>().Kitten2Selected();
		// Selection and intro states pass first; the replacement then gets the turn.
		RunUntil(() => GameHarness.BattleState != "showingIntroAnim" && GameHarness.BattleState != "openKittenSelection");
		Assert.Equal("playerTurn", GameHarness.BattleState);
		Assert.Same(second, Battle.PlayerTeam.CurrentKitten);

		// With the second kitten fainting too, no kitten is left and the battle is lost.
		second.HitPoints = 1;
		RunUntil(PlayersTurn);
		ui.HandleTap();
		RunUntil(() => GameHarness.Top<BKLoseVC>() != null);
		GameHarness.Top<BKLoseVC>().Close();
		GameHarness.Run(0.5f);
		Assert.Null(Battle);
		Assert.NotNull(GameHarness.Screen<BKRegionVC>());
		// A loss opens both the region and the squad screen.
		Assert.NotNull(GameHarness.Screen<BKSquadVC>());
		GameHarness.Restart();
		Assert.Equal(1u, Player.Loses);
		Assert.False(Player.HasUnlockedLocation(BFGameObjectDef.DefinitionWithCode<BKLocationDef>(2)));
	}

	[Fact]
	public void TheSpecialAttackIsOfferedAtFullEnergyAndHealingSpendsAFoodOrAsksForMore() {
		StartToLevelStart();
		GameHarness.Top<BKLevelStartPopupVC>().PlayRegular();
		RunUntil(PlayersTurn);
		var ui = GameHarness.Top<BKBattleUIController>();
		var kitten = Battle.PlayerTeam.CurrentKitten;
		var special = GameHarness.Field<BFUIButton>(ui, "SpecialButton");
		Assert.False(special.Visible);

		// Energy 4 plus this tap's gain makes the special button show; full HP keeps the kitten
		// alive through the enemy's turn.
		kitten.Energy = 4;
		kitten.HitPoints = kitten.MaxHitPoints;
		ui.HandleTap();
		RunUntil(PlayersTurn);
		Assert.True(special.Visible);
		kitten.HitPoints = kitten.MaxHitPoints;
		var enemy = Battle.EnemyTeam.CurrentKitten;
		enemy.HitPoints = enemy.MaxHitPoints;
		ui.SpecialButtonTapped();
		// The special attack spends all energy.
		Assert.Equal(0u, kitten.Energy);
		RunUntil(PlayersTurn);
		Assert.True(enemy.HitPoints < enemy.MaxHitPoints);
		Assert.False(special.Visible);

		kitten.HitPoints = 10;
		ui.HealKitten();
		Assert.Equal(4u, Player.Food);
		// One food heals half of max HP on top of the 10 left, and 4 food remain.
		Assert.Equal(10 + kitten.MaxHitPoints / 2, kitten.HitPoints);
		// This takes the food to zero, so the next heal asks for more.
		Player.AddFood(-4);
		ui.HealKitten();
		GameHarness.Run(0.2f);
		Assert.Equal(Language.Get("kMessageNotEnoughFood"), GameHarness.Top<BKMessagePopupVC>().Message);
	}

	[Fact]
	public void ASwappedKittenLetsTheEnemyStartAndStartsTheNextBattleAfterAnEscape() {
		StartToLevelStart();
		var second = AddKittenToTeam(4);
		GameHarness.Top<BKLevelStartPopupVC>().PlayRegular();
		RunUntil(PlayersTurn);
		var ui = GameHarness.Top<BKBattleUIController>();

		ui.OpenSquad();
		GameHarness.Run(0.2f);
		GameHarness.Top<BKKittenSelectionVC>().Kitten2Selected();
		RunUntil(() => GameHarness.BattleState != "showingIntroAnim" && GameHarness.BattleState != "openKittenSelection");
		// Swapping costs the turn: the enemy attacks the new kitten, which shows as lost HP below.
		Assert.Equal("showingEnemyAttackAnim", GameHarness.BattleState);
		RunUntil(PlayersTurn);
		Assert.True(second.HitPoints < second.MaxHitPoints);

		ui.PauseGame();
		GameHarness.Run(0.2f);
		GameHarness.Top<BKPauseMenuVC>().ButtonEscapeDown();
		RunUntil(() => Battle == null);
		GameHarness.Run(0.2f);
		Assert.NotNull(GameHarness.Top<BKRegionVC>());
		// Escaping spends no food: the count is still 4.
		Assert.Equal(4u, Player.Food);
		Assert.Equal(1u, Player.Escapes);

		Player.EnterBattle();
		BFSingleton<BKScenesController>.Instance.OpenBattleScene();
		RunUntil(() => GameHarness.BattleState == "showingIntroAnim");
		// The swapped-in kitten leads the next battle.
		Assert.Same(second, Battle.PlayerTeam.CurrentKitten);
	}

	// On a device whose locale writes a decimal comma, as the bread parameters are read.
	[Fact]
	public void AHitGoesThroughTheBreadOfTheAttackerOnly() {
		var culture = CultureInfo.CurrentCulture;
		// Under de-DE a decimal comma is expected, so the bread values must not depend on the
		// device's culture.
		CultureInfo.CurrentCulture = new CultureInfo("de-DE");
		try {
			StartToLevelStart();
			var kitten = Player.Team.Kittens[0];
			kitten.EquippedBread = new BKBread(BFGameObjectDef.DefinitionWithCode<BKBreadDef>(7));
			var thief = AddKittenToTeam(4);
			thief.EquippedBread = new BKBread(BFGameObjectDef.DefinitionWithCode<BKBreadDef>(8));
			GameHarness.Top<BKLevelStartPopupVC>().PlayRegular();
			RunUntil(PlayersTurn);
			var enemy = Battle.EnemyTeam.CurrentKitten;

			// Stats bread 1.1: the kitten's hit is raised; the enemy's hit on it is not.
			uint enemyHP = enemy.HitPoints;
			// The stats bread multiplies the hit: 100 × 1.1 gives 110.
			Assert.Equal(110u, Battle.HitOpponent(100));
			Assert.Equal(enemyHP - 110, enemy.HitPoints);
			// On the enemy's turn the attacker is the enemy, whose kitten has no bread, so 100
			// stays 100.
			Battle.BeginEnemyTurn();
			uint hp = kitten.HitPoints;
			Assert.Equal(100u, Battle.HitOpponent(100));
			Assert.Equal(hp - 100, kitten.HitPoints);

			// Steal bread 0.1: the kitten heals by a tenth of the damage it deals.
			Battle.BeginPlayerTurn();
			Battle.PlayerTeam.SelectKitten(thief);
			thief.HitPoints = 50;
			Assert.Equal(100u, Battle.HitOpponent(100));
			// The thief at 50 HP deals 100 and heals a tenth of it, 10, to reach 60.
			Assert.Equal(60u, thief.HitPoints);
		} finally {
			// The culture is restored even on a failure, so later tests run under the one they
			// started with.
			CultureInfo.CurrentCulture = culture;
		}
	}

	[Fact]
	public void AnXPBoostDoublesTheExperienceAndOnlyTheBossBattleNotARandomOneMarksTheRegionCompleted() {
		StartToLevelStart();
		var locations = Player.Region.Locations;
		Player.UnlockLocation(locations[2]);
		Player.GoToLocation(locations[2]);
		Player.EnableBoost(BKBoost.AllBoosts[0]);
		var kitten = Player.Team.Kittens[0];

		Player.EnterRandomBattle();
		var ui = OpenBattle();
		// Boost 0 doubles the experience, so twice the plain reward is expected.
		uint xp = 2 * kitten.ExperienceFromBeating(Battle.EnemyTeam.CurrentKitten);
		WinWithOneTap(ui);
		Assert.Equal(xp, Battle.Rewards.Kitten1XP);
		Assert.Contains("+" + Battle.Rewards.Kitten1XP + " XP (x2)", GameHarness.Labels(GameHarness.Top<BKWinVC>().gameObject));
		GameHarness.Top<BKWinVC>().Close();
		GameHarness.Run(0.5f);
		// A random battle at location 3 records no stars and unlocks nothing.
		Assert.Equal(0u, Player.StarsForLocation(locations[2]));
		Assert.False(Player.HasUnlockedLocation(BFGameObjectDef.DefinitionWithCode<BKLocationDef>(4)));
		Assert.NotNull(GameHarness.Screen<BKRegionVC>());

		// HP is refilled because the random battle's damage carried over.
		kitten.HitPoints = kitten.MaxHitPoints;
		Player.EnterBattle();
		Assert.True(Battle.Boss);
		WinWithOneTap(OpenBattle());
		GameHarness.Top<BKWinVC>().Close();
		GameHarness.Run(0.5f);
		// Winning the boss battle completes region 1 and opens the world map.
		Assert.NotNull(GameHarness.Screen<BKWorldVC>());
		Assert.True(Player.HasCompletedRegion(Player.Region));
		Assert.True(Player.HasUnlockedLocation(BFGameObjectDef.DefinitionWithCode<BKLocationDef>(4)));
	}

	[Fact]
	public void ALootBoostDoublesTheDropsNoneFallFiveLevelsBelowTheTeamAndAnEliteWinGivesATreat() {
		StartToLevelStart();
		Player.EnterEliteBattle();
		var battle = Battle;
		int seed = 0;
		BKRewards plain;
		do {
			// Seeds are tried from 1 upward until flour, food and meowbux all drop, so doubling
			// each one can be seen.
			UnityEngine.Random.InitState(++seed);
			plain = new BKRewards(battle);
		} while (plain.Flour == 0 || plain.Food == 0 || plain.Meowbux == 0);
		Player.EnableBoost(BKBoost.AllBoosts[1]);
		// Reseeding with the same seed repeats the rolls, so the looted rewards differ only by the
		// boost.
		UnityEngine.Random.InitState(seed);
		var looted = new BKRewards(battle);
		// With the loot boost, flour, food and meowbux double, the flour bonus equals the plain
		// flour, and experience is unchanged.
		Assert.Equal(new[] { 2 * plain.Flour, plain.Flour, 2 * plain.Food, 2 * plain.Meowbux, plain.Kitten1XP },
			new[] { looted.Flour, looted.FlourBonus, looted.Food, looted.Meowbux, looted.Kitten1XP });

		// A team kitten five levels above the enemy gets no drops on any of 50 rolls.
		Player.Team.Kittens[0].Level = battle.EnemyTeam.CurrentKitten.Level + 5;
		for (int i = 0; i < 50; i++) {
			var rewards = new BKRewards(battle);
			Assert.Equal(0u, rewards.Flour + rewards.Food + rewards.Meowbux);
		}

		WinWithOneTap(OpenBattle());
		// Winning an elite battle gives one treat, which is kept after the win screen closes.
		Assert.Equal(1u, Battle.Rewards.Treat1Reward);
		GameHarness.Top<BKWinVC>().Close();
		GameHarness.Run(0.5f);
		Assert.Equal(1u, Player.Treat1);
	}

	static void WinWithOneTap(BKBattleUIController ui) {
		// At 1 HP the enemy faints on the next hit, whatever the roll.
		Battle.EnemyTeam.CurrentKitten.HitPoints = 1;
		ui.HandleTap();
		RunUntil(() => GameHarness.Top<BKWinVC>() != null);
		GameHarness.Run(0.2f);
	}
}
