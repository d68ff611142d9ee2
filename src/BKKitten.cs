/*
 * Models one kitten: its saved state (name, XP, energy, hit points, rarity upgrades, equipped
 * bread) and the combat and capture numbers derived from that state and from its BKKittenDef.
 * Level comes from Experience. MaxHitPoints, damage and regeneration follow from Level, from the
 * definition's base stats plus RarityUpgrades, and from the per-battle DifficultyBonus, HpBonus
 * and AtkBonus, and several results pass through the BKPowerUps singleton. Hit points regenerate
 * lazily: a read of HitPoints outside battle credits healing for the whole seconds since the last
 * credit. EnterBattle freezes regeneration and LeaveBattle restarts it and undoes the battle
 * bonuses, so the two calls bracket each fight.
 */
using UnityEngine;
using System;

using BFObjectExtensions;

public class BKKitten : BFGameObject
{
	/// <summary>
	/// Raised by the HitPoints, Energy and EquippedBread setters. OnHPChanged can fire during a
	/// plain read of HitPoints, because regeneration goes through the setter.
	/// </summary>
	public event Action OnHPChanged;

	public event Action OnEnergyChanged;

	public event Action OnEquippedBreadChanged;

	// Constants

	public const string KKittenHitPointsKey = "hit-points";

	/// <summary>
	/// JSON keys read by the JSON constructor and written by ConcreteSerialize; renaming one stops
	/// data saved under the old key from loading.
	/// </summary>
	public const string KKittenEnergyKey = "energy";

	public const string KKittenNameKey = "name";

	public const string KKittenIsInBattleKey = "KKittenIsInBattleKey";

	public const string KKittenLastHPUpdateKey = "KKittenLastHPUpdateKey";

	public const string KKittenXPKey = "xp";

	public const string KKittenBreadKey = "bread";

	public const string KKittenRarityUpgradesKey = "rarityUpgrades";

	/// <summary>
	/// CanBeCaptured requires HP below this fraction of MaxHitPoints, and CaptureChance uses this
	/// value plus 0.05 as the slope of its HP term.
	/// </summary>
	public const float KCaptureThreshold = 0.5f;

	/// <summary>
	/// AttackDamage varies by up to ±20%, because its roll of 0..200 maps to -0.2..+0.2.
	/// </summary>
	public const float KDamageNoise = 0.2f;

	public const uint KBaseHitPointsMultiplier = 10;

	/// <summary>
	/// Base percent chances, before power-ups, for MediumBonusAttackDamage and the two critical
	/// variants.
	/// </summary>
	public const uint KExtraAttackChance = 10;

	public const uint KCriticalAttackChance = 10;

	/// <summary>
	/// AddExperience stops adding XP here, and IsMaxLevel tests equality, so only a level of
	/// exactly 60 counts.
	/// </summary>
	public const uint KMaxLevel = 60;

	// Member variables

	private string _Name;

	private BKBread _EquippedBread;

	/// <summary>
	/// Backing value for HitPoints. Reading it directly skips lazy regeneration, which
	/// ConcreteSerialize and SecondsUntilFullyHealed do.
	/// </summary>
	private uint _HitPoints;

	private uint _Energy;

	/// <summary>
	/// Sets neutral bonuses and starts the regeneration clock at now. It sets no name, XP or HP
	/// itself, so Name falls back to the definition's name.
	/// </summary>
	public BKKitten(BKKittenDef def) : base(def) 
	{
		DifficultyBonus = 1.0f;
		HpBonus = 1.0f;
		AtkBonus = 1.0f;
		LastHPUpdateTimestamp = UnbiasedTime.Instance.Now();
	}

