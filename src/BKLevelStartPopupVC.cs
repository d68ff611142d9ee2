/*
 * Builds the pre-battle dialog for the player's current location in Start, reading stars, elite
 * plays, the elite timer and the team's top kitten level from the player singleton. Star count
 * picks gold, silver or bronze icons and whether the elite button unlocks. The location's fixed
 * encounter decides whether its reward row shows, and the region code picks the treat icon.
 * PlayRegular and PlayElite run OkBlock, close the dialog, put the player into the matching battle
 * and open the battle scene. The info methods show a shared hint bubble that hides itself after
 * three seconds.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class BKLevelStartPopupVC : BFUIViewController
{
    /// <summary>
    /// Invoked with no null check by PlayRegular, PlayElite and Cancel, so the opener must set both
    /// before any button is pressed.
    /// </summary>
    public Action OkBlock;
    public Action CancelBlock;

    [SerializeField]
    private Text TitleLabel;
    [SerializeField]
    private Text NormalLabel;
    [SerializeField]
    private Text EliteLabel;
    [SerializeField]
    private Text ChancesLabel;

    [SerializeField]
    private BFImageSpriteLoader Star_1;
    [SerializeField]
    private BFImageSpriteLoader Star_2;
    [SerializeField]
    private BFImageSpriteLoader Star_3;
    [SerializeField]
    private BFImageSpriteLoader Thumb_1;
    [SerializeField]
    private BFImageSpriteLoader Thumb_2;

    [SerializeField]
    private Button Reward_1_1;
    [SerializeField]
    private Button Reward_1_2;
    [SerializeField]
    private Button Reward_1_3;
    [SerializeField]
    private Button Reward_2_1;
    [SerializeField]
    private Button Reward_2_2;
    [SerializeField]
    private Button Reward_2_3;
    [SerializeField]
    private Button Reward_2_4;

    [SerializeField]
    private Button EliteButton;
    [SerializeField]
    private Button NormalButton;

    [SerializeField]
    private Image InfoView;
    [SerializeField]
    private Text InfoLabel;
    [SerializeField]
    private Text NoReward1Label;
    [SerializeField]
    private Text NoReward2Label;

    public BKLevelStartPopupVC ()
    {

	}

    protected override void Start ()
    {
        base.Start ();

        BKPlayer player = BFSingleton<BKPlayer>.Instance;
        BKLocationDef playerLocation = player.Location;
        // Three elite tries per location, less those already used: one play leaves 2 chances,
        // three or more leave 0 or less.
        int eliteChances = 3 - (int)player.ElitePlaysFor(playerLocation);
        uint stars = player.StarsForLocation (playerLocation);
        // Red "unlock" text is the default; the three-star branch switches to brown and replaces
        // the text.
        this.ChancesLabel.color = new Color32(170, 30, 30, 255);
        this.ChancesLabel.text = Language.Get("kEliteUnlock");

        // Only a three-star location gets the gold elite button; the branches below show fewer,
        // duller stars and hide the unused star slots.
        if (stars > 2)
        {
            this.Star_1.AssetName = "icon_star_gold_lg";
            this.Star_2.AssetName = "icon_star_gold_lg";
            this.Star_3.AssetName = "icon_star_gold_lg";
            this.Star_1.ReloadAsset();
            this.Star_2.ReloadAsset();
            this.Star_3.ReloadAsset();

            this.ChancesLabel.color = new Color32(84, 55, 38, 255);
            BFButtonSpriteLoader eliteButtonSprite = this.EliteButton.GetComponent<BFButtonSpriteLoader>();
            eliteButtonSprite.AssetName = "btn_gold_play";
            eliteButtonSprite.ReloadAsset();

            if(eliteChances > 0)
            {
                this.EliteButton.interactable = true;
                ChancesLabel.text = string.Format(Language.Get("kEliteChances"), eliteChances);
            }
            else
            {
                this.EliteButton.interactable = false;
                // Splits seconds into whole hours and leftover minutes: 5000 s gives 1 h and (5000
                // - 3600) / 60 = 23 min, with leftover seconds dropped.
                int timeRemaining = (int)player.LastEliteRemainingTime;
                int hrs = timeRemaining / Constants.kSecondsInHour;
                int min = (timeRemaining - hrs * Constants.kSecondsInHour) / 60;
                ChancesLabel.text = string.Format(Language.Get("kEliteTryAgain"), hrs, min);
            }
        }
        else if (stars > 1)
        {
            this.Star_1.AssetName = "icon_star_silver_lg";
            this.Star_2.AssetName = "icon_star_silver_lg";
            this.Star_3.gameObject.SetActive (false);
            this.Star_1.ReloadAsset();
            this.Star_2.ReloadAsset();
        }
        else if (stars > 0)
        {
            this.Star_1.AssetName = "icon_star_bronze_lg";
            this.Star_2.gameObject.SetActive (false);
            this.Star_3.gameObject.SetActive (false);
            this.Star_1.ReloadAsset();
        }
        else
        {
            this.Star_1.gameObject.SetActive (false);
            this.Star_2.gameObject.SetActive (false);
            this.Star_3.gameObject.SetActive (false);
        }

        // Runs after the star branches, so any location under three stars always ends with a grey,
        // disabled elite button.
        if (stars < 3)
        {
            BFButtonSpriteLoader eliteButtonSprite = this.EliteButton.GetComponent<BFButtonSpriteLoader>();
            eliteButtonSprite.AssetName = "btn_gray_locked";
            eliteButtonSprite.ReloadAsset();
            this.EliteButton.interactable = false;
        }

        // The location's guaranteed encounter; its level is compared with the team's strongest
        // kitten to decide the reward row.
        BKEncounterDef encounter = this.EncounterForLocation(playerLocation);
        // The first reward row shows only while the encounter is less than five levels below the
        // strongest kitten: level 10 against 14 gives -4 and shows, against 15 gives -5 and hides.
        int cat1LvlDifference = (int)encounter.Cat1Lvl - (int)player.Team.MaxKittenLevel;
        this.Reward_1_1.gameObject.SetActive(cat1LvlDifference > -5);
        this.Reward_1_2.gameObject.SetActive(cat1LvlDifference > -5);
        this.Reward_1_3.gameObject.SetActive(cat1LvlDifference > -5);
        // Both no-reward labels follow whether the first reward row was just hidden.
        this.NoReward1Label.gameObject.SetActive(!this.Reward_1_1.IsActive());
        this.NoReward2Label.gameObject.SetActive(!this.Reward_1_1.IsActive());

        uint regionCode = playerLocation.Region.Code;
        // Region codes 0-3 use the blue treat, 4-6 purple, 7-9 red and 10 or more orange.
        if(regionCode < 4)
        {
            BFButtonSpriteLoader foodButtonSprite = this.Reward_2_4.GetComponent<BFButtonSpriteLoader>();
            foodButtonSprite.AssetName = "icon_treat_blue";
            foodButtonSprite.ReloadAsset();
        }
        else if(regionCode < 7)
        {
            BFButtonSpriteLoader foodButtonSprite = this.Reward_2_4.GetComponent<BFButtonSpriteLoader>();
            foodButtonSprite.AssetName = "icon_treat_purple";
            foodButtonSprite.ReloadAsset();
        }
        else if(regionCode < 10)
        {
            BFButtonSpriteLoader foodButtonSprite = this.Reward_2_4.GetComponent<BFButtonSpriteLoader>();
            foodButtonSprite.AssetName = "icon_treat_red";
            foodButtonSprite.ReloadAsset();
        }
        else
        {
            BFButtonSpriteLoader foodButtonSprite = this.Reward_2_4.GetComponent<BFButtonSpriteLoader>();
            foodButtonSprite.AssetName = "icon_treat_orange";
            foodButtonSprite.ReloadAsset();
        }

        string regionName = playerLocation.Region.Name;
        this.TitleLabel.text = string.Format("{0} - {1}", regionName, playerLocation.RelativePosition);
        this.NormalLabel.text = string.Format(Language.Get("kNormalBattle"), encounter.Cat1Lvl);
        // The elite label shows the team's top kitten level, while the normal label shows the
        // encounter's own level.
        this.EliteLabel.text = string.Format(Language.Get("kEliteBattle"), player.Team.MaxKittenLevel);

        string imageName1 = string.Format("thumb_region_{0}_1", playerLocation.Region.Code);
        string imageName2 = string.Format("thumb_region_{0}_2", playerLocation.Region.Code);
        this.Thumb_1.AssetName = imageName1;
        this.Thumb_1.ReloadAsset();
        this.Thumb_2.AssetName = imageName2;
        this.Thumb_2.ReloadAsset();

        // Runs last so it overrides the star logic while location 25 is still locked; the button
        // is left clickable so PlayElite can show the unlock hint instead of starting a battle.
        if (!player.HasUnlockedLocation(BFGameObjectDef.DefinitionWithCode<BKLocationDef>(25U)))
        {
            this.ChancesLabel.text = Language.Get("kLockedLocationTitle");
            BFButtonSpriteLoader eliteButtonSprite = this.EliteButton.GetComponent<BFButtonSpriteLoader>();
            eliteButtonSprite.AssetName = "btn_gray_locked";
            eliteButtonSprite.ReloadAsset();
            this.EliteButton.interactable = true;
        }
	}

    /// <summary>
    /// World position of the button with z dropped.
    /// </summary>
    public Vector2 NormalButtonPosition
    {
        get
        {
            return this.NormalButton.transform.position;
        }
    }

    public Vector2 EliteButtonPosition
    {
        get
        {
            return this.EliteButton.transform.position;
        }
    }

    /// <summary>
    /// Scans every encounter definition and returns the last one at this location whose RandomProb
    /// exceeds 0.999, or null when none does.
    /// </summary>
    private BKEncounterDef EncounterForLocation(BKLocationDef location)
    {
        BKEncounterDef encounter = null;
        foreach (BKEncounterDef e in BFGameObjectDef.AllDefinitions< BKEncounterDef>())
        {
            if (e.Location.Equals(location))
            {
                if (e.RandomProb > 0.999f)
                {
                    encounter = e;
                }
            }
        }
        return encounter;
    }

    public void PlayRegular()
    {
        // Order matters: the callback runs before the dialog closes, and battle state is entered
        // before the battle scene opens.
        this.OkBlock();
        this.Close();
        BFSingleton<BKPlayer>.Instance.EnterBattle ();
        BFSingleton<BKScenesController>.Instance.OpenBattleScene ();
    }

    public void PlayElite()
    {
        // Same lock test as in Start, so a locked-but-clickable elite button only shows a notice
        // and leaves the dialog open.
        if (!BFSingleton<BKPlayer>.Instance.HasUnlockedLocation(BFGameObjectDef.DefinitionWithCode<BKLocationDef>(25U)))
        {
            BFSingleton<BKScenesController>.Instance.OpenGenericNotificationWithText(Language.Get("kPlayToUnlock"));
            return;
        }

        this.OkBlock();
        this.Close();
        BFSingleton<BKPlayer>.Instance.EnterEliteBattle ();
        BFSingleton<BKScenesController>.Instance.OpenBattleScene ();
    }

    public void Cancel()
    {
        this.CancelBlock();
        this.Close();
    }

    public void FlourInfo()
    {
        this.InfoView.gameObject.SetActive(true);
        // All four hints share one bubble at the same position; only the text changes.
        this.InfoView.rectTransform.localPosition = new Vector3(10f, 10f, 0f);
        InfoLabel.text = Language.Get("kHintFlour");
        // Cancels every pending Invoke on this component, so an earlier CloseInfo timer can't hide
        // the new hint early; each tap restarts the full three seconds.
        CancelInvoke();
        this.Invoke("CloseInfo", 3f);
    }

    public void ChowInfo()
    {
        this.InfoView.gameObject.SetActive(true);
        this.InfoView.rectTransform.localPosition = new Vector3(10f, 10f, 0f);
        InfoLabel.text = Language.Get("kHintFood");
        CancelInvoke();
        this.Invoke("CloseInfo", 3f);
    }

    public void BuxInfo()
    {
        this.InfoView.gameObject.SetActive(true);
        this.InfoView.rectTransform.localPosition = new Vector3(10f, 10f, 0f);
        InfoLabel.text = Language.Get("kHintBux");
        CancelInvoke();
        this.Invoke("CloseInfo", 3f);
    }

    public void TreatInfo()
    {
        this.InfoView.gameObject.SetActive(true);
        this.InfoView.rectTransform.localPosition = new Vector3(10f, 10f, 0f);
        InfoLabel.text = Language.Get("kHintTreat");
        CancelInvoke();
        this.Invoke("CloseInfo", 3f);
    }

    private void CloseInfo()
    {
        this.InfoView.gameObject.SetActive(false);
    }
}
