/*
 * A reusable table cell that shows either an owned kitten (BKKitten) or an unowned kitten kind
 * (BKKittenDef). Kitten and KittenDef are never set at the same time, and that choice decides what
 * the buttons and ShowKittenInfo do. While a kitten is bound, the cell follows its OnHPChanged
 * event to refresh the health bar and healing timer. The owning table controller supplies the team
 * callbacks and the shared kitten lists.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using BFSerialization;
using coa4u;

public class BKSquadKittenCell : Tacticsoft.TableViewCell
{
	const string KSquadNamePlateCImage = "squad_nameplate_common";
	const string KSquadNamePlateUCImage = "squad_nameplate_uncommon";
	const string KSquadNamePlateRImage = "squad_nameplate_rare";
	const string KSquadNamePlateVRImage = "squad_nameplate_very_rare";
	const string KSquadNamePlateUImage = "squad_nameplate_unique";
	const string KSquadNamePlateImageDown = "squad_nameplate_big_down";

	[SerializeField]
	private BFUIButton NamePlate;
	[SerializeField]
	private BFUIButton AddToTeamBtn;
	[SerializeField]
	private BFUIButton RemoveFromTeamBtn;
	[SerializeField]
	private BFUIButton Feed;
    [SerializeField]
    private BFUIButton Bread;
    [SerializeField]
    private BFUIButton KittenButton;
    [SerializeField]
    private BFUIProgressBar ProgressBar;
    [SerializeField]
    private BFUIProgressBar XPProgressBar;
    [SerializeField]
    private Text Name;
    [SerializeField]
    private Text Level;
    [SerializeField]
    private Text Rarity;
	[SerializeField]
	private Text TimeLeft;
    [SerializeField]
    private BKSprite BreadImageView;
    [SerializeField]
    private BKSprite HealthImageView;
    [SerializeField]
    private BKSprite NotCaughtBg;
	/// <summary>
	/// FixSize gives this container the cell's size with width and height swapped.
	/// </summary>
	public RectTransform Container;

    BKKitten Kitten;
    BKKittenDef KittenDef;
    /// <summary>
    /// These are set by the owning table controller when it creates the cell and are called without
    /// a null check.
    /// </summary>
    public Action<BKKitten> AddToTeamBlock;
    public Action<BKKitten> RemoveFromTeamBlock;
    public Action UpdateAfterKittenDetailsBlock;
    /// <summary>
    /// Both lists are shared with the owner and handed on to the details popup.
    /// </summary>
    public List<BKKitten> Kittens;
    public List<BKKittenDef> KittenDefs;
    float delta;

	/// <summary>
	/// If the cell is 600 by 140, Container becomes 140 by 600. The bread refresh does nothing in
	/// kind mode.
	/// </summary>
	public void FixSize()
	{
		var size = GetComponent<RectTransform>().sizeDelta;
		
		Container.sizeDelta = new Vector2(size.y, size.x);
        UpdateBreadStuff();
	}

    protected void OnDestroy()
    {
        // The subscription is dropped so the kitten no longer calls into a destroyed cell.
        if (Kitten != null)
        {
            Kitten.OnHPChanged -= HPChanged;
        }
    }

	public void UpdateWithKitten(BKKitten kitten)
    {
        // Cells are reused, so the previous kitten's handler is removed before binding. Otherwise
        // an old kitten's HP changes would redraw this cell.
        if (Kitten != null)
        {
            Kitten.OnHPChanged -= HPChanged;
        }

        var def = kitten.Definition;
        Kitten = kitten;
        // KittenDef is cleared so that ShowKittenInfo takes the owned-kitten branch.
        KittenDef = null;

        Name.text = kitten.Name;
        Level.text = string.Format(Language.Get("kSquadKittenLevelFormat"), kitten.Level);
        Rarity.alignment = TextAnchor.LowerRight;
        Rarity.text = kitten.Rarity.Name;
        var nameplateSL = NamePlate.GetComponent<BFButtonSpriteLoader>();
        nameplateSL.AssetName = NamePlateForRarity(kitten.Rarity);
		nameplateSL.ReloadAsset(null);

        Rarity.color = kitten.Rarity.Color;

        XPProgressBar.Visible = true;
        // A kitten at max level shows a full bar. Otherwise the bar is the ratio, so 30 of 120 XP
        // gives 0.25.
        if (Kitten.IsMaxLevel)
        {
            XPProgressBar.CurrentProgress = 1;
        }
        else
        {
            var xp = Kitten.XpForNextLevel;
            var xpNeeded = Kitten.XpNeededForNextLevel;
            XPProgressBar.CurrentProgress = (float)xp/(float)xpNeeded;
        }

        ProgressBar.Visible = true;
        // The float casts avoid integer division, so 45 of 60 HP gives 0.75 rather than 0.
        var maxhp = (float)kitten.MaxHitPoints;
        var hp = (float)kitten.HitPoints;
        ProgressBar.CurrentProgress = hp/maxhp;
        kitten.OnHPChanged += HPChanged;

		UpdateHealthStuff();
        // Both buttons are hidden first, then at most one is shown. Remove appears for team
        // members, Add appears only when the team has room, and a full team with a non-member
        // shows neither.
        AddToTeamBtn.Visible = false;
		RemoveFromTeamBtn.Visible = false;

		var team = BFSingleton<BKPlayer>.Instance.Team;

        if (team.ContainsKitten(kitten))
        {
            RemoveFromTeamBtn.Visible = true;
        }
        else if(!team.IsFull)
        {
            AddToTeamBtn.Visible = true;
        }

        // The colour is reset because a reused cell may still be black from UpdateWithKittenDef.
        KittenButton.Color = Color.white;
        var kittenSpriteLoader = KittenButton.GetComponent<BFButtonSpriteLoader>();
        kittenSpriteLoader.AssetName = def.LargeImageName;
        kittenSpriteLoader.ReloadAsset(null);
        
        UpdateBreadStuff();
	}
    
    public void UpdateWithKittenDef(BKKittenDef kitten)
    {
        if (Kitten != null)
        {
            Kitten.OnHPChanged -= HPChanged;
        }

        KittenDef = kitten;
        Kitten = null;
        
        // Every owned-kitten control is hidden, because the reused cell may last have shown an
        // owned kitten.
        BreadImageView.Visible = false;
        HealthImageView.Visible = false;
        TimeLeft.text = string.Empty;

        AddToTeamBtn.Visible = false;
		RemoveFromTeamBtn.Visible = false;
        ProgressBar.Visible = false;
        XPProgressBar.Visible = false;

        Bread.Visible = false;
        Feed.Visible = false;
        
        // Kinds the player has never seen are drawn in black.
        if (!BFSingleton<BKPlayer>.Instance.HasSeenKitten(kitten))
        {
            KittenButton.Color = Color.black;
        }
        else
        {
            KittenButton.Color = Color.white;
        }

        var kittenSpriteLoader = KittenButton.GetComponent<BFButtonSpriteLoader>();
        kittenSpriteLoader.AssetName = kitten.LargeImageName;
        kittenSpriteLoader.ReloadAsset(null);
        
        Name.text = kitten.Name;
        Level.text = string.Empty;
        // The rarity text is centred here, because there is no level text beside it as in
        // UpdateWithKitten.
        Rarity.alignment = TextAnchor.LowerCenter;
        Rarity.text = kitten.Rarity.Name;
        Rarity.color = kitten.Rarity.Color;
        
        var nameplateSL = NamePlate.GetComponent<BFButtonSpriteLoader>();
        nameplateSL.AssetName = NamePlateForRarity(kitten.Rarity);
		nameplateSL.ReloadAsset(null);
    }
    
    public void AddToTeam()
	{
		// Only reachable while the Add button is visible, which only happens in owned mode, so
		// Kitten is set.
		AddToTeamBlock(Kitten);
	}
    
    public void RemoveFromTeam()
	{
		RemoveFromTeamBlock(Kitten);
	}
    
    public void FeedKitten()
    {
        var player = BFSingleton<BKPlayer>.Instance;
        
        // With food, the kitten is fed and a heart pops over it. The heart shrinks from scale 2 to
        // 1 in 0.2s, then fades while shrinking to 0.5 over 0.8s, and the final block destroys it
        // about 1s after it appears. Without food, a popup asks for more.
        if (player.HasFood())
        {
            BFSingleton<BFSoundPlayer>.Instance.PlaySoundWithName("battle_heal"); 
            
            player.FeedKitten(Kitten);
            
            var sp = BKSprite.SpriteWithName("icon_heart", Color.white);
            sp.RectTransform.SetParent(KittenButton.transform, false);
            sp.RectTransform.sizeDelta = new Vector2(34,34);
            sp.RectTransform.anchoredPosition = Vector3.zero;
            sp.RectTransform.localScale = new Vector3(2,2,1);

            var cb = new BFActionCallBlock<BKSprite>(sp, (BKSprite sp2) => { Destroy(sp2.gameObject); });
            var seq = new ActionSequence(
                new ActionScaleTo(1,0.2f),
                new ActionParallel(
                    new ActionFadeOut(0.8f),
                    new ActionScaleTo(0.5f, 0.8f)
                ),
                cb
                );
            sp.AttachAction(seq);
        
        }
        else
        {
            BFSingleton<BKScenesController>.Instance.ShowNeedMoreFoodPopup(null, null);
        }
    }
    
    public void BreadKitten()
    {
        // The inventory calls back with the chosen bread. Replacing a different equipped bread
        // asks for confirmation first. Equipping with no bread on, or picking the same bread
        // again, happens straight away, and in every case the bread display is refreshed.
        BFSingleton<BKScenesController>.Instance.OpenInventoryWithEquipBlock( delegate (BKBreadDef selectedBread)
        {
            var original = (Kitten.EquippedBread != null) ? Kitten.EquippedBread.Definition : null;
            if (original != null && original != selectedBread)
            {
                BFSingleton<BKScenesController>.Instance.ShowOkCancelPopup( Language.Get("kChangeBreadTitle"), Language.Get("kChangeBreadMsg"),
                   delegate {
                       BFSingleton<BKPlayer>.Instance.EquipBread(selectedBread, Kitten);
                       UpdateBreadStuff();
                   }
               );
            }
            else
            {
                BFSingleton<BKPlayer>.Instance.EquipBread(selectedBread, Kitten);
                UpdateBreadStuff();
            }
        });
    }

    public void ShowKittenInfo()
    {
        if (Kitten != null)
        {
            // Only the owned branch passes the callback that reloads the table when the popup
            // finishes.
            BFSingleton<BKScenesController>.Instance.OpenKittenDetailsPopup(Kitten, Kitten.Definition, Kittens, KittenDefs, UpdateAfterKittenDetailsBlock);
        }
        else
        {
            BFSingleton<BKScenesController>.Instance.OpenKittenDetailsPopup(null, KittenDef, Kittens, KittenDefs);
        }
    }
    
    void UpdateBreadStuff()
    {
        // Nothing to show in kind mode.
        if (Kitten == null)
        {
            return;
        }
        
        var def = Kitten.Definition;
        bool haveBread = (Kitten.EquippedBread != null);
        if(haveBread)
        {
            BreadImageView.Visible = true;
            Bread.Visible = false;
            BreadImageView.ReloadWithName(Kitten.EquippedBreadImageName);
			// The bread icon is placed at the per-kitten offset stored on the definition.
			BreadImageView.RectTransform.anchoredPosition = new Vector2(def.BreadX, def.BreadY);
        }
        else
        {
            BreadImageView.Visible = false;
            Bread.Visible = true;
        }
    }

	/// <summary>
	/// Called only from UpdateWithKitten and HPChanged, so Kitten is bound when it runs. The heal
	/// icon, timer and Feed button are shown together only while the kitten is wounded.
	/// </summary>
	void UpdateHealthStuff ()
	{
		if (Kitten.IsWounded)
		{
			HealthImageView.Visible = true;
			// Seconds until fully healed, shown as HH:MM:SS.
			TimeLeft.text = BFStringExtensions.StringExtensions.FormatSecondsAsHHMMSS(string.Empty, Kitten.SecondsUntilFullyHealed);
            Feed.Visible = true;
		}
		else
		{
            TimeLeft.text = string.Empty;
			HealthImageView.Visible = false;
            Feed.Visible = false;
		}
	}
    
    void HPChanged()
    {
        ProgressBar.CurrentProgress = (float)Kitten.HitPoints/(float)Kitten.MaxHitPoints;
		UpdateHealthStuff();
    }
	
    string NamePlateForRarity(BKKittenRarity rarity)
    {
        switch(rarity.RarityType)
        {
            case BKKittenRarity.BKKittenRarityType.KBKKittenRarity_common:    return KSquadNamePlateCImage;
            case BKKittenRarity.BKKittenRarityType.KBKKittenRarity_uncommon:  return KSquadNamePlateUCImage;
            case BKKittenRarity.BKKittenRarityType.KBKKittenRarity_rare:      return KSquadNamePlateRImage;
            case BKKittenRarity.BKKittenRarityType.KBKKittenRarity_veryRare:  return KSquadNamePlateVRImage;
            case BKKittenRarity.BKKittenRarityType.KBKKittenRarity_unique:    return KSquadNamePlateUImage;
        }
        // Any rarity type not matched above gets the common plate.
        return KSquadNamePlateCImage;
    }
    
    
}