	/// <summary>
	/// Restores a saved kitten. The bonuses are set before anything else, and Experience and
	/// RarityUpgrades are read before hit points, because the final clamp calls MaxHitPoints, which
	/// depends on Level, BaseHitPoints and the bonuses. A saved HP above the current maximum is cut
	/// down to it.
	/// </summary>
	public BKKitten(JSON dict) : base(dict) 
	{
		DifficultyBonus = 1.0f;
		HpBonus = 1.0f;
		AtkBonus = 1.0f;
		LastHPUpdateTimestamp = UnbiasedTime.Instance.Now();

		// A missing or empty name falls back to the definition's name, which still gets the '*'
		// marker if the code calls for it.
		_Name = dict.ToString(KKittenNameKey);
		if (_Name == null || _Name.Length == 0)
		{
			_Name = Definition.Name;
		}
		FixSpecialName();
		Energy = (uint)dict.ToInt(KKittenEnergyKey);
		// Ticks of the last regeneration point. A value of 0 or a missing value restarts the clock
		// at now, so no time before the load is credited.
		long lastHpUpdateTimeStamp =  dict.ToLong(KKittenLastHPUpdateKey);
		if (lastHpUpdateTimeStamp > 0)
		{
			LastHPUpdateTimestamp = new DateTime(lastHpUpdateTimeStamp);
		}
		else
		{
			LastHPUpdateTimestamp = UnbiasedTime.Instance.Now();
		}
		Experience = (uint)dict.ToInt(KKittenXPKey);
		// Bread is optional in the save; when present it is rebuilt and pointed back at this
		// kitten.
		if (dict[KKittenBreadKey] != null)
		{
			JSON breadData = dict.ToJSON(KKittenBreadKey);
			EquippedBread = new BKBread(breadData);
			EquippedBread.BreadOwner = this;
		}
		RarityUpgrades = (uint)dict.ToInt(KKittenRarityUpgradesKey);
		// Assigned to the field, not the property, so loading raises no OnHPChanged and triggers
		// no regeneration.
		_HitPoints = Math.Min((uint)dict.ToInt(KKittenHitPointsKey), MaxHitPoints);
	}

	/// <summary>
	/// Start of the current regeneration window; it moves only when HP is credited or when the
	/// kitten leaves battle.
	/// </summary>
	private DateTime LastHPUpdateTimestamp { get; set; }

	/// <summary>
	/// Pauses lazy regeneration while true. EnterBattle sets it, LeaveBattle clears it, and it is
	/// never saved.
	/// </summary>
	private bool IsInBattle { get; set; }

	/// <summary>
	/// Number of rarity steps above the definition's rarity; each step also adds 1 to BaseAttack,
	/// BaseHitPoints and SpeedRating.
	/// </summary>
	private uint RarityUpgrades { get; set; }

	// Properties

	public string Name
	{
		get
		{   
			if (_Name != null)
			{
				return _Name;
			}
			return Definition.Name;
		}
		set
		{
			// Only a changed name goes through the marker step, and FixSpecialName skips names
			// already starting with '*', so repeated sets never stack the prefix.
			if (_Name != value)
			{
				_Name = value;
				FixSpecialName();
			}
		}
	}
	
	public uint Experience { get; set; }
	
	public BKBread EquippedBread
	{
		get
		{
			return _EquippedBread;
		}
		set
		{
			// Notifies only on a real change, and a newly assigned bread is claimed by setting its
			// BreadOwner to this kitten.
			if (_EquippedBread != value)
			{
				_EquippedBread = value;
				if (_EquippedBread != null)
				{
					_EquippedBread.BreadOwner = this;
				}
				this.Notify(OnEquippedBreadChanged);
			}
		}
	}

	// Note: This is mutable/methodish -- hit points change over time!
	public uint HitPoints
	{
        get
        {
			// Reading HitPoints can change state: outside battle and below the maximum, it first
			// credits regeneration.
			if (IsHitPointsUpdateNeeded())
			{
				UpdateHitPoints();
			}
			return _HitPoints;
		}
		set
		{
			if (_HitPoints != value)
			{
				// No clamping happens here; AddHitPoints caps the value at the maximum and
				// DamageWasDone floors it at 0.
				_HitPoints = value;
				this.Notify(OnHPChanged);
			}
        }
	}

