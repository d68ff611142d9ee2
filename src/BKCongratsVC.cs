/*
 * Shows a congratulations screen for a beaten region. It plays a sound, shows the baker matching
 * the player's gender, and lists every bread recipe whose UnlockAfterRegion equals Region. The
 * list is fed to the TableView through the data source methods. Region must be assigned before
 * Start runs.
 */
using System.Collections.Generic;
using UnityEngine;

public class BKCongratsCell : Tacticsoft.TableViewCell
{
	[SerializeField]
	private BFUILabel Name;

	[SerializeField]
	private BKSprite Icon;

	[SerializeField]
	private BKSprite Star1;

	[SerializeField]
	private BKSprite Star2;

	[SerializeField]
	private BKSprite Star3;

	[SerializeField]
	private BKSprite Star4;

	public void UpdateWithRecipe(BKBreadDef recipe)
	{
		Name.Text = recipe.Name;
		string star = "recipe_bread_star";
		string starEmpty = "recipe_bread_star_empty";
		// Star n is filled when Level is above n - 1. Level 2 gives two filled stars and two empty
		// ones.
		Star1.ReloadWithName(recipe.Level > 0 ? star : starEmpty);
		Star2.ReloadWithName(recipe.Level > 1 ? star : starEmpty);
		Star3.ReloadWithName(recipe.Level > 2 ? star : starEmpty);
		Star4.ReloadWithName(recipe.Level > 3 ? star : starEmpty);
		Icon.ReloadWithName(recipe.RecipeBreadImageName);
	}
}

public class BKCongratsVC : BFUIViewController, Tacticsoft.ITableViewDataSource
{
	[SerializeField]
	private Tacticsoft.TableView TableView;

	[SerializeField]
	private BKCongratsCell CellPrefab;

	[SerializeField]
	private BKSprite BakerSprite;

	[SerializeField]
	private BFUILabel Subtitle;
	
	private List<BKBreadDef> Recipes;
	public BKRegionDef Region;
	
	protected override void Start()
	{
		base.Start();

		BFSingleton<BFSoundPlayer>.Instance.PlaySoundWithName("battle_congrats");

		TableView.dataSource = this;

		string bakerImageName = BFSingleton<BKPlayer>.Instance.Gender == BKPlayer.BKGender.KBKGender_male ? "baker_male_lg" : "baker_female_lg";
		BakerSprite.ReloadWithName(bakerImageName);

		Recipes = new List<BKBreadDef>();
		foreach(BKBreadDef def in BFGameObjectDef.AllDefinitions<BKBreadDef>())
		{
			// Recipes with no unlock region are skipped before the comparison.
			if(def.UnlockAfterRegion != null && def.UnlockAfterRegion.Equals(Region))
			{
				Recipes.Add(def);
			}
		}

		Subtitle.Text = string.Format(Language.Get("kYouBeat"), Region.Name);
		BFMonobehaviorSingleton<BKEventsTracker>.Instance.PlayerUnlockedRegion(Region);
	}

	/// <summary>
	/// Closing the screen also logs an event with UniRate.
	/// </summary>
	public override void Close()
	{
		base.Close();

		UniRate.Instance.LogEvent(true);
	}

	// datasource

	public int GetNumberOfRowsForTableView(Tacticsoft.TableView tableView)
	{
		return Recipes.Count;
	}

	public float GetHeightForRowInTableView(Tacticsoft.TableView tableView, int row)
	{
		// Every row has the same height, taken from the prefab's RectTransform.
		return (CellPrefab.transform as RectTransform).rect.height;
	}

	public Tacticsoft.TableViewCell GetCellForRowInTableView(Tacticsoft.TableView tableView, int row)
	{
		// A recycled cell is used when the table has one, and a new cell is instantiated
		// otherwise.
		var cell = tableView.GetReusableCell(CellPrefab.reuseIdentifier) as BKCongratsCell;

		if (cell == null)
		{
            cell = Instantiate(CellPrefab) as BKCongratsCell;
		}

		cell.UpdateWithRecipe(Recipes[row]);

		return cell;
	}
}
