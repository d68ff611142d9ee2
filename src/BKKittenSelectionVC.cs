/*
 * Shows up to three team kittens in fixed slots, for choosing which one to deploy or feed in
 * battle. Start configures one slot per kitten in the current battle's player team and hides slots
 * 2 and 3 when the team is smaller. Configure subscribes an HP-changed action per kitten and
 * stores it in KittenHPChangedActions, so OnDestroy can unsubscribe it. Select and feed handlers
 * fetch the kitten by slot index and delegate to the battle controller.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class BKKittenSelectionVC : BFUIViewController
{
	/// <summary>
	/// Background sprite names: one for the slot of the kitten currently in play, one for the other
	/// slots.
	/// </summary>
	public const string KBKKittenActiveImage = "battle_popup_cat_active";
	public const string KBKKittenNotActiveImage = "battle_popup_cat_bg";

	public Button ButtonSelectKitten1;
	public Button ButtonSelectKitten2;
	public Button ButtonSelectKitten3;
	public Image ImageViewKitten1;
	public Image ImageViewKitten2;
	public Image ImageViewKitten3;
	
	public Image ImageViewKittenBG1;
	public Image ImageViewKittenBG2;
	public Image ImageViewKittenBG3;

	public Image ImageViewBread1;
	public Image ImageViewBread2;
	public Image ImageViewBread3;

	public Button ButtonFeedKitten1;
	public Button ButtonFeedKitten2;
	public Button ButtonFeedKitten3;

	public Text LabelLevelKitten1;
	public Text LabelLevelKitten2;
	public Text LabelLevelKitten3;

	public BFUIProgressBar ProgressBarKitten1;
	public BFUIProgressBar ProgressBarKitten2;
	public BFUIProgressBar ProgressBarKitten3;

	public Button ButtonClose;

	/// <summary>
	/// Created on first access; maps a kitten definition's code to the action subscribed for that
	/// kitten.
	/// </summary>
	private Dictionary<int, System.Action> _KittenHPChangedActions;
	private Dictionary<int, System.Action> KittenHPChangedActions
	{
		get
		{
			if (_KittenHPChangedActions == null)
			{
				_KittenHPChangedActions = new Dictionary<int, System.Action>();
			}
			return _KittenHPChangedActions;
		}
	}

	protected override void Start()
	{
		base.Start();

		// Close stays disabled unless the team's current kitten, not necessarily the slot 1
		// kitten, still has hit points.
		this.ButtonClose.interactable = false;

		BKTeam team = BFSingleton<BKPlayer>.Instance.CurrentBattle.PlayerTeam;
		BKKitten kitten = null;

		// Kitten 1
		if (team.Kittens.Count > 0)
		{
			kitten = team.Kittens[0];
			this.Configure(this.LabelLevelKitten1, this.ProgressBarKitten1, this.ImageViewKittenBG1, this.ImageViewKitten1, this.ImageViewBread1, this.ButtonFeedKitten1, this.ButtonSelectKitten1, kitten);
			if (team.CurrentKitten.HitPoints > 0)
			{
				this.ShowCloseButton();
			}
		}

		// Kitten 2
		if (team.Kittens.Count > 1)
		{
			kitten = team.Kittens[1];
			this.Configure(this.LabelLevelKitten2, this.ProgressBarKitten2, this.ImageViewKittenBG2, this.ImageViewKitten2, this.ImageViewBread2, this.ButtonFeedKitten2, this.ButtonSelectKitten2, kitten);
		}
		else
		{
			// Unused slots have every widget hidden, so their buttons cannot be tapped.
			this.LabelLevelKitten2.gameObject.SetActive(false);
			this.ProgressBarKitten2.gameObject.SetActive(false);
			this.ImageViewKittenBG2.gameObject.SetActive(false);
			this.ImageViewKitten2.gameObject.SetActive(false);
			this.ImageViewBread2.gameObject.SetActive(false);
			this.ButtonSelectKitten2.gameObject.SetActive(false);
			this.ButtonFeedKitten2.gameObject.SetActive(false);
		}

		// Kitten 3
		if (team.Kittens.Count > 2)
		{
			kitten = team.Kittens[2];
			this.Configure(this.LabelLevelKitten3, this.ProgressBarKitten3, this.ImageViewKittenBG3, this.ImageViewKitten3, this.ImageViewBread3, this.ButtonFeedKitten3, this.ButtonSelectKitten3, kitten);
		}
		else
		{
			this.LabelLevelKitten3.gameObject.SetActive(false);
			this.ProgressBarKitten3.gameObject.SetActive(false);
			this.ImageViewKittenBG3.gameObject.SetActive(false);
			this.ImageViewKitten3.gameObject.SetActive(false);
			this.ImageViewBread3.gameObject.SetActive(false);
			this.ButtonSelectKitten3.gameObject.SetActive(false);
			this.ButtonFeedKitten3.gameObject.SetActive(false);
		}
	}

	public void OnDestroy()
	{
		BKTeam team = BFSingleton<BKPlayer>.Instance.CurrentBattle.PlayerTeam;
		foreach (BKKitten kitten in team.Kittens)
		{
			// Removes the same delegate Configure added, looked up by the same definition code.
			kitten.OnHPChanged -= this.KittenHPChangedActions[(int)kitten.Definition.Code];
		}
	}

	private BKKitten KittenAtIndex(int index)
	{
		BKTeam team = BFSingleton<BKPlayer>.Instance.CurrentBattle.PlayerTeam;
		// The index is the slot number minus one, read from the current battle's team at call
		// time.
		return team.Kittens[index];
	}

	private void Configure(Text label, BFUIProgressBar progressView, Image imageBGView, Image imageView, Image breadView, Button feedButton, Button selectButton, BKKitten kitten)
	{
		label.text = Language.Get("kLevelAbreviation") + kitten.Level.ToString();

		// Held as a float so the ratio is a fractional division: 45 HP of 60 gives 0.75.
		float maxHitPoints = kitten.MaxHitPoints;
		progressView.CurrentProgress = kitten.HitPoints / maxHitPoints;

		// Re-run on every HP change: a kitten with 0 HP cannot be selected, and one at full HP
		// cannot be fed.
		System.Action action = ()=>{
			progressView.CurrentProgress = kitten.HitPoints / maxHitPoints;
			selectButton.interactable = kitten.HitPoints != 0;
			feedButton.interactable = kitten.HitPoints < maxHitPoints;
		};
		kitten.OnHPChanged += action;
		// Stored so OnDestroy can unsubscribe this same delegate.
		KittenHPChangedActions[(int)kitten.Definition.Code] = action;

		//Showing/Hiding equipped bread
		if (kitten.EquippedBread != null)
		{
			BFImageSpriteLoader loader = breadView.GetComponent<BFImageSpriteLoader>();
			loader.AssetName = kitten.EquippedBreadImageName;
			loader.ReloadAsset();

			BKKittenDef definition = kitten.Definition;
			// The bread overlay is placed at the kitten definition's BreadX/BreadY local offset.
			breadView.rectTransform.localPosition = new Vector2(definition.BreadX, definition.BreadY);
		}
		else
		{
			breadView.gameObject.SetActive(false);
		}

		//Loading the image
		BFImageSpriteLoader spriteLoader = imageView.GetComponent<BFImageSpriteLoader>();
		spriteLoader.AssetName = kitten.Definition.LargeImageName;
		spriteLoader.ReloadAsset();

		// These initial button states match what the HP action above sets on later changes.
		feedButton.interactable = kitten.HitPoints < kitten.MaxHitPoints;
		selectButton.interactable = kitten.HitPoints != 0;

		BKTeam team = BFSingleton<BKPlayer>.Instance.CurrentBattle.PlayerTeam;
		BFImageSpriteLoader bgImageLoader = imageBGView.GetComponent<BFImageSpriteLoader>();
		// The slot of the kitten currently in play gets the active background.
		if (team.CurrentKitten == kitten)
		{
			bgImageLoader.AssetName = KBKKittenActiveImage;
		}
		else
		{
			bgImageLoader.AssetName = KBKKittenNotActiveImage;
		}
		bgImageLoader.ReloadAsset();
	}

	public void Cancel()
	{
		// Restores the player's cat HUD, then cancels through the battle controller and closes.
		BFSingleton<BKScenesController>.Instance.BattleLayer.ShowPlayerCatHud();
		BFSingleton<BKBattleController>.Instance.Cancel();
		Close();
	}

	public void Kitten1Selected()
	{
		BFSingleton<BKBattleController>.Instance.DeployKitten(KittenAtIndex(0));
		Close();
	}

	public void Kitten2Selected()
	{
		BFSingleton<BKBattleController>.Instance.DeployKitten(KittenAtIndex(1));
		Close();
	}

	public void Kitten3Selected()
	{
		BFSingleton<BKBattleController>.Instance.DeployKitten(KittenAtIndex(2));
		Close();
	}

	public void ShowCloseButton()
	{
		this.ButtonClose.interactable = true;
	}

	public override void Close()
	{
		// Every close path, including selecting a kitten and cancelling, plays this sound.
		BFSingleton<BFSoundPlayer>.Instance.PlaySoundWithName("btn_close");

		base.Close();
	}

	//bread 1
	public void FeedKitten1()
	{
		// Feeding leaves the view open; if the kitten's HP changes, the action registered in
		// Configure updates its bar and buttons.
		BFSingleton<BFSoundPlayer>.Instance.PlaySoundWithName("battle_heal");
		BFSingleton<BKBattleController>.Instance.FeedKitten(KittenAtIndex(0));
	}

	//bread 2
	public void FeedKitten2()
	{
		BFSingleton<BFSoundPlayer>.Instance.PlaySoundWithName("battle_heal");
		BFSingleton<BKBattleController>.Instance.FeedKitten(KittenAtIndex(1));
	}

	//bread 3
	public void FeedKitten3()
	{
		BFSingleton<BFSoundPlayer>.Instance.PlaySoundWithName("battle_heal");
		BFSingleton<BKBattleController>.Instance.FeedKitten(KittenAtIndex(2));
	}
}