	public uint Energy
	{
		get
		{
			return _Energy;
		}
		set
		{
			// Unlike HitPoints, every assignment notifies, even when the value is unchanged.
			_Energy = value;
			this.Notify(OnEnergyChanged);
		}
	}

	/// <summary>
	/// Per-battle scaling factors, 1.0 when idle. DifficultyBonus and HpBonus multiply
	/// MaxHitPoints, and DifficultyBonus and AtkBonus multiply AttackDamage. LeaveBattle resets the
	/// first two but leaves AtkBonus as it is.
	/// </summary>
	public float DifficultyBonus { get; set; }

	public float HpBonus { get; set; }

	public float AtkBonus { get; set; }

	private bool IsHitPointsUpdateNeeded()
	{
		return !IsInBattle && _HitPoints < MaxHitPoints;
	}

	private void UpdateHitPoints()
	{
		// Credits HitPointsHealedPerSecond for each whole second since LastHPUpdateTimestamp; at 5
		// HP per second, 2.7 s gives 10 HP. A read less than a second after the last credit leaves
		// the timestamp alone, so that time still counts later. Once HP is credited, the timestamp
		// jumps to now and the leftover fraction is dropped.
		DateTime currentTimestamp = UnbiasedTime.Instance.Now();
		double timeInterval = currentTimestamp.Subtract(LastHPUpdateTimestamp).TotalSeconds;
		uint timeIntervalUInt = 0;
		// If the clock reads earlier than the saved timestamp, the interval is negative, nothing
		// is credited and the timestamp stays where it is.
		if (timeInterval > 0)
		{
			timeIntervalUInt = (uint)timeInterval;
		}
		uint pointsToRecover = HitPointsHealedPerSecond * timeIntervalUInt;
		if (pointsToRecover > 0)
		{
			LastHPUpdateTimestamp = currentTimestamp;
			// The sum is capped at MaxHitPoints and assigned through the property, so OnHPChanged
			// fires.
			HitPoints = (uint)Mathf.Min((int)(_HitPoints + pointsToRecover), (int)MaxHitPoints);
		}
	}

	// Methods

	private uint XpForLevel(uint level)
	{
		// Inverse of Level: level ^ (1 / 0.38) × 10, truncated. Level 5 gives 5 ^ 2.631579 × 10 ≈
		// 690 and level 6 gives about 1116.
		return (uint)(Mathf.Pow(level, 2.631579f) * 10);
	}

	private void FixSpecialName()
	{
		// Prefixes '*' to the name for definition codes above 60, except 114, 117, 118, 119 and
		// 121. For code 70, "Tom" becomes "*Tom"; for 114 it stays "Tom".
		if (_Name != null && Definition.Code > 60 && Definition.Code != 114 && Definition.Code != 117 && Definition.Code != 118 && Definition.Code != 119 && Definition.Code != 121 && !_Name.StartsWith("*"))
		{
			_Name = "*" + _Name;
		}
	}

	public override JSON ConcreteSerialize()
	{	
		// Writes the raw _HitPoints, so healing not yet credited is not saved as HP, but it is
		// recovered on load because the timestamp is saved as ticks. Battle state and the three
		// bonuses are not stored, and the bread key appears only when bread is equipped, which
		// matches the loader's null check.
		JSON data = new JSON();

		data[KKittenNameKey] = Name;

		data[KKittenHitPointsKey] = _HitPoints;
		
		data[KKittenEnergyKey] = Energy;

		data[KKittenXPKey] = Experience;

		data[KKittenRarityUpgradesKey] = RarityUpgrades;

		data[KKittenLastHPUpdateKey] = LastHPUpdateTimestamp.Ticks;

		if (EquippedBread != null)
		{
			data[KKittenBreadKey] = EquippedBread.Serialize();
		}
		return data;
	}

	// Properties

	public override Type DefinitionClass
	{
		get
		{
			return typeof(BKKittenDef);
		}
	}

