/*
 * Map overlay that, in Start, shows region progress, world star progress or neither, then fills
 * the badge, the three team slots and the boost timer. A repeating one-second tick refreshes the
 * VIP button, the badge and the boost timer, building the boost panel when a boost appears and
 * removing it once the time runs out. Team changes rebuild the slots through an event subscribed
 * in Start and removed in OnDestroy. The show flags must be set before Start.
 */
using UnityEngine;
using UnityEngine.UI;
using coa4u;

public class BKPlayerHud : BFUIViewController
{
    public const string KXPBoostIcon = "icon_boost_xp";
    public const string KLootBoostIcon = "icon_boost_loot";

    // references
    [SerializeField]
    private BFUILabel CapturedKittens;
    [SerializeField]
    private BFUILabel EarnedStars;
    [SerializeField]
    private BFUILabel RegionName;
    [SerializeField]
    private BFUILabel BakeQttyLabel;
    [SerializeField]
    private BKSprite BakeQttySprite;
    [SerializeField]
    private BKSprite CapturedKittensBG;
    [SerializeField]
    private BKSprite EarnedStarsBG;
    [SerializeField]
    private BKSprite RegionNameBG;
    [SerializeField]
    private BKKittenHUDSmall KittenHud1;
    [SerializeField]
    private BKKittenHUDSmall KittenHud2;
    [SerializeField]
    private BKKittenHUDSmall KittenHud3;
    [SerializeField]
    private Button VIPButton;

    [SerializeField]
    private Text BoostTimeLabel;
    [SerializeField]
    private GameObject BoostBg;
    [SerializeField]
    private BKSprite BoostIcon;
    [SerializeField]
    private BKSprite BoostDetail;
    [SerializeField]
    private Text BoostDetailLabel;

    [SerializeField]
    public RectTransform KittenMenuTransform;

    public bool MustShowWorldInformation
    {
        get;
        set;
    }
    public bool MustShowRegionInformation
    {
        get;
        set;
    }

    // MARK:- BFUIViewController methods

    protected override void Start()
    {
        // The subscription added here is removed in OnDestroy so the team's event never calls into
        // a destroyed HUD.
        base.Start();
        BFSingleton<BKPlayer>.Instance.Team.OnTeamChanged += RebuildKittens;

        // Region information wins when both flags are set; world mode clears the region fields
        // first and then fills only the star counter.
        if (this.MustShowRegionInformation)
        {
            this.ShowRegionInformation();
        }
        else if (this.MustShowWorldInformation)
        {
            this.HideRegionInformation();
            this.ShowWorldInformation();
        }
        else
        {
            this.HideRegionInformation();
        }

        this.UpdateNotifBadge();
        this.RebuildKittens();
        this.BuildBoostHud();

        // Polls once a second, starting one second after Start.
        InvokeRepeating("UpdateObservedValues", 1f, 1f);
    }

    private void OnDestroy()
    {
        BFSingleton<BKPlayer>.Instance.Team.OnTeamChanged -= RebuildKittens;
    }

    // MARK:- Public methods

    public void Disable()
    {

    }

    public void Enable()
    {

    }

    // MARK:- Private methods

    private void ShowRegionInformation()
    {
        // Shows captured kittens and earned stars as "have/total", for example "3/10", and turns
        // on the three backgrounds.
        BKPlayer player = BFSingleton<BKPlayer>.Instance;
        BKRegionDef region = player.Region;

        RegionName.Text = region.Name;

        CapturedKittens.Text = string.Format("{0}/{1}", player.CapturedKittensInRegion(region), region.NumberOfKittensInRegion);

        EarnedStars.Text = string.Format("{0}/{1}", player.StarsEarnedInRegion(region), region.NumberOfStarsInRegion);

        this.EarnedStarsBG.Visible = true;
        this.CapturedKittensBG.Visible = true;
        this.RegionNameBG.Visible = true;
    }

