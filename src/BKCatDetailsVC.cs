/*
 * Displays one kitten: either an owned instance (Kitten set) or only a definition (Kitten null,
 * KittenDef set). Owned kittens get bread, XP, HP and treat-upgrade details. UpdateKittenData
 * redraws the whole screen and is called again after every change: equipping or removing bread,
 * moving to another kitten, or upgrading rarity. Next and Previous treat Kittens followed by
 * KittenDefs as one wrapping list. The view's UpdateHealthStuff handler on the shown kitten's
 * OnHPChanged event is removed before switching kittens and in OnDestroy, so only the current
 * kitten drives the HP bar.
 */
using coa4u;
using UnityEngine;
using System;
using System.Collections.Generic;

public class BKCatDetailsVC : BFUIViewController
{
	//upgrades
	const int kUpgrade_u = 10;
	/// <summary>
	/// These are treat costs per rarity step, read by UpdateKittenData and CanSpendTreats and
	/// subtracted in SpendTreats. Common spends Treat1 against kUpgrade_u, uncommon spends Treat2
	/// against this value, rare spends Treat3 against kUpgrade_vr, and very rare spends Treat4
	/// against kUpgrade_e.
	/// </summary>
	const int kUpgrade_r = 25;
	const int kUpgrade_vr = 50;
	const int kUpgrade_e = 100;

	[SerializeField]
	private BFUIProgressBar XpPB;

	[SerializeField]
	private BFUIProgressBar HpPB;

	[SerializeField]
	private BFUIProgressBar TreatsPB;

	[SerializeField]
	private BFUILabel NameLabel;

	[SerializeField]
	private BFUILabel LevelLabel;

	[SerializeField]
	private BFUILabel XpLabel;

	[SerializeField]
	private BFUILabel TreatsCountLabel;

	[SerializeField]
	private BFUILabel TreatsDetailsLabel;

	[SerializeField]
	private BFUILabel HpLabel;

	[SerializeField]
	private BFUILabel RarityLabel;

	[SerializeField]
	private BFUILabel ArmorNameLabel;

	[SerializeField]
	private BFUILabel ArmorStatsLabel;

	[SerializeField]
	private BFUILabel TypeLabel;

	[SerializeField]
	private BFUILabel LocationNameLabel;

	[SerializeField]
	private BFUIButton RemoveCurrentBreadButton;

	[SerializeField]
	private BFUIButton RenameButton;

	[SerializeField]
	private BFUIButton TreatsSpendBtn;

	[SerializeField]
	private BFUIButton MoreTreatsBtn;

	[SerializeField]
	private BKSprite TreatsSprite;

	[SerializeField]
	private BKSprite NameBg;

	[SerializeField]
	private BKSprite BreadSprite;

	[SerializeField]
	private BKSprite KittenSprite;

	[SerializeField]
	private BKSprite KittenBreadSprite;

	[SerializeField]
	private BKSprite BreadBackgroundSprite;

	[SerializeField]
	private BKSprite LocationSprite;

	[SerializeField]
	private BKSprite[] BreadStars;

	[SerializeField]
	private BKSprite[] AttackStars;

	[SerializeField]
	private BKSprite[] HealthStars;

	[SerializeField]
	private BKSprite[] SpeedStars;

	[SerializeField]
	private BKSprite RarityUpgradeIV;

	/// <summary>
	/// When Kitten is null, only KittenDef is shown. UpdateKittenData reads KittenDef in both
	/// cases, so it must be set before Start even for an owned kitten.
	/// </summary>
	public BKKitten Kitten { get; set; }
	public BKKittenDef KittenDef { get; set; }
	/// <summary>
	/// Next and Previous walk these two lists as one sequence. Positions below Kittens.Count are
	/// owned kittens, and later positions map to KittenDefs minus Kittens.Count. With 3 kittens and
	/// 5 definitions, position 4 opens KittenDefs[1].
	/// </summary>
	public List<BKKitten> Kittens { get; set; }
	public List<BKKittenDef> KittenDefs { get; set; }
	
	/// <summary>
	/// These are the BreadBackgroundSprite graphics for the with-bread and no-bread states.
	/// </summary>
	const string kBreadBG = "bread_icon_bg";
	const string kNoBreadBG = "no_bread_icon";

