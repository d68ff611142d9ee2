/*
 * Victory screen that shows the rewards from the player's current battle. Start reads the battle's
 * rewards and fills the kitten panels through BindKittenDataWithRewards and
 * ConfigureRewardInformationOfKitten. It then fills the resource labels through SetRewards, hides
 * the support button and calls ApplyRewards on the battle last, so the panels are built from
 * kitten state as it was before that call. Each kitten panel animates its XP bar from current
 * progress toward the gained amount. On a level-up it also fades in a glow and a new-level label,
 * with sounds.
 */
using coa4u;
using UnityEngine;
using UnityEngine.UI;

public class BKWinVC : BFUIViewController
{
	/// <summary>
	/// Sprite name loaded into MeowbuxSprite when meowbux are rewarded; treat rewards load other
	/// names into the same sprite.
	/// </summary>
	public const string KMeowbuxImage = "icon_bux";

	#region IBOUTLET

	[SerializeField]
	BKSprite RewardsTitleBG;
	
	[SerializeField]
	BFUILabel LabelRewards;

	
	[SerializeField]
	BKSprite Kitten1;
	
	[SerializeField]
	BKSprite Kitten2;
	
	[SerializeField]
	BKSprite Kitten3;
	
	[SerializeField]
	BKSprite Kitten1BG;
	
	[SerializeField]
	BKSprite Kitten2BG;
	
	[SerializeField]
	BKSprite Kitten3BG;
	
	[SerializeField]
	BKSprite Kitten1Glow;
	
	[SerializeField]
	BKSprite Kitten2Glow;
	
	[SerializeField]
	BKSprite Kitten3Glow;
	
	[SerializeField]
	BFUILabel LabelLevelKitten1;
	
	[SerializeField]
	BFUILabel LabelLevelKitten2;
	
	[SerializeField]
	BFUILabel LabelLevelKitten3;

	[SerializeField]
	BFUILabel LabelXPKitten1;
	
	[SerializeField]
	BFUILabel LabelXPKitten2;
	
	[SerializeField]
	BFUILabel LabelXPKitten3;

	[SerializeField]
	BFUILabel LabelRewardFlour;
	
	[SerializeField]
	BFUILabel LabelRewardFood;

	[SerializeField]
	BFUILabel LabelRewardMeowbux;
	
	[SerializeField]
	BKSprite RewardsBG;

	[SerializeField]
	BKSprite FlourSprite;

	[SerializeField]
	BKSprite FoodSprite;

	[SerializeField]
	BKSprite MeowbuxSprite;

	[SerializeField]
	BKSprite ViewRewardFlourBonus;
	
	[SerializeField]
	BFUIProgressBar ProgressBarKitten1;
	
	[SerializeField]
	BFUIProgressBar ProgressBarKitten2;
	
	[SerializeField]
	BFUIProgressBar ProgressBarKitten3;

    [SerializeField]
    BFUIButton SupportDevsButton;

	[SerializeField]
	BFUILabel None;

	#endregion
	
	#region BFUIViewController

	protected override void Start ()
	{
		BKRewards rewards = BFSingleton<BKPlayer>.Instance.CurrentBattle.Rewards;
		
		this.BindKittenDataWithRewards(rewards);
		
		// Must run before the ApplyRewards call below, because the kitten panels read the team's
		// current XP and level.
		this.SetRewards(rewards.Flour,
		                rewards.Food,
		                rewards.Meowbux,
		                rewards.FlourBonus,
						rewards.Treat1Reward,
						rewards.Treat2Reward,
						rewards.Treat3Reward,
						rewards.Treat4Reward);

        SupportDevsButton.Visible = false;

		// Solo aqui actualizamos el PLAYER
		BFSingleton<BKPlayer>.Instance.CurrentBattle.ApplyRewards();
	}
	