    private void HideRegionInformation()
    {
        this.EarnedStarsBG.Visible = false;
        this.CapturedKittensBG.Visible = false;
        this.RegionNameBG.Visible = false;

        this.EarnedStars.Text = string.Empty;
        this.CapturedKittens.Text = string.Empty;
        this.RegionName.Text = string.Empty;
    }

    private void ShowWorldInformation()
    {
        BKPlayer player = BFSingleton<BKPlayer>.Instance;

        this.EarnedStars.Text = string.Format("{0}/{1}", player.StarsCount, player.MaxNumberOfStars);
        this.EarnedStarsBG.Visible = true;
    }

    public void OpenSquad()
    {
        BFSingleton<BKScenesController>.Instance.OpenSquad();
    }

    public void OpenMenu()
    {
        BFSingleton<BKScenesController>.Instance.OpenGameMenu();
    }

    public void OpenStoreForFood()
    {
        BFSingleton<BKScenesController>.Instance.OpenStore(BKStoreVC.BKStoreSection.kStoreSectionFood);
    }

    public void OpenStoreForMeowBux()
    {
        BFSingleton<BKScenesController>.Instance.OpenStore(BKStoreVC.BKStoreSection.kStoreSectionMeowbux);
    }

    public void OpenStoreForFlour()
    {
        BFSingleton<BKScenesController>.Instance.OpenStore(BKStoreVC.BKStoreSection.kStoreSectionFlour);
    }

    public void OpenStoreForBread()
    {
        BFSingleton<BKScenesController>.Instance.OpenStore(BKStoreVC.BKStoreSection.kStoreSectionCaptureBread);
    }

    private void UpdateObservedValues()
    {
        this.CheckVIP();
        this.UpdateNotifBadge();

        // Oven readiness is checked before free spins, so at most one of the two runs per tick.
        if (BFSingleton<BKPlayer>.Instance.Bakery.NewOvenReady)
        {
            this.BreadIsReady();
        }
        else if (BFSingleton<BKPlayer>.Instance.NewSpinAvailable)
        {
            this.SpinAvailable();
        }

        uint remainingBoostTime = BFSingleton<BKPlayer>.Instance.BoostRemainingTime;
        // At zero the boost panel is torn down; otherwise the panel is built once and after that
        // only its label is refreshed.
        if (remainingBoostTime == 0)
        {
            this.RemoveBoostHud();
        }
        else // update boost time label
        {
            if (!BoostBg.activeSelf)
            {
                this.BuildBoostHud();
            }
            else
            {
                // Hours and minutes from seconds: 5400 s shows "01:30"; leftover seconds are
                // dropped and hours are not wrapped.
                BoostTimeLabel.text = string.Format("{0:d2}:{1:d2}", remainingBoostTime / Constants.kSecondsInHour, (remainingBoostTime / 60) % 60);
            }
        }

        BKTeam team = BFSingleton<BKPlayer>.Instance.Team;

        foreach (BKKitten kitten in team.Kittens)
        {
            uint hp = kitten.HitPoints;
            BFDebug.NotUsed(hp);
        }
    }

    private void BreadIsReady()
    {
    }

    private void SpinAvailable()
    {
    }

    /// <summary>
    /// Badge count is ready ovens plus free spins; the achievement and task terms are fixed at
    /// zero, and the badge hides when the total is zero.
    /// </summary>
    private void UpdateNotifBadge()
    {
        uint bakeryOvenReady = BFSingleton<BKPlayer>.Instance.Bakery.OvensReady;
        uint bakedFreeSpins = BFSingleton<BKPlayer>.Instance.FreeSpins;
        uint unclaimedAchievements = 0;
        uint unclaimedTasks = 0;

        uint total = bakeryOvenReady + bakedFreeSpins + unclaimedAchievements + unclaimedTasks;
        if (total > 0)
        {
            BakeQttyLabel.Text = string.Format("{0}", total);
            BakeQttyLabel.Visible = true;
            BakeQttySprite.Visible = true;
        }
        else
        {
            BakeQttyLabel.Visible = false;
            BakeQttySprite.Visible = false;
        }
    }

