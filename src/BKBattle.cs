using System;
using System.Collections.Generic;
using UnityEngine;
using BFObjectExtensions;

// One battle at a location: the enemy team built from the location's encounter, the turns, the
// damage, the stars and the rewards. Its state machine (BKGameStateMachine) moves through the
// states that BKBattleController handles; the decisions that depend on the battle are made here.
public class BKBattle
{
	public enum BKBattleAttackType
	{
		kBKBattleAttackType_basic,
		kBKBattleAttackType_medium,
		kBKBattleAttackType_strong,
		kBKBattleAttackType_special
	}

	public event Action OnStarsChanged;

	public BKBattle(BKLocationDef location, bool isRandom, bool isElite)
	{
		Location = location;
		IsRandom = isRandom;
		IsElite = isElite;
		IsPlayerTurn = true;
		Stars = 3;

		BKEncounterDef encounter = EncounterFor(location, isRandom);
		Boss = encounter.Boss;
		CaptureEnabled = encounter.CaptureEnabled;

		// One enemy, picked among the encounter's kittens by their probabilities.
		BKKittenDef kittenDef = encounter.Cat1;
		uint level = encounter.Cat1Lvl;
		float roll = UnityEngine.Random.Range(0f, encounter.Cat1Prob + encounter.Cat2Prob + encounter.Cat3Prob);
		if (encounter.Cat3 != null && roll >= encounter.Cat1Prob + encounter.Cat2Prob)
		{
			kittenDef = encounter.Cat3;
			level = encounter.Cat3Lvl;
		}
		else if (encounter.Cat2 != null && roll >= encounter.Cat1Prob)
		{
			kittenDef = encounter.Cat2;
			level = encounter.Cat2Lvl;
		}

		// An elite battle is fought at the level of the team's strongest kitten.
		if (isElite)
		{
			level = BKPlayer.Instance.Team.MaxKittenLevel;
		}

		BKKitten enemy = new BKKitten(kittenDef);
		enemy.Level = level;
		enemy.EnterBattle();
		enemy.HitPoints = enemy.MaxHitPoints;

		EnemyTeam = new BKTeam();
		EnemyTeam.AddKitten(enemy);
		EnemyTeam.SelectKitten(enemy);

		StateMachine = new BKGameStateMachine();
	}

	// The fixed encounter (random-prob 1) for a plain or elite battle, the other one for a random
	// battle, as the level start popup and the region screen pick them.
	BKEncounterDef EncounterFor(BKLocationDef location, bool isRandom)
	{
		List<BKEncounterDef> encounters = BFGameObjectDef.AllDefinitions<BKEncounterDef>().FindAll(e => e.Location == location);
		return isRandom ? encounters.Find(e => e.RandomProb != 1) : encounters.FindLast(e => e.RandomProb > 0.999f);
	}

	BKGameStateMachine StateMachine { get; set; }

	public BKLocationDef Location { get; private set; }

	bool IsRandom { get; set; }

	public bool IsElite { get; private set; }

	public bool Boss { get; private set; }

	public bool CaptureEnabled { get; private set; }

	public BKTeam PlayerTeam { get; set; }

	public BKTeam EnemyTeam { get; private set; }

	public bool IsPlayerTurn { get; private set; }

	public uint Stars { get; private set; }

	public BKRewards Rewards { get; private set; }

	public bool HasPlayerCapturedKitten { get; set; }

	public bool HasPlayerPurchasedKitten { get; set; }

	// The kitten whose turn it is, and the one it attacks.
	public BKKitten ActiveKitten
	{
		get { return IsPlayerTurn ? PlayerTeam.CurrentKitten : EnemyTeam.CurrentKitten; }
	}

	public BKKitten OpponentKitten
	{
		get { return IsPlayerTurn ? EnemyTeam.CurrentKitten : PlayerTeam.CurrentKitten; }
	}

	public BKKittenDef EnemyKittenDef
	{
		get { return EnemyTeam.CurrentKitten.Definition; }
	}

	public bool EnemyOnCaptureThreshold
	{
		get { return EnemyTeam.CurrentKitten.CanBeCaptured; }
	}

	// Set once the first kitten's intro has ended.
	bool HasBattleStarted { get; set; }

	// A kitten sent in by the player's choice, not after a faint: the enemy then takes the turn.
	bool KittenSwapped { get; set; }

	public void UpdateStateWithTransition(string transition)
	{
		StateMachine.UpdateStateWithTransition(TransitionForBattle(transition));
	}