	/// <summary>
	/// The screen is drawn first, then at most one tutorial event is fired. The first event needs
	/// an owned kitten with no bread. The second is tried only if the first is not, and it also
	/// needs the location with code 25 unlocked.
	/// </summary>
	protected override void Start()
	{
		base.Start();

		UpdateKittenData();

		
		if (Kitten != null && Kitten.EquippedBread == null && BFSingleton<BKTutorial>.Instance.ShouldProcessEvent(BKTutorial.BKTutorialEvent.BKTutorialEvent_enterCatDetails))
		{
			BFSingleton<BKTutorial>.Instance.ProcessEvent(BKTutorial.BKTutorialEvent.BKTutorialEvent_enterCatDetails);
		}
		else if (Kitten != null && BFSingleton<BKTutorial>.Instance.ShouldProcessEvent(BKTutorial.BKTutorialEvent.BKTutorialEvent_enterCatDetails_2) && BFSingleton<BKPlayer>.Instance.HasUnlockedLocation(BFGameObjectDef.DefinitionWithCode<BKLocationDef>(25u)))
		{
			BFSingleton<BKTutorial>.Instance.ProcessEvent(BKTutorial.BKTutorialEvent.BKTutorialEvent_enterCatDetails_2);
		}
	}

	/// <summary>
	/// World positions of the bread button and the treats counter are exposed for other code, with
	/// the z component dropped.
	/// </summary>
	public Vector2 BreadButtonPosition
	{
		get { return BreadBackgroundSprite.transform.position; }
	}

	public Vector2 TreatsPosition
	{
		get { return TreatsCountLabel.transform.position; }
	}
	
	/// <summary>
	/// The handler is removed so a later HP change on the kitten does not call into this destroyed
	/// view.
	/// </summary>
	private void OnDestroy()
	{
		if(Kitten != null)
		{
			Kitten.OnHPChanged -= UpdateHealthStuff;
		}
	}

	/// <summary>
	/// Both branches set every bread control, so this can be called alone after equipping. When
	/// Kitten is null it takes the no-bread branch.
	/// </summary>
	private void UpdateBreadStuff()
	{
		BKKittenDef kittenDef = this.KittenDef;
		bool hasBread = Kitten != null && Kitten.EquippedBread != null;

		if (hasBread)
		{
			BreadBackgroundSprite.ReloadWithName(kBreadBG);

			BKBreadDef breadDef = Kitten.EquippedBread.Definition;
			KittenBreadSprite.Visible = true;
			KittenBreadSprite.ReloadWithName(Kitten.EquippedBreadImageName);
			// The bread overlay is placed with offsets taken from the kitten's definition, not
			// from the bread.
			KittenBreadSprite.RectTransform.localPosition = new Vector2(kittenDef.BreadX, kittenDef.BreadY);
			ArmorNameLabel.Text = breadDef.Name;
			ArmorStatsLabel.Text = breadDef.EffectDescription;

			BreadSprite.ReloadWithName(breadDef.RecipeBreadImageName);
			BreadSprite.Visible = true;

			//stars
			uint breadLevel = 1;
			// Star n (1-based) is shown while n is at most the bread's Level. Level 2 with four
			// stars shows the first two and hides the rest.
			uint numberOfStars = breadDef.Level;
			foreach(BKSprite breadStar in BreadStars)
			{
				if(breadLevel <= numberOfStars)
				{
					breadStar.Visible = true;
				}
				else
				{
					breadStar.Visible = false;
				}
				breadLevel++;
			}
		}
		else
		{
			BreadBackgroundSprite.ReloadWithName(kNoBreadBG);

			KittenBreadSprite.Visible = false;
			foreach(BKSprite breadStar in BreadStars)
			{
				breadStar.Visible = false;
			}
			BreadSprite.Visible = false;

			ArmorNameLabel.Color = Color.red;
			ArmorNameLabel.Text = Language.Get("kCatDetailsVCNoBread");
			ArmorStatsLabel.Text = Language.Get("kCatDetailsEquip");
		}
	}