    private void RebuildKittens()
    {
        BKTeam team = BFSingleton<BKPlayer>.Instance.Team;
        // The three slots follow the team's indices 0 to 2 and are reassigned on every team
        // change.
        this.KittenHud1.Kitten = team.KittenAtIndex(0);
        this.KittenHud2.Kitten = team.KittenAtIndex(1);
        this.KittenHud3.Kitten = team.KittenAtIndex(2);
    }

    public void ShowBoostDetails()
    {
        // Any boost other than XP, including none, gets the loot description.
        string detail = BFSingleton<BKPlayer>.Instance.BoostType == BKBoost.BKBoostType.KBKBoostTypeXP ? "kBoostXPDesc" : "kBoostLootDesc";
        detail = Language.Get(detail);
        this.BoostDetailLabel.text = detail;

        BFActionCallBlock<GameObject> hide = new BFActionCallBlock<GameObject>(this.BoostDetail.gameObject, (GameObject o) =>
            {
                o.SetActive(false);
            });

        this.BoostDetail.gameObject.SetActive(true);
        // Stops a pending hide from an earlier tap so the panel stays a full four seconds from the
        // latest tap.
        this.BoostDetail.StopAllActions();
        this.BoostDetail.AttachAction(
            new ActionSequence(
                new ActionDelay(4f),
                hide)
        );
    }

    public void RemoveBoostHud()
    {
        // Acts only while a boost type is still set and then sets it to none, so the expiry popup
        // appears once even though the tick calls this every second at zero.
        if (BFSingleton<BKPlayer>.Instance.BoostType != BKBoost.BKBoostType.KBKBoostTypeNone)
        {
            this.BoostBg.gameObject.SetActive(false);
            BFSingleton<BKScenesController>.Instance.ShowBoostExpired();
            BFSingleton<BKPlayer>.Instance.BoostType = BKBoost.BKBoostType.KBKBoostTypeNone;
        }
    }

    public void BuildBoostHud()
    {
        string icon = BKPlayerHud.KXPBoostIcon;

        uint remainingBoostTime = BFSingleton<BKPlayer>.Instance.BoostRemainingTime;
        // Nothing is built without an active boost; the panel then stays hidden until the tick
        // sees remaining time.
        if (BFSingleton<BKPlayer>.Instance.BoostType == BKBoost.BKBoostType.KBKBoostTypeNone || remainingBoostTime == 0)
        {
            return;
        }

        // The icon defaults to XP, so a boost type other than XP or loot shows the XP icon.
        if (BFSingleton<BKPlayer>.Instance.BoostType == BKBoost.BKBoostType.KBKBoostTypeXP)
        {
            icon = BKPlayerHud.KXPBoostIcon;
        }
        else if (BFSingleton<BKPlayer>.Instance.BoostType == BKBoost.BKBoostType.KBKBoostTypeLoot)
        {
            icon = BKPlayerHud.KLootBoostIcon;
        }

        this.BoostBg.SetActive(true);
        this.BoostIcon.ReloadWithName(icon);
        BoostTimeLabel.text = string.Format("{0:d2}:{1:d2}", remainingBoostTime / Constants.kSecondsInHour, (remainingBoostTime / 60) % 60);
    }

    private void CheckVIP()
    {
        // The VIP button is updated only on the map screens; otherwise it keeps its current state.
        if (this.MustShowWorldInformation || this.MustShowRegionInformation)
        {
            VIPButton.gameObject.SetActive(BFSingleton<BKPlayer>.Instance.VIPTotalReward != 0);
        }
    }

    public void CollectVIPReward()
    {
        BFSingleton<BKScenesController>.Instance.OpenVIPReward();
    }
}