	public BKKittenDef Definition
	{
		get
		{
			// Narrows the base definition to BKKittenDef, the type that DefinitionClass reports.
			return (BKKittenDef)base.Definition;
		}
	}

	public uint Level
	{
		get
		{
			// Experience / 10u is integer division, so XP below 10 gives level 0 and only whole
			// tens count. 1000 XP gives 100 ^ 0.38 ≈ 5.75, truncated to 5.
			return (uint)Mathf.Pow(Experience / 10u, BKConstants.KExperienceLevelRate);
		}
		set
		{
			// The extra 10 XP lifts the total past the truncation at the threshold. Level 5 stores
			// 690 + 10 = 700, and 70 ^ 0.38 ≈ 5.02 reads back as 5, whereas 690 alone would give
			// 69 ^ 0.38 ≈ 4.998, which is level 4.
			Experience = XpForLevel(value) + (10 * 1);
		}
	}

	public bool IsMaxLevel
	{
		get
		{
			return Level == KMaxLevel;
		}
	}

	public uint XpNeededForNextLevel
	{
		get
		{
			// Width of the current level band between the truncated thresholds, plus 1; at level 5
			// that is 1116 + 1 − 690 = 427.
			uint totalXp        = XpForLevel(Level);
			uint totalXpNextLvl = 1 + XpForLevel(Level + 1);
			uint currentLvlXp   = totalXpNextLvl - totalXp;
			return currentLvlXp;
		}
	}

	public uint XpForNextLevel
	{
		get
		{
			// XP earned inside the current band; at level 5 with 1000 XP it is 1000 − 690 = 310 of
			// the 427 above.
			uint totalXp      = XpForLevel(Level);
			uint currentLvlXp = Experience - totalXp;

			return currentLvlXp;
		}
	}

	public void AddExperience(uint xp)
	{
		if (!IsMaxLevel)
		{
			// The level is taken before the XP is added so that a level-up can be detected; any
			// gain refills HP to the new, larger maximum. At max level the XP is discarded.
			uint level = Level;
			Experience += xp;
			if (level < Level)
			{
				HitPoints = MaxHitPoints;
			}
		}
	}

	public uint MaxHitPoints
	{
		get
		{
			// Works in three stages: the level curve with the KMinHP floor, then truncation, then
			// the battle bonuses and the maxHP power-up hook. Because Level and the bonuses feed
			// into it, the maximum changes during a battle and after a level-up.
			uint maxHP = (uint)(BaseHitPoints * KBaseHitPointsMultiplier * Mathf.Pow(Level, BKConstants.KHPLevelRate) + BKConstants.KMinHP);

			maxHP = (uint)(maxHP * DifficultyBonus * HpBonus);

			maxHP = BFSingleton<BKPowerUps>.Instance.ProcessNumberEvent(BKPowerUps.BKPowerUpEventType.BKPowerUpEventType_maxHP, this, maxHP);

			return maxHP;
		}
	}

	public BKKittenRarity Rarity
	{
		get
		{
			// Adds RarityUpgrades to the integer value of the definition's rarity type, so the
			// tiers must be consecutive integers in ascending order; UpgradeRarity stops adding
			// once the result is unique.
			return new BKKittenRarity((BKKittenRarity.BKKittenRarityType)((int)Definition.Rarity.RarityType + RarityUpgrades));
		}
	}

	public void UpgradeRarity()
	{
		if (Rarity.RarityType != BKKittenRarity.BKKittenRarityType.KBKKittenRarity_unique)
		{
			RarityUpgrades += 1;
		}
	}

	public uint Speed
	{
		get
		{
			uint speed = SpeedRating;
			speed = BFSingleton<BKPowerUps>.Instance.ProcessNumberEvent(BKPowerUps.BKPowerUpEventType.BKPowerUpEventType_speed, this, speed);
			return speed;
		}
	}