	/// <summary>
	/// This is only ever subscribed while Kitten is non-null. The float cast avoids integer
	/// division: 30 of 40 HP gives 0.75 rather than 0.
	/// </summary>
	private void UpdateHealthStuff()
	{
		HpPB.CurrentProgress = (Kitten.HitPoints) / (float)Kitten.MaxHitPoints;
		HpLabel.Text = string.Format(Language.Get("kCatDetailsHP"), Kitten.HitPoints, Kitten.MaxHitPoints);
	}

	/// <summary>
	/// Bread is drawn first, then the owned or definition-only section. The kitten picture, region
	/// and stat stars are drawn last for both cases.
	/// </summary>
	private void UpdateKittenData()
	{
		UpdateBreadStuff();

		if (Kitten != null)
		{
			NameLabel.Text = Kitten.Name;
			LevelLabel.Text = string.Format(Language.Get("kSquadKittenLevelFormat"), Kitten.Level);
			
			if(Kitten.IsMaxLevel)
			{
				XpPB.CurrentProgress = 1;
				XpLabel.Text = Language.Get("kBKMaxLevel");
			}
			else
			{
				// For example, 30 XP of 120 needed shows "30/120"-style text and a bar at 0.25.
				uint xpProgress = Kitten.XpForNextLevel;
				uint xpNeeded = Kitten.XpNeededForNextLevel;
				XpLabel.Text = string.Format(Language.Get("kCatDetailsXP"), xpProgress, xpNeeded);
				XpPB.CurrentProgress = xpProgress / (float)xpNeeded;
			}

			HpPB.CurrentProgress = (Kitten.HitPoints) / (float)Kitten.MaxHitPoints;
			UpdateHealthStuff();
			// Removing before adding keeps repeated redraws from stacking duplicate handlers on
			// the same kitten.
			Kitten.OnHPChanged -= UpdateHealthStuff;			
			Kitten.OnHPChanged += UpdateHealthStuff;

			RemoveCurrentBreadButton.Visible = Kitten.EquippedBread != null;
			// These are re-shown because the definition-only branch hides them, and the same view
			// can switch between the two modes.
			XpPB.Visible = XpLabel.Visible = HpPB.Visible = HpLabel.Visible = RenameButton.Visible = NameBg.Visible = true;

			TreatsPB.Visible = TreatsSpendBtn.Visible = MoreTreatsBtn.Visible = TreatsCountLabel.Visible = TreatsDetailsLabel.Visible = TreatsSprite.Visible = true;
			// The treat type and cost follow the current rarity. An uncommon kitten with Treat2 =
			// 10 shows "10/25", a bar at 0.4 and the gray button. The ratio is not capped, so
			// counts above the cost give a bar value over 1.
			if (Kitten.Rarity.RarityType == BKKittenRarity.BKKittenRarityType.KBKKittenRarity_common)
			{
				int TreatCount = (int) BFSingleton<BKPlayer>.Instance.Treat1;

				TreatsSprite.ReloadWithName("icon_treat_blue_sm");
				TreatsPB.CurrentProgress = TreatCount / (float) (kUpgrade_u);
				TreatsCountLabel.Text = string.Format("{0}/{1}", TreatCount, kUpgrade_u);
				TreatsDetailsLabel.Text = string.Format(Language.Get("kUpgradeTo"), Language.Get("kRarityUncommon"));
				SetTreatsEnabled(TreatCount >= kUpgrade_u);
			}
			else if (Kitten.Rarity.RarityType == BKKittenRarity.BKKittenRarityType.KBKKittenRarity_uncommon)
			{
				int TreatCount = (int) BFSingleton<BKPlayer>.Instance.Treat2;

				TreatsSprite.ReloadWithName("icon_treat_purple_sm");
				TreatsPB.CurrentProgress = TreatCount / (float) (kUpgrade_r);
				TreatsCountLabel.Text = string.Format("{0}/{1}", TreatCount, kUpgrade_r);
				TreatsDetailsLabel.Text = string.Format(Language.Get("kUpgradeTo"), Language.Get("kRarityRare"));
				SetTreatsEnabled(TreatCount >= kUpgrade_r);
			}
			else if (Kitten.Rarity.RarityType == BKKittenRarity.BKKittenRarityType.KBKKittenRarity_rare)
			{
				int TreatCount = (int) BFSingleton<BKPlayer>.Instance.Treat3;

				TreatsSprite.ReloadWithName("icon_treat_red_sm");
				TreatsPB.CurrentProgress = TreatCount / (float) (kUpgrade_vr);
				TreatsCountLabel.Text = string.Format("{0}/{1}", TreatCount, kUpgrade_vr);
				TreatsDetailsLabel.Text = string.Format(Language.Get("kUpgradeTo"), Language.Get("kRarityVeryRare"));
				SetTreatsEnabled(TreatCount >= kUpgrade_vr);
			}
			else if (Kitten.Rarity.RarityType == BKKittenRarity.BKKittenRarityType.KBKKittenRarity_veryRare)
			{
				int TreatCount = (int) BFSingleton<BKPlayer>.Instance.Treat4;

				TreatsSprite.ReloadWithName("icon_treat_orange_sm");
				TreatsPB.CurrentProgress = TreatCount / (float) (kUpgrade_e);
				TreatsCountLabel.Text = string.Format("{0}/{1}", TreatCount, kUpgrade_e);
				TreatsDetailsLabel.Text = string.Format(Language.Get("kUpgradeTo"), Language.Get("kRarityUnique"));
				SetTreatsEnabled(TreatCount >= kUpgrade_e);
			}
			else
			{
				// Any rarity past very rare has no further upgrade. The treat controls are hidden,
				// but TreatsDetailsLabel stays visible with the maxed text.
				TreatsPB.Visible = TreatsSpendBtn.Visible = MoreTreatsBtn.Visible = TreatsCountLabel.Visible = TreatsSprite.Visible = false;
				TreatsDetailsLabel.Text = Language.Get("kMaxed");
			}

			RarityLabel.Text = Kitten.Rarity.Name;
			RarityLabel.Color = Kitten.Rarity.Color;
		}
		else
		{
			// The definition-only view shows rarity and the upgrade target text, but no counts,
			// XP, HP or rename.
			LevelLabel.Text = string.Empty;
			NameLabel.Text = string.Empty;
			NameBg.Visible = RenameButton.Visible = false;

			// The rarity label is moved horizontally to line up with the kitten picture, since the
			// name area is hidden.
			RarityLabel.Position = new Vector2(KittenSprite.Position.x,RarityLabel.Position.y);

			RemoveCurrentBreadButton.Visible = false;
			XpPB.Visible = XpLabel.Visible = HpPB.Visible = HpLabel.Visible = false;
			ArmorNameLabel.Text = ArmorStatsLabel.Text = string.Empty;

			TreatsPB.Visible = TreatsSpendBtn.Visible = MoreTreatsBtn.Visible = TreatsCountLabel.Visible = TreatsSprite.Visible = false;
			TreatsDetailsLabel.Visible = true;
			RarityLabel.Text = KittenDef.Rarity.Name;
			RarityLabel.Color = KittenDef.Rarity.Color;

			if (KittenDef.Rarity.RarityType == BKKittenRarity.BKKittenRarityType.KBKKittenRarity_common)
			{
				TreatsDetailsLabel.Text = string.Format(Language.Get("kUpgradeTo"), Language.Get("kRarityUncommon"));
			}
			else if (KittenDef.Rarity.RarityType == BKKittenRarity.BKKittenRarityType.KBKKittenRarity_uncommon)
			{
				TreatsDetailsLabel.Text = string.Format(Language.Get("kUpgradeTo"), Language.Get("kRarityRare"));
			}
			else if (KittenDef.Rarity.RarityType == BKKittenRarity.BKKittenRarityType.KBKKittenRarity_rare)
			{
				TreatsDetailsLabel.Text = string.Format(Language.Get("kUpgradeTo"), Language.Get("kRarityVeryRare"));
			}
			else if (KittenDef.Rarity.RarityType == BKKittenRarity.BKKittenRarityType.KBKKittenRarity_veryRare)
			{
				TreatsDetailsLabel.Text = string.Format(Language.Get("kUpgradeTo"), Language.Get("kRarityUnique"));
			}
			else
			{
				TreatsDetailsLabel.Text = Language.Get("kMaxed");
			}

		}

		KittenSprite.ReloadWithName(KittenDef.LargeImageName);
		// Kittens the player has never seen are drawn as a black silhouette. Setting white
		// restores normal colours when moving to a seen one.
		if (BFSingleton<BKPlayer>.Instance.HasSeenKitten(KittenDef) == false)
		{
			KittenSprite.Color = Color.black;
		}
		else
		{
			KittenSprite.Color = Color.white;
		}
		TypeLabel.Text = KittenDef.Name;

		BKRegionDef def = KittenDef.Region;

		LocationSprite.ReloadWithName(def.DetailsImageName);
		LocationNameLabel.Text = def.Name;

		//stars
		uint kittenAttack = Kitten != null ? Kitten.BaseAttack : KittenDef.BaseAttack;
		// Stats come from the instance when owned and from the definition otherwise. Each value is
		// used directly as a count of stars to light, so it must not exceed the length of its star
		// array.
		uint kittenHealth = Kitten != null ? Kitten.BaseHitPoints : KittenDef.BaseHitPoints;
		uint kittenSpeed = Kitten != null ? Kitten.SpeedRating : KittenDef.SpeedRating;

		// All stars are hidden first, because the previously shown kitten may have lit more of
		// them.
		HideSprites(AttackStars);
		HideSprites(HealthStars);
		HideSprites(SpeedStars);

		for(uint i = 0; i < kittenAttack; i++)
		{
			AttackStars[i].Visible = true;
		}
		for(uint i = 0; i < kittenHealth; i++)
		{
			HealthStars[i].Visible = true;
		}
		// speed is on a 1-10 scale, so need to convert to 1-5
		for(uint i = 0; i < kittenSpeed / 2; i++)
		{
			// Integer division rounds down: speed 7 lights 3 stars and speed 1 lights none.
			SpeedStars[i].Visible = true;
		}
	}