	private void BindKittenDataWithRewards(BKRewards rewards)
	{
		BKTeam team = BFSingleton<BKPlayer>.Instance.CurrentBattle.PlayerTeam;
		
		// The first kitten goes into the middle slot when the team has one member, and into slot 1
		// otherwise.
		BKKitten kitten = team.Kittens[0];
		
		string xpgain1 = string.Format("+{0} XP", rewards.Kitten1XP);
		string xpgain2 = string.Format("+{0} XP", rewards.Kitten2XP);
		string xpgain3 = string.Format("+{0} XP", rewards.Kitten3XP);

		// The (x2) tag is added only while an XP boost is active with time left; the numbers shown
		// are the reward values as given.
		if (BFSingleton<BKPlayer>.Instance.BoostType == BKBoost.BKBoostType.KBKBoostTypeXP && BFSingleton<BKPlayer>.Instance.BoostRemainingTime > 0)
		{
			xpgain1 = string.Format("+{0} XP (x2)", rewards.Kitten1XP);
			xpgain2 = string.Format("+{0} XP (x2)", rewards.Kitten2XP);
			xpgain3 = string.Format("+{0} XP (x2)", rewards.Kitten3XP);
		}
		
		// A single kitten is centred in slot 2, and every element of slots 1 and 3 is hidden.
		if (team.Kittens.Count == 1)
		{
			this.ConfigureRewardInformationOfKitten(LabelLevelKitten2, LabelXPKitten2, ProgressBarKitten2,
			                                        this.Kitten2BG, this.Kitten2Glow, this.Kitten2, kitten, rewards.Kitten1XP);
			
			LabelLevelKitten1.Visible = false;
			this.ProgressBarKitten1.Visible = false;
			this.Kitten1BG.Visible = false;
			this.Kitten1.Visible = false;
			this.Kitten1Glow.Visible = false;
			this.LabelXPKitten1.Visible = false;
			
			this.LabelXPKitten2.Text = xpgain1;
			
			this.LabelLevelKitten3.Visible = false;
			this.ProgressBarKitten3.Visible = false;
			this.Kitten3BG.Visible = false;
			this.Kitten3.Visible = false;
			this.Kitten3Glow.Visible = false;
			this.LabelXPKitten3.Visible = false;
		}
		else
		{
			// For any count other than one, this branch reads Kittens[1], so the team must hold at
			// least two kittens.
			this.ConfigureRewardInformationOfKitten(LabelLevelKitten1, LabelXPKitten1, ProgressBarKitten1,
			                                        this.Kitten1BG, this.Kitten1Glow, this.Kitten1, kitten, rewards.Kitten1XP);
			
			this.LabelXPKitten1.Text = xpgain1;
			this.LabelXPKitten2.Text = xpgain2;
			
			kitten = team.Kittens[1];
			
			this.ConfigureRewardInformationOfKitten(LabelLevelKitten2, LabelXPKitten2, ProgressBarKitten2,
			                                        this.Kitten2BG, this.Kitten2Glow, this.Kitten2, kitten, rewards.Kitten2XP);
			
			// A third panel is filled only for three or more kittens; kittens after the third are
			// not shown.
			if(team.Kittens.Count > 2)
			{
				kitten = team.Kittens[2];
				
				this.ConfigureRewardInformationOfKitten(LabelLevelKitten3, LabelXPKitten3, ProgressBarKitten3,
				                                        this.Kitten3BG, this.Kitten3Glow, this.Kitten3, kitten, rewards.Kitten3XP);

				this.LabelXPKitten3.Text = xpgain3;
			}
			else
			{
				LabelLevelKitten3.Visible = false;
				this.ProgressBarKitten3.Visible = false;
				this.Kitten3BG.Visible = false;
				this.Kitten3.Visible = false;
				this.Kitten3Glow.Visible = false;	
				this.LabelXPKitten3.Visible = false;
			}
		}
	}
	
