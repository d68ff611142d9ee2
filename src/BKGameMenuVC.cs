/*
 * Slide-in game menu whose buttons open other screens through the scenes controller and then close
 * the menu. Start fills the badges from player state (ready ovens and free spins), enables slots
 * based on a region-completion check, and slides the panel in. Close slides the panel back out and
 * only then calls the base Close. Several openers first ask the view manager whether that screen
 * is already displayed, so it is not opened twice.
 */
using UnityEngine;
using coa4u;

public class BKGameMenuVC : BFUIViewController
{
    [SerializeField]
    private BFUILabel BakeQttyLabel;

    [SerializeField]
    private BKSprite BakeQttyBadge;

    [SerializeField]
    private BFUILabel FreeSpinLabel;

    [SerializeField]
    private BKSprite FreeSpinBadge;

	[SerializeField]
	private BFUIButton SlotsBtn;

	[SerializeField]
	private BFUIButton BakeryBtn;

    protected override void Start()
    {
        base.Start();
        this.UpdateBakeBadge();
        this.UpdateSpinBadge();
        this.UpdateAdoptionBadge();
        this.UpdateGiftsBadge();
        this.AnimateIn();
    }

    public void OpenBakery()
    {
        if (!BFSingleton<BFViewManager>.Instance.IsDisplayingViewControllerType(typeof(BKBakeryVC)))
        {
            // The current music is saved before the bakery opens, and the callback passed to
            // OpenBakery plays it back.
            BFSingleton<BFSoundPlayer>.Instance.SaveCurrentBGMusic();
			BFSingleton<BKScenesController>.Instance.OpenBakery(delegate()
			{
				BFSingleton<BFSoundPlayer>.Instance.PlaySavedSong();
			}, null);
        }
        // The menu closes even when the bakery was already displayed.
        this.Close();
    }

    public void OpenStore()
    {
        BFDebug.Trace();
		BFSingleton<BKScenesController>.Instance.OpenStore(BKStoreVC.BKStoreSection.kStoreSectionMeowbux, null, null);
        this.Close();
    }

    public void OpenSettings()
    {
		BFSingleton<BKScenesController>.Instance.OpenSettings(null, null);
        this.Close();
    }

    public void OpenQuests()
    {
		BFSingleton<BKScenesController>.Instance.OpenAchievements(null, null);
        this.Close();
    }

    public void OpenAdoption()
    {
        if (!BFSingleton<BFViewManager>.Instance.IsDisplayingViewControllerType(typeof(BKAdoptionVC)))
        {
			BFSingleton<BKScenesController>.Instance.OpenAdoption(null, null);
        }
        this.Close();
    }

    public void OpenFriends()
    {
        if (!BFSingleton<BFViewManager>.Instance.IsDisplayingViewControllerType(typeof(BKSocialVC)))
        {
			BFSingleton<BKScenesController>.Instance.OpenFriendsVC(null, null);
        }
        this.Close();
    }

    /// <summary>
    /// Offerwall and more games leave the menu open, unlike the other openers.
    /// </summary>
    public void OpenOfferwall()
    {
		BFSingleton<BKScenesController>.Instance.OpenOfferwall(null, null);
    }

    public void OpenSlots()
    {
        if (!BFSingleton<BFViewManager>.Instance.IsDisplayingViewControllerType(typeof(BKSlotsVC)))
        {
            BFSingleton<BKScenesController>.Instance.OpenSlotsVC(null, null);
        }
        this.Close();
    }

	public void OpenMoreGames()
	{
		BFSingleton<BKScenesController>.Instance.OpenMoreGames();
	}

    /// <summary>
    /// Callers get the slide-out animation, and base.Close runs from the animation's final step.
    /// </summary>
    public override void Close()
    {
        BFDebug.Trace();
        this.AnimateOutAndClose();
    }

    private void UpdateBakeBadge()
    {
        uint ovensReady = BFSingleton<BKPlayer>.Instance.Bakery.OvensReady;
        // Zero hides both label and badge; otherwise the count is shown as plain text.
        if (ovensReady > 0u)
        {
            this.BakeQttyLabel.Text = string.Format("{0}", ovensReady);
            this.BakeQttyLabel.Visible = true;
            this.BakeQttyBadge.Visible = true;
        }
        else
        {
            this.BakeQttyLabel.Visible = false;
            this.BakeQttyBadge.Visible = false;
        }
    }

    private void UpdateSpinBadge()
    {
        uint freeSpins = BFSingleton<BKPlayer>.Instance.FreeSpins;
		// The slots button is enabled only after the player has completed the region definition
		// with code 1.
		if(BFSingleton<BKPlayer>.Instance.HasCompletedRegion(BFGameObjectDef.DefinitionWithCode<BKRegionDef>(1u)))
		{
			this.SlotsBtn.IsEnabled = true;
		}
		else
		{
			this.SlotsBtn.IsEnabled = false;
		}
        if (freeSpins > 0u)
        {
            this.FreeSpinLabel.Text = string.Format("{0}", freeSpins);
            this.FreeSpinLabel.Visible = true;
            this.FreeSpinBadge.Visible = true;
        }
        else 
        {
            this.FreeSpinLabel.Visible = false;
            this.FreeSpinBadge.Visible = false;
        }
    }

    private void UpdateAdoptionBadge()
    {
    }

    private void UpdateGiftsBadge()
    {
    }

    /// <summary>
    /// The panel starts off-screen at x = width and moves to width / 2 in 0.25 s, so a 400-wide
    /// panel goes from 400 to 200. Afterwards the tutorial arrow is placed 20 units left of the
    /// bakery button, with ArrowInLocal false because the position comes from transform.position.
    /// </summary>
    private void AnimateIn()
    {
        RectTransform rectTransform = base.GetComponent<RectTransform>();
        rectTransform.localPosition = new Vector2(rectTransform.rect.width, 0f);
		
        Actor actor = base.gameObject.AddComponent<Actor>();
        actor.AttachAction(new ActionSequence(new ActionInstant[]
        {
            new ActionMoveTo(new Vector2(rectTransform.rect.width / 2f, 0f), 0.25f),
			new ActionCallFunc<BKGameMenuVC>(this, delegate(BKGameMenuVC gmVC)
			{
				BFSingleton<BKTutorial>.Instance.ArrowInLocal = false;
				BFSingleton<BKTutorial>.Instance.ArrowPos = new Vector2(gmVC.BakeryBtn.transform.position.x - 20f, gmVC.BakeryBtn.transform.position.y);
			})
        }));
    }

    /// <summary>
    /// Reuses the Actor added by AnimateIn, or adds one if none exists, then moves back to x =
    /// width; base.Close runs only after the move, so the view stays until the animation ends.
    /// </summary>
    private void AnimateOutAndClose()
    {
        RectTransform rectTransform = base.GetComponent<RectTransform>();
        Actor actor = base.gameObject.GetComponent<Actor>();
        if (actor == null)
        {
            actor = base.gameObject.AddComponent<Actor>();
        }
        ActionMoveTo moveOut = new ActionMoveTo(new Vector2(rectTransform.rect.width, 0f), 0.25f);
        BFActionCallBlock close = new BFActionCallBlock(delegate
        {
            base.Close();
        });
        actor.AttachAction(new ActionSequence(new ActionInstant[]
        {
            moveOut,
            close
        }));
    }

}