	public bool AttackFirstAgainst(BKKitten kitten)
	{
		// Percent chance is 50, plus 5 per point of speed lead, plus 5 per level of lead, floored
		// at 0 and compared with a roll of 0..99. The uint differences wrap, but the int cast
		// restores the sign. Speed 12 against 10 and level 5 against 7 give 50 + 10 − 10 = 50%,
		// and any total of 100 or more always wins.
		int speedDifferential = (int)(Speed - kitten.Speed);
		int levelDifferential = (int)(Level - kitten.Level);
		int totalDifferential = 50 + speedDifferential * 5 + levelDifferential * 5;
		totalDifferential = Mathf.Max(0, totalDifferential);
		
		return UnityEngine.Random.Range(0, 100) < totalDifferential;
	}

	public uint ExperienceFromBeating (BKKitten kitten)
	{
		// A knocked-out winner earns nothing.
		if (HitPoints == 0)
		{
			return 0;
		}

		int levelDiff = (int)(Level - kitten.Level);
		// Being one level below the loser counts as equal levels: a gap of −1 becomes 0, and −3
		// becomes −2.
		if (levelDiff < 0)
		{
			levelDiff += 1;
		}

		float moddifier = Mathf.Max(0.25f, 1.0f + BKConstants.KLevelDiffRate * levelDiff);
		moddifier = Mathf.Min(1.5f, moddifier);				

		// Reward is the loser's level × its definition rarity's XPMultiplier × the modifier; the
		// loser's rarity upgrades are not counted.
		return (uint)(kitten.Level * kitten.Definition.Rarity.XPMultiplier * moddifier);
	}


	public bool CanBeCaptured
	{
		get
		{
			// Uses the same 0.5 cut as IsHeavilyWounded, read through the constant.
			return HitPoints < MaxHitPoints * KCaptureThreshold;
		}
	}

	public bool CanBeFed
	{
		get
		{
			return IsWounded;
		}
	}

	public bool IsWounded
	{
		get
		{
			return HitPoints < MaxHitPoints;
		}
	}

	public bool IsHeavilyWounded
	{
		get
		{
			return HitPoints < MaxHitPoints * 0.5f;
		}
	} 

	public bool IsAlmostDead
	{
		get
		{
			return HitPoints < MaxHitPoints * 0.25f;
		}
	} 

	public uint CaptureChance
	{
		get
		{
			// Scales the rarity's capture rate, as a percent, by 1 − (0.55 × HP share − 0.055),
			// with the HP share floored at 0.1. A rate of 0.5 gives 50 × 0.505 ≈ 25 at full HP and
			// the full 50 at 10% HP or less; the truncated result then goes through the
			// captureChance power-up.
			float baseChance = Definition.Rarity.CaptureRate * 100;
			float hpRate     = (float)HitPoints / (float)MaxHitPoints;
			hpRate   = Mathf.Max(0.1f, hpRate);
			hpRate   = (KCaptureThreshold + 0.05f) * hpRate - 0.055f;
			baseChance = baseChance * (1.0f - hpRate);     

			baseChance = BFSingleton<BKPowerUps>.Instance.ProcessNumberEvent(BKPowerUps.BKPowerUpEventType.BKPowerUpEventType_captureChance, this, (uint)baseChance);

			return (uint)baseChance;
		}
	}

	
	public uint CalculateDamageForHit(uint ammount)
	{
	    uint hitAmount = ammount;
		// Incoming damage goes through the hitEnemy power-up hook with this kitten as the subject;
		// TakeHit is the method that applies it.
		hitAmount = BFSingleton<BKPowerUps>.Instance.ProcessNumberEvent(BKPowerUps.BKPowerUpEventType.BKPowerUpEventType_hitEnemy, this, hitAmount);
		return hitAmount;
	}

	
	public uint TakeHit(uint ammount)
	{
		uint hitAmount = CalculateDamageForHit(ammount);
		DamageWasDone(hitAmount);
		return hitAmount;
	}