	/// <summary>
	/// Each flour or food row fades in over one second when its amount is positive, and is hidden
	/// otherwise.
	/// </summary>
	void SetRewards(uint flour, uint food, uint meowbux, uint bonusFlour, uint treat1Reward, uint treat2Reward, uint treat3Reward, uint treat4Reward)
	{
		if (flour > 0)
		{
			this.LabelRewardFlour.Text = "x" + flour;
			this.LabelRewardFlour.AttachAction(new ActionFadeIn(1.0f));
			this.FlourSprite.AttachAction(new ActionFadeIn(1.0f));
		}
		else
		{
			this.LabelRewardFlour.Visible = false;
			this.FlourSprite.Visible = false;
		}
		
		if (food > 0)
		{
			this.LabelRewardFood.Text = "x" + food;
			this.LabelRewardFood.AttachAction(new ActionFadeIn(1.0f));
			this.FoodSprite.AttachAction(new ActionFadeIn(1.0f));
		}
		else
		{
			this.LabelRewardFood.Visible = false;
			this.FoodSprite.Visible = false;
		}
		
		
		// Meowbux and the four treat types share one label and sprite, so only the first positive
		// amount in this order is shown. For example, 5 meowbux plus 2 blue treats displays only
		// x5 with the bux icon.
		if (meowbux > 0)
		{
			this.MeowbuxSprite.ReloadWithName(KMeowbuxImage);
			this.LabelRewardMeowbux.Text = "x" + meowbux;
			this.LabelRewardMeowbux.AttachAction(new ActionFadeIn(1.0f));
			this.MeowbuxSprite.AttachAction(new ActionFadeIn(1.0f));
		}
		else if(treat1Reward > 0)
		{
			this.MeowbuxSprite.ReloadWithName("icon_treat_blue");
			this.LabelRewardMeowbux.Text = "x" + treat1Reward;
			this.LabelRewardMeowbux.AttachAction(new ActionFadeIn(1.0f));
			this.MeowbuxSprite.AttachAction(new ActionFadeIn(1.0f));
		}
		else if(treat2Reward > 0)
		{
			this.MeowbuxSprite.ReloadWithName("icon_treat_purple");
			this.LabelRewardMeowbux.Text = "x" + treat2Reward;
			this.LabelRewardMeowbux.AttachAction(new ActionFadeIn(1.0f));
			this.MeowbuxSprite.AttachAction(new ActionFadeIn(1.0f));
		}
		else if(treat3Reward > 0)
		{
			this.MeowbuxSprite.ReloadWithName("icon_treat_red");
			this.LabelRewardMeowbux.Text = "x" + treat3Reward;
			this.LabelRewardMeowbux.AttachAction(new ActionFadeIn(1.0f));
			this.MeowbuxSprite.AttachAction(new ActionFadeIn(1.0f));
		}
		else if(treat4Reward > 0)
		{
			this.MeowbuxSprite.ReloadWithName("icon_treat_orange");
			this.LabelRewardMeowbux.Text = "x" + treat4Reward;
			this.LabelRewardMeowbux.AttachAction(new ActionFadeIn(1.0f));
			this.MeowbuxSprite.AttachAction(new ActionFadeIn(1.0f));
		}
		else
		{
			this.LabelRewardMeowbux.Visible = false;
			this.MeowbuxSprite.Visible = false;
		}

		// The bonus marker takes priority over the None label. None appears only when the bonus
		// and every other amount are zero.
		ViewRewardFlourBonus.Visible = false;
		None.Visible = false;

		if(bonusFlour > 0)
		{
			ViewRewardFlourBonus.Visible = true;
		}
		else if(food == 0 && meowbux == 0 && flour == 0 && treat1Reward == 0 && treat2Reward == 0 && treat3Reward == 0 && treat4Reward == 0)
		{
			None.Visible = true;
		}
	}

    BKKitten KittenAtIndex(int index)
    {
        BKTeam team = BFSingleton<BKPlayer>.Instance.CurrentBattle.PlayerTeam;

		BKKitten kitten = team.Kittens[index];

        return kitten;
    }