	private void HideSprites(BKSprite[] sprites)
	{
		foreach(BKSprite sprite in sprites)
		{
			sprite.Visible = false;
		}
	}

	/// <summary>
	/// Only the bread section is redrawn here. The equip-first-bread tutorial event is sent on
	/// every equip.
	/// </summary>
	private void EquipBread(BKBreadDef selectedBread)
	{
		BFSingleton<BKPlayer>.Instance.EquipBread(selectedBread, Kitten);
		UpdateBreadStuff();
		
		BFSingleton<BKTutorial>.Instance.ProcessEvent(BKTutorial.BKTutorialEvent.BKTutorialEvent_equipFirstBread);
	}

	/// <summary>
	/// This opens the inventory with a callback that runs when a bread is picked. Replacing a
	/// different, already equipped bread asks for confirmation first. Picking with no bread
	/// equipped, or picking the same bread, equips at once. Both paths end with a full redraw.
	/// </summary>
	public void EquipBread()
	{
		BFDebug.Trace();
		if(this.Kitten != null)
		{
			Action<BKBreadDef> poppedInventoryAction = delegate(BKBreadDef selectedBread)
			{
				BKBreadDef currentBread = Kitten.EquippedBread != null ? Kitten.EquippedBread.Definition : null;
				Action okAction = delegate()
				{
					EquipBread(selectedBread);
					UpdateKittenData();
				};
				if(currentBread != null && currentBread != selectedBread)
				{
					BFSingleton<BKScenesController>.Instance.ShowOkCancelPopup(Language.Get("kChangeBreadTitle"), Language.Get("kChangeBreadMsg"), okAction);
				}
				else
				{
					EquipBread(selectedBread);
					UpdateKittenData();
				}
			};

			BFSingleton<BKScenesController>.Instance.OpenInventoryWithEquipBlock(poppedInventoryAction);
		}
	}