	public void DamageWasDone(uint ammount)
	{
		// Subtracts at most the current HP, so HP stops at 0 instead of wrapping.
		HitPoints -= (uint)Mathf.Min(HitPoints, ammount > 0 ? ammount : 0);
	}


	public void UseEnergy(uint ammount)
	{
		// Energy − amount wraps as uint, turns negative when cast to int, and is then clamped to
		// 0, so 2 − 5 leaves 0.
		int energyAmount = (int)(Energy - ammount);

		Energy = (uint)Mathf.Max(0, energyAmount);
	}

	public void AddEnergy(uint ammount)
	{
		// Energy is capped at 5.
		Energy = (uint)Mathf.Min(5f, Energy + ammount);
	}

	public void AddHitPoints(uint ammount)
	{
		// HitPoints is read first, so pending regeneration is credited before the addition.
		HitPoints = (uint)Mathf.Min(MaxHitPoints, HitPoints + ammount);
	}


	public uint SecondsUntilFullyHealed
	{
		get
		{
			// Uses the raw field, so the count starts from the last credited point; 300 missing HP
			// at 5 HP per second gives 60.
			float missingHp = MaxHitPoints - _HitPoints;
			return (uint)(missingHp / HitPointsHealedPerSecond);
		}
	}

	
	public uint HitPointsHealedPerSecond
	{
		get
		{
			// Regeneration scales with BaseHitPoints, which includes rarity upgrades.
			return (uint)BKConstants.KHpHealedPerSecond * BaseHitPoints;
		}
	}
	
	public uint AttackDamage
	{
		get
		{
			// Each read rolls new noise, so two reads give two different values. Range(0, 201)
			// returns 0..200, mapped to −0.2..+0.2 in steps of 0.002.
			float DamageNoise = UnityEngine.Random.Range(0, 201) * 0.01f * KDamageNoise - KDamageNoise;
			float DMGLvlFactor = Mathf.Pow(Level, BKConstants.KAttackLevelRate) ;
			uint BaseDmg = (uint)((1.0f + DamageNoise) * BaseAttack * DMGLvlFactor + BKConstants.KMinDam);
			BaseDmg = (uint)(BaseDmg * DifficultyBonus * AtkBonus);
			return BaseDmg;
		}
	}

	public uint BaseAttackDamage
	{
		get
		{
			return (uint)BKConstants.KAttackBasicMultiplier * AttackDamage;
		}
	}

	public uint MediumAttackDamage
	{
		get
		{
			return (uint)(BKConstants.KAttackMediumMultiplier * AttackDamage);
		}
	}

	public uint MediumBonusAttackDamage
	{
		get
		{
			// Uses the critical power-up hook with KExtraAttackChance as the base percent; a miss
			// returns 0.
			int extraAttackChance = (int) BFSingleton<BKPowerUps>.Instance.ProcessNumberEvent(BKPowerUps.BKPowerUpEventType.BKPowerUpEventType_critical, this, KExtraAttackChance);
			
			if (UnityEngine.Random.Range(0, 100) < extraAttackChance)
			{
				return MediumAttackDamage;
			}

			return 0;
		}
	}

	public uint StrongAttackDamage
	{
		get
		{
			return (uint)(BKConstants.KAttackStrongMultiplier * AttackDamage);
		}
	}

	public uint StrongCriticalAttackDamage
	{
		get
		{
			// Same roll as the medium bonus but with KCriticalAttackChance; a hit returns 1.5 × a
			// fresh AttackDamage.
			int criticalAttackChance = (int) BFSingleton<BKPowerUps>.Instance.ProcessNumberEvent(BKPowerUps.BKPowerUpEventType.BKPowerUpEventType_critical, this, KCriticalAttackChance);
			
			if (UnityEngine.Random.Range(0, 100) < criticalAttackChance)
			{
				return StrongAttackDamage;
			}
			
			return 0;
		}
	}

	public uint SpecialAttackDamage
	{
		get
		{
			return (uint)(BKConstants.KAttackSpecialMultiplier * AttackDamage);
		}
	}