	/// <summary>
	/// Fills one kitten panel: it loads the large kitten image, starts the glow transparent, then
	/// sets up either the max-level text or the XP bar animation.
	/// </summary>
	void ConfigureRewardInformationOfKitten(BFUILabel label, BFUILabel xplabel, BFUIProgressBar progressBar,
	                                        BKSprite kittenBG, BKSprite kittenGlow, BKSprite kittenSprite,
	                                        BKKitten kitten, uint xp)
	{
		kittenSprite.ReloadWithName(kitten.Definition.LargeImageName);
		kittenGlow.Opacity = 0;
		
		// Max-level kittens show only the max-level text, with no bar and no XP label.
		if (kitten.IsMaxLevel)
		{
			progressBar.Visible = false;

			xplabel.Visible = false;

			label.Visible = true;
			label.Text = Language.Get("kBKMaxLevel");
		}
		else
		{
			{
				float xpNeeded = kitten.XpNeededForNextLevel;
				// XP already earned toward the next level plus this battle's gain. For example, 80
				// earned of 100 needed plus 30 gained gives 110, which takes the level-up branch.
				float xpGain = kitten.XpForNextLevel + xp;
				
				if (xpGain >= xpNeeded)
				{
					label.Visible = true;
					label.Opacity = 0;
					// Shows the level the kitten reaches, one above its current level.
					label.Text = string.Format(Language.Get("kBKCurrentLevel"), kitten.Level + 1);
					
					BFSingleton<BFSoundPlayer>.Instance.PlaySoundWithName("battle_xp_fill");
					// The glow fades in over one second, plays the level-up sound, then fades out
					// over one second.
					kittenGlow.AttachAction(new ActionSequence(
						new ActionFadeTo(1.0f, 1.0f),
						new BFActionCallBlock<BFSoundPlayer>(BFSingleton<BFSoundPlayer>.Instance, (sp) =>
						{
							sp.PlaySoundWithName("battle_level_up");
						}),
						new ActionFadeTo(0.0f, 1.0f)));
					label.AttachAction(new ActionFadeTo(1.0f, 1.0f));
					
					// Clamped so the bar stops at full; XP beyond the next level is not shown.
					xpGain = xpNeeded;
					
				}
				else
				{
					label.Visible = false;
				}
				
				// The bar starts at the current fraction and, after 0.5 seconds, animates to the
				// new one; in the example above, from 0.8 to 1.0.
				progressBar.CurrentProgress = kitten.XpForNextLevel / xpNeeded;
				
				kittenSprite.AttachAction(new ActionSequence(new ActionDelay(0.5f), new BFActionCallBlock<BFUIProgressBar>(progressBar, (p) =>
				{
					p.AnimateProgress(kitten.XpForNextLevel / xpNeeded, xpGain / xpNeeded);
				})));
			}
		}
	}
	
	/// <summary>
	/// Plays the close sound, then runs the base close.
	/// </summary>
	public override void Close()
	{
		BFSingleton<BFSoundPlayer>.Instance.PlaySoundWithName("btn_close");
		
		base.Close();
	}

	#endregion
	
	#region PRIVATE

	/// <summary>
	/// Opens the store at its meowbux section and records the event.
	/// </summary>
	void RemoveAds()
	{
		BFSingleton<BKScenesController>.Instance.OpenStore(BKStoreVC.BKStoreSection.kStoreSectionMeowbux);
		BKEventsTracker.Instance.PlayerRemovedAdsHelpingDevs ();
	}
	
	void ShareFacebook()
	{
		this.CheckInternetAndThenDo(() =>
        {

        });
	}

	void ShareTwitter()
	{
		this.CheckInternetAndThenDo(() =>
        {

        });
	}
	
	void TakeScreenshot()
	{
	}
	
	void CheckInternetAndThenDo(System.Action block)
	{
	}

	#endregion
}