	/// <summary>
	/// After confirmation, equipping null removes the bread. The remove button is only visible
	/// while a bread is equipped.
	/// </summary>
	public void RemoveCurrentBread()
	{
		Action removeBlock = delegate()
		{
			BFSingleton<BKPlayer>.Instance.EquipBread(null, Kitten);
			UpdateKittenData();
		};
		BFSingleton<BKScenesController>.Instance.ShowOkCancelPopup(Language.Get("kRemoveBreadTitle"), Language.Get("kRemoveBreadMsg"), removeBlock);
	}

	/// <summary>
	/// The popup's callback refreshes only the name label with the kitten's new name.
	/// </summary>
	public void Rename()
	{
		if(this.Kitten != null)
		{
			Action block = delegate()
			{
				NameLabel.Text = Kitten.Name;
			};

			BFSingleton<BKScenesController>.Instance.OpenKittenRenamePopup(Kitten, block);
		}
	}
		
	/// <summary>
	/// The index wraps to the start: with 3 kittens and 5 definitions, index 7 moves to 0.
	/// </summary>
	public void Next()
	{
		BFDebug.Trace();
		int idx = CurrentIdx;
		idx++;
		if (idx == KittenDefs.Count + Kittens.Count)
		{
			idx = 0;
		}
		OpenCatDetailsAtIdx(idx);
	}
	