	public uint SpecialCriticalAttackDamage
	{
		get
		{
			// Rolls independently of StrongCriticalAttackDamage; a hit returns 2.2 × a fresh
			// AttackDamage.
			int criticalAttackChance = (int) BFSingleton<BKPowerUps>.Instance.ProcessNumberEvent(BKPowerUps.BKPowerUpEventType.BKPowerUpEventType_critical, this, KCriticalAttackChance);
			
			if (UnityEngine.Random.Range(0, 100) < criticalAttackChance)
			{
				return SpecialAttackDamage;
			}
			
			return 0;
		}
	}

	public void EnterBattle()
	{
		// HitPoints is read before IsInBattle is set, so pending regeneration is credited first,
		// and a kitten at 0 HP enters with 1.
		HitPoints = (uint)Mathf.Max(1, (int)HitPoints);
		IsInBattle = true;
	}

	public void LeaveBattle()
	{
		if (IsInBattle)
		{
			// The timestamp is reset and IsInBattle cleared before HitPoints is read, so time
			// spent in battle is not credited as healing. A second call does nothing.
			DateTime now = UnbiasedTime.Instance.Now();
			LastHPUpdateTimestamp = now;
			IsInBattle = false;
			DifficultyBonus = 1.0f;
			// Dividing by HpBonus undoes the battle scaling (800 HP at bonus 2 becomes 400), and
			// the clamp then uses the maximum recomputed with the bonuses back at 1.
			float hp = HitPoints / HpBonus;
			HitPoints = (uint)hp;
			HpBonus = 1.0f;
			HitPoints = (uint)Mathf.Min((int)MaxHitPoints, (int)HitPoints);
		}
	}

	public string EquippedBreadImageName
	{
		get
		{
			if (EquippedBread != null)
			{
				return EquippedBread.EquippedImageNameWithType(Definition.BreadType);
			}
			return null;
		}
	}
	
	public void UninstallEquippedBread()
	{
		if (EquippedBread != null)
		{
			EquippedBread.Uninstall();
		}
	}

	public uint BaseAttack
	{
		get
		{
			// Each rarity upgrade adds a flat 1 to the definition's base attack; hit points and
			// speed follow the same rule below.
			return Definition.BaseAttack + RarityUpgrades;
		}
	}

	public uint BaseHitPoints
	{
		get
		{
			return Definition.BaseHitPoints + RarityUpgrades;
		}
	}

	public uint SpeedRating
	{
		get
		{
			return Definition.SpeedRating + RarityUpgrades;
		}
	}

	public override string ToString()
	{
		return string.Format("[BKKitten: Definition={0}, Level={1}, HitPoints={2}, Rarity={3}, Speed={4}, Name={5}, BaseAttack={6}, BaseHitPoints={7}, SpeedRating={8}]", Definition, Level, HitPoints, Rarity, Speed, Name, BaseAttack, BaseHitPoints, SpeedRating);
	}

	public override int GetHashCode()
	{
		// Built only from the name and the definition code, both of which Equals also compares;
		// renaming a kitten held in a hashed collection changes its hash.
		return Name.GetHashCode() + (int)Definition.Code;
	}

	public override bool Equals(object obj)
	{
		if (obj == null)
		{
			return false;
		}
		
		if (obj == this)
		{
			return true;
		}
		
		if (obj.GetType() == GetType())
		{
			BKKitten otherKitten = (BKKitten)obj;
			// Reading HitPoints on both sides may credit regeneration during the comparison.
			return otherKitten.Name.Equals(Name) && otherKitten.Definition == Definition
			    && otherKitten.Experience == Experience && otherKitten.Energy == Energy
				&& otherKitten.HitPoints == HitPoints && otherKitten.Level == Level;
		}
		
		return false;
	}

	public void CleanEventListeners()
	{
		// Drops the subscribers of the HP and energy events; OnEquippedBreadChanged keeps its own.
		this.OnHPChanged = null;
		this.OnEnergyChanged = null;
	}

}
