/*
 * Drives the bakery screen: a table of the player's ovens whose cells report taps back through
 * AddOven and CookOn. CookOn picks an action from the oven's state. The actions that spend money
 * run inside confirmation popups, which check MeowBux before unlocking or speeding up and then
 * reload the table so the cells redraw. Start loads the oven list before assigning this as the
 * table's data source, so rows are only requested once Ovens is set.
 */
using UnityEngine;
using System.Collections.Generic;
using Tacticsoft;
using System;

public class BKBakeryVC : BFUIViewController, IBKBakeryOvenCellDelegate, ITableViewDataSource  {

	private List<BKOven> Ovens;

	public Transform FirstOvenTransform { get; private set; }

	/// <summary>
	/// A point 50 units below the row-0 cell. FirstOvenTransform stays null until that cell has
	/// been built.
	/// </summary>
	public Vector2 HurryFirstOvenPosition { 
		get {
			return new Vector2(FirstOvenTransform.position.x, FirstOvenTransform.position.y - 50f);
		}
	}


	[SerializeField]
	private TableView OvensTableView;
	[SerializeField]
	private BKBakeryOvenCell CellPrefab;

	protected override void Start () {

		base.Start();
		BuildPlayerHud();

		Ovens = BFSingleton<BKPlayer>.Instance.Bakery.Ovens;
		OvensTableView.dataSource = this;

		BFSingleton<BFSoundPlayer>.Instance.PlayMusicWithName("bakery");
		BFSingleton<BKTutorial>.Instance.ProcessEvent(BKTutorial.BKTutorialEvent.BKTutorialEvent_enterBakery);
	}

	private void BuildPlayerHud() {
		GameObject hudPrefab = (GameObject)Resources.Load("BKPlayerHud", typeof(GameObject));
		GameObject hudObject = (GameObject)GameObject.Instantiate(hudPrefab);
		Canvas canvasWrapper  = this.gameObject.GetComponent<Canvas>();
		// SetParent keeps the world transform, so the local position and scale are reset
		// afterwards. Zero offsets make the HUD's edges match its anchors.
		hudObject.transform.SetParent(canvasWrapper.transform);

		RectTransform hudRT = hudObject.GetComponent<RectTransform>();
		hudRT.localPosition = new Vector3(0, 0, 0);
		hudRT.localScale = new Vector3(1,1,1);
		hudRT.offsetMax = Vector2.zero;
		hudRT.offsetMin = Vector2.zero;

	}
		
	public void AddOven() {
		BFDebug.Trace();

		// The cost is checked when the popup invokes this action. If MeowBux falls short, the
		// need-more-MeowBux popup is shown instead of unlocking.
		Action unlockOven = () => {
			if (BFSingleton<BKPlayer>.Instance.UnlockOvenCost > BFSingleton<BKPlayer>.Instance.MeowBux) {
				BFSingleton<BKScenesController>.Instance.ShowNeedMoreMeowBuxPopup(null, null);
			}
			else {
				BFSingleton<BKPlayer>.Instance.UnlockOven();
				OvensTableView.ReloadData();
				BFSingleton<BKAchievements>.Instance.ProcessEvent("OvenPurchased");
			}
		};

			BFSingleton<BKScenesController>.Instance.ShowOkCancelPopup(Language.Get("kAddOvenTitle"), 
				string.Format(Language.Get("kAddOvenText"), BFSingleton<BKPlayer>.Instance.UnlockOvenCost),
				unlockOven, null, null, null);
	}



	public void CookOn(BKOven oven) {
		BFDebug.Trace();

		// Locked ovens are ignored. An unlocked oven opens the speed-up offer while baking,
		// collects when done, or opens the recipe book when empty, and the table reloads after any
		// of these.
		if (oven.Unlocked) {
			if (oven.CurrentRecipe != null) {
				if (oven.TimeLeft > 0) {
					ShowSpeedupWithOven(oven);
				}
				else {
					CollectWithOven(oven);
				}
			}
			else {
				OpenRecipeBookWithOven(oven);
			}

			OvensTableView.ReloadData();
		}
	}


	private void ShowSpeedupWithOven(BKOven oven) {
        Action speedUpAndCollect = () => {
            // Uses the same cost check as unlocking. After SpeedUp, the bread is collected right
            // away.
            if (oven.SpeedUpCost > BFSingleton<BKPlayer>.Instance.MeowBux) {
                BFSingleton<BKScenesController>.Instance.ShowNeedMoreMeowBuxPopup(null, null);
            }
            else {
                oven.SpeedUp();
                CollectWithOven(oven);
                OvensTableView.ReloadData();
                BFSingleton<BKAchievements>.Instance.ProcessEvent("SpeedUpBaking");
				BFMonobehaviorSingleton<BKEventsTracker>.Instance.PlayerSpeededUpOven();
            }
            return;
        };
			BFSingleton<BKScenesController>.Instance.ShowOkCancelPopup(Language.Get("kSpeedBakingTitle"), 
				string.Format(Language.Get("kSpeedBakingText"), oven.SpeedUpCost),
				speedUpAndCollect, null, null, null);
	}

	private void CollectWithOven(BKOven oven) {
		// The tutorial event is raised from the recipe type before the bakery collects from the
		// oven.
		if (oven.CurrentRecipe.Type.Equals("BKCaptureBread")) {
			BFSingleton<BKTutorial>.Instance.ProcessEvent(BKTutorial.BKTutorialEvent.BKTutorialEvent_firstCaptureBreadBaked);
		}

		BFSingleton<BFSoundPlayer>.Instance.PlaySoundWithName("bakery_complete");
		BFSingleton<BKPlayer>.Instance.Bakery.CollectWithOven(oven);
	}

	private void OpenRecipeBookWithOven(BKOven oven) {
        Action refreshAction = () => {
            OvensTableView.ReloadData();
            return;
        };
			BFSingleton<BKScenesController>.Instance.OpenRecipeBook(oven, refreshAction, null);
	}

	public void OpenRecipes() {
		BFDebug.Trace();

		// A null oven opens the recipe book without a target oven.
		OpenRecipeBookWithOven(null);
	}

	public void OpenStock() {
		BFDebug.Trace();

		BFSingleton<BKScenesController>.Instance.OpenInventoryWithEquipBlock(null);
	}

	public override void Close() {
		BFSingleton<BFSoundPlayer>.Instance.PlaySoundWithName("btn_close");
		base.Close();
	}

	#region Table

	public int GetNumberOfRowsForTableView(TableView tableView)
	{
		return Ovens.Count; 
	}

	public float GetHeightForRowInTableView(TableView tableView, int row)
	{
		return 174f; 
	}
	
	public TableViewCell GetCellForRowInTableView(TableView tableView, int row)
	{
		// Reused cells already carry the Delegate set when they were created, so it is assigned
		// only on new instances.
		BKBakeryOvenCell cell = tableView.GetReusableCell( CellPrefab.reuseIdentifier ) as  BKBakeryOvenCell;
		if( cell == null )
		{
			cell = (BKBakeryOvenCell)GameObject.Instantiate( CellPrefab );
			cell.Delegate = this;
		}
		
		cell.UpdateWithOven(this.Ovens[row]);

		// Cells are recycled, so FirstOvenTransform points at whichever cell last displayed row 0.
		if (row == 0) {
			FirstOvenTransform = cell.transform;
		}

		return cell;
	}


	#endregion
}