	/// <summary>
	/// The index wraps to the end: from 0 with 3 kittens and 5 definitions it opens index 7.
	/// </summary>
	public void Previous()
	{
		BFDebug.Trace();
		int idx = CurrentIdx;
		if (idx == 0)
		{
			idx = KittenDefs.Count + Kittens.Count - 1;
		}
		else
		{
			idx--;
		}

		OpenCatDetailsAtIdx(idx);
	}
	
	/// <summary>
	/// Indices below Kittens.Count select an owned kitten. Any other index selects a definition
	/// after subtracting Kittens.Count.
	/// </summary>
	void OpenCatDetailsAtIdx(int idx)
	{
		BKKitten kitten = Kittens.Count > idx ? Kittens[idx] : null;
		if (kitten != null)
		{
			// The old kitten's handler is dropped before switching. UpdateKittenData subscribes
			// the new kitten, and a definition-only view subscribes nothing.
			if(Kitten != null)
			{
				Kitten.OnHPChanged -= UpdateHealthStuff;
			}

			this.Kitten = kitten;
			this.KittenDef = kitten.Definition;
			UpdateKittenData();
		}
		else
		{
			idx -= Kittens.Count;
			BKKittenDef kittenDef = KittenDefs[idx];
			if(Kitten != null)
			{
				Kitten.OnHPChanged -= UpdateHealthStuff;
			}

			this.Kitten = null;
			this.KittenDef = kittenDef;
			
			UpdateKittenData();
		}
	}

	/// <summary>
	/// This is the inverse of the mapping in OpenCatDetailsAtIdx. A definition at KittenDefs[1]
	/// with 3 owned kittens gives 4.
	/// </summary>
	int CurrentIdx
	{
		get
		{
			return Kitten != null ? Kittens.IndexOf(Kitten) : KittenDefs.IndexOf(KittenDef) + Kittens.Count;
		}
	}