	// Turns a transition sent by the code into the one the battle calls for.
	string TransitionForBattle(string transition)
	{
		string state = StateMachine.State;

		if (transition == "swapKitten")
		{
			KittenSwapped = true;
		}
		else if (transition == "animEnd")
		{
			if ((state == "showingPlayerAttackAnim" || state == "showingEnemyAttackAnim") && OpponentKitten.HitPoints == 0)
			{
				if (IsPlayerTurn)
				{
					Rewards = new BKRewards(this);
				}
				return "opponentFainted";
			}
			if (state == "showingPlayerDeathAnim" && !PlayerTeam.HasAliveKitten)
			{
				return "teamFainted";
			}
			if (state == "showingIntroAnim" && !PlayerStartsAfterIntro())
			{
				return "enemyStarts";
			}
			if (state == "showingCaptureSucceedAnim")
			{
				BKPlayer.Instance.AddKitten(OpponentKitten);
			}
		}
		else if (state == "showingCaptureInfo" && (transition == "confirm" || transition == "purchase"))
		{
			// A purchase always captures; capture bread captures with the kitten's capture chance.
			if (!HasPlayerPurchasedKitten)
			{
				HasPlayerCapturedKitten = UnityEngine.Random.Range(0, 100) < OpponentKitten.CaptureChance;
			}
			if (!HasPlayerCapturedKitten)
			{
				return "captureFails";
			}
			Rewards = new BKRewards(this);
		}
		return transition;
	}

	// The first kitten sent in starts if it wins the initiative; a kitten sent in after a faint
	// starts; a kitten swapped in by choice lets the enemy start.
	bool PlayerStartsAfterIntro()
	{
		if (!HasBattleStarted)
		{
			HasBattleStarted = true;
			return ActiveKitten.AttackFirstAgainst(OpponentKitten);
		}
		return !KittenSwapped;
	}

	public void BeginPlayerTurn()
	{
		IsPlayerTurn = true;
	}

	public void BeginEnemyTurn()
	{
		IsPlayerTurn = false;
	}

	// The enemy uses its special attack as soon as its energy is full.
	public BKBattleAttackType SelectRandomAttack()
	{
		if (ActiveKitten.Energy == BKBattleUIController.kBKMaxEnergy)
		{
			return BKBattleAttackType.kBKBattleAttackType_special;
		}
		return (BKBattleAttackType)UnityEngine.Random.Range(0, 3);
	}

	// Every attack but the special fills one point of energy; the special spends it all.
	public void BasicAttack()
	{
		ActiveKitten.AddEnergy(1);
		UpdateStateWithTransition("attack");
	}

	public void MediumAttack()
	{
		BasicAttack();
	}

	public void StrongAttack()
	{
		BasicAttack();
	}

	public void SpecialAttack()
	{
		ActiveKitten.UseEnergy(BKBattleUIController.kBKMaxEnergy);
		UpdateStateWithTransition("attack");
	}

	// The damage goes through the power-ups (hitEnemy event) and is taken by the opponent.
	public uint HitOpponent(uint damage)
	{
		return OpponentKitten.TakeHit(damage);
	}

	// A kitten of the player's team has fainted: the battle loses a star, down to one.
	public void PlayerDeath()
	{
		KittenSwapped = false;
		if (Stars > 1)
		{
			Stars -= 1;
			this.Notify(OnStarsChanged);
		}
	}

	// Grants what the win screen shows, and for a battle fought at its location (not a random
	// one on the way) records the stars, unlocks the next location and marks a boss beaten.
	public void ApplyRewards()
	{
		BKPlayer player = BKPlayer.Instance;

		uint[] xp = new uint[] { Rewards.Kitten1XP, Rewards.Kitten2XP, Rewards.Kitten3XP };
		for (int i = 0; i < PlayerTeam.Kittens.Count && i < xp.Length; i++)
		{
			PlayerTeam.Kittens[i].AddExperience(xp[i]);
		}

		player.AddFlour((int)Rewards.Flour);
		player.AddFood((int)Rewards.Food);
		player.AddMeowBux((int)Rewards.Meowbux);
		player.AddTreat1((int)Rewards.Treat1Reward);
		player.AddTreat2((int)Rewards.Treat2Reward);
		player.AddTreat3((int)Rewards.Treat3Reward);
		player.AddTreat4((int)Rewards.Treat4Reward);

		if (!IsRandom)
		{
			player.UpdateStars(Stars, Location);
			BKLocationDef nextLocation = BFGameObjectDef.DefinitionWithCode<BKLocationDef>(Location.Code + 1);
			if (nextLocation != null)
			{
				player.UnlockLocation(nextLocation);
			}
			if (Boss)
			{
				player.BeatenBossOnLocation(Location);
			}
		}
	}
}