	/// <summary>
	/// Checks run in order. A locked location shows a notice and nothing else. Too few treats opens
	/// the treat popup instead. Otherwise the rarity is upgraded and the matching treats are
	/// subtracted, then the change is tracked, redrawn, saved and animated. Kitten must be
	/// non-null, which holds because the treat controls are only visible for owned kittens.
	/// </summary>
	public void SpendTreats()
	{
		if (BFSingleton<BKPlayer>.Instance.HasUnlockedLocation(BFGameObjectDef.DefinitionWithCode<BKLocationDef>(25u)) == false)
		{
			BFSingleton<BKScenesController>.Instance.OpenGenericNotificationWithText(Language.Get("kPlayToUnlock"));
			return;
		}

		if (CanSpendTreats == false)
		{
			MoreTreats();
			return;
		}

		// The branch is chosen from the rarity before UpgradeRarity runs, so the subtracted cost
		// matches the old rarity.
		if (Kitten.Rarity.RarityType == BKKittenRarity.BKKittenRarityType.KBKKittenRarity_common)
		{
			Kitten.UpgradeRarity();
			BFSingleton<BKPlayer>.Instance.AddTreat1(-kUpgrade_u);
		}
		else if (Kitten.Rarity.RarityType == BKKittenRarity.BKKittenRarityType.KBKKittenRarity_uncommon)
		{
			Kitten.UpgradeRarity();
			BFSingleton<BKPlayer>.Instance.AddTreat2(-kUpgrade_r);
		}
		else if (Kitten.Rarity.RarityType == BKKittenRarity.BKKittenRarityType.KBKKittenRarity_rare)
		{
			Kitten.UpgradeRarity();
			BFSingleton<BKPlayer>.Instance.AddTreat3(-kUpgrade_vr);
		}
		else if (Kitten.Rarity.RarityType == BKKittenRarity.BKKittenRarityType.KBKKittenRarity_veryRare)
		{
			Kitten.UpgradeRarity();
			BFSingleton<BKPlayer>.Instance.AddTreat4(-kUpgrade_e);
		}

		// The redraw comes before the save, so the screen already shows the new rarity and reduced
		// treat count.
		BFMonobehaviorSingleton<BKEventsTracker>.Instance.PlayerUpgradedKittenRarity(Kitten);
		UpdateKittenData();
		BFSingleton<BKGameLoader>.Instance.SaveGame();

		BFSingleton<BFSoundPlayer>.Instance.PlaySoundWithName("achievement_ding");
		// The icon starts at 0.2 scale, spins once while growing to full size over 0.25s, and
		// waits 0.2s. It then opens the upgrade popup, waits 0.2s, spins back down to 0.2 and
		// hides, for about 0.9s in total.
		RarityUpgradeIV.Visible = true;
		RarityUpgradeIV.GraphicForActions.rectTransform.localScale = new Vector3(0.2f, 0.2f, 1.0f);
		RarityUpgradeIV.AttachAction(new ActionSequence(
			new ActionParallel(new ActionRotateBy(360, 0.25f), new ActionScaleTo(new Vector2(1, 1), 0.25f)),
			new ActionDelay(0.2f),
			new ActionCallFunc<BKScenesController>(BFSingleton<BKScenesController>.Instance,
				delegate(BKScenesController sc)
				{
					sc.OpenRarityUpgradePopupWithKitten(Kitten);
				}),
			new ActionDelay(0.2f),
			new ActionParallel(new ActionRotateBy(360, 0.25f), new ActionScaleTo(new Vector2(0.2f, 0.2f), 0.25f)),
			new ActionCallFunc<BKSprite>(RarityUpgradeIV, 
				delegate(BKSprite rIV)
				{
					rIV.Visible = false;
				})
		));
	}

	/// <summary>
	/// This has the same location gate as SpendTreats, which reaches here when treats are short.
	/// </summary>
	public void MoreTreats()
	{
		if (BFSingleton<BKPlayer>.Instance.HasUnlockedLocation(BFGameObjectDef.DefinitionWithCode<BKLocationDef>(25u)) == false)
		{
			BFSingleton<BKScenesController>.Instance.OpenGenericNotificationWithText(Language.Get("kPlayToUnlock"));
			return;
		}
		
		BFSingleton<BKScenesController>.Instance.OpenTreatRegionPopupWithKitten(Kitten, null);
	}

	/// <summary>
	/// Only the button graphic changes, so the button stays clickable. SpendTreats handles the
	/// short case by opening MoreTreats.
	/// </summary>
	void SetTreatsEnabled(bool enabled)
	{
		string graphicName = enabled ? "btn_green_xsm" : "btn_gray_xsm";
		TreatsSpendBtn.ReloadWithName(graphicName);
	}

	/// <summary>
	/// The thresholds match UpdateKittenData. Rarities past very rare return false, which sends
	/// SpendTreats to MoreTreats.
	/// </summary>
	bool CanSpendTreats
	{
		get
		{
			if (Kitten.Rarity.RarityType == BKKittenRarity.BKKittenRarityType.KBKKittenRarity_common)
			{
				int treat = (int) BFSingleton<BKPlayer>.Instance.Treat1;
				return treat >= kUpgrade_u;
			}
			else if (Kitten.Rarity.RarityType == BKKittenRarity.BKKittenRarityType.KBKKittenRarity_uncommon)
			{
				int treat = (int) BFSingleton<BKPlayer>.Instance.Treat2;
				return treat >= kUpgrade_r;
			}
			else if (Kitten.Rarity.RarityType == BKKittenRarity.BKKittenRarityType.KBKKittenRarity_rare)
			{
				int treat = (int) BFSingleton<BKPlayer>.Instance.Treat3;
				return treat >= kUpgrade_vr;
			}
			else if (Kitten.Rarity.RarityType == BKKittenRarity.BKKittenRarityType.KBKKittenRarity_veryRare)
			{
				int treat = (int) BFSingleton<BKPlayer>.Instance.Treat4;
				return treat >= kUpgrade_e;
			}
			else
			{
				return false;
			}
		}
	}
}
