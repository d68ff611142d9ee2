/*
 * Shows the bakery's bread definitions in rows of four beside a details panel for one selected
 * definition, with an optional equip flow. Start sets the table's data source and calls
 * UpdateView. UpdateView switches buttons and panels between the empty and filled states, selects
 * the first definition and reloads the table. The table then calls the ITableViewDataSource
 * methods, which page definitions through BreadsAtRow. Cell taps, UpdateSelectedBread and Ok share
 * SelectedBread and SelectedBreadCell.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

using Tacticsoft;

public class BKInventoryVC : BFUIViewController, ITableViewDataSource
{
	[SerializeField]
	private Image FramesBG;

	[SerializeField]
	private Image EmptyInventoryBG;

	[SerializeField]
	private BKSprite BreadIcon;

	[SerializeField]
	private BKSprite[] Stars;

	[SerializeField]
	private Text BreadName;

	[SerializeField]
	private Text BreadDescription;

	[SerializeField]
	private Text BreadQuantityValue;

	[SerializeField]
	private Text BreadQuantityMarker;

	[SerializeField]
	private Button CloseButton;

	[SerializeField]
	private Button OkButton;

	[SerializeField]
	private Button BakeryButton;

	[SerializeField]
	private Button EquipButton;

	[SerializeField]
	private TableView BreadsTableView;

	/// <summary>
	/// Only used to give each new cell a unique name suffix: the third cell built becomes
	/// BKInventoryBreadsCell_3.
	/// </summary>
	private int NumInstancesCreated = 0;

	/// <summary>
	/// Definition shown in the details panel and passed to EquipBlock by Ok; null when the bakery
	/// has no definitions.
	/// </summary>
	private BKBreadDef SelectedBread;
	/// <summary>
	/// Cell whose highlight marks SelectedBread, so the next tap can clear it.
	/// </summary>
	private BKInventoryBreadsCell SelectedBreadCell;
	/// <summary>
	/// When non-null at UpdateView, the view shows Equip and Close instead of Ok.
	/// </summary>
	public Action<BKBreadDef> EquipBlock;

	protected override void Start()
	{
		base.Start();

		// The data source must be in place before UpdateView, whose last step reloads the table.
		this.BreadsTableView.dataSource = this;
		this.UpdateView();
	}

	public void Ok()
	{
		if (EquipBlock != null && SelectedBread != null)
		{
			EquipBlock(SelectedBread);
		}
		this.Close();
	}

	public void OpenBakery()
	{
		if (!BFSingleton<BFViewManager>.Instance.IsDisplayingViewControllerType(typeof(BKBakeryVC)))
		{
			BFSingleton<BFSoundPlayer>.Instance.SaveCurrentBGMusic();

			// Runs when the bakery flow calls back: restores the music saved above, refreshes the
			// view, and closes the inventory if the bakery still holds no breads.
			BFSingleton<BKScenesController>.Instance.OpenBakery(()=>{
				BFSingleton<BFSoundPlayer>.Instance.PlaySavedSong();

                UpdateView();
                bool empty = BFSingleton<BKPlayer>.Instance.Bakery.BreadsArray.Count == 0;
                if (empty) {
        			this.Close();
                }
			});
		}
	}

	private void UpdateView()
	{
        // The empty-inventory branch below can override this button set.
        if (EquipBlock != null) {
            EquipButton.gameObject.SetActive(true);
            CloseButton.gameObject.SetActive(true);
            OkButton.gameObject.SetActive(false);
        }
        else {
            EquipButton.gameObject.SetActive(false);
            CloseButton.gameObject.SetActive(false);
            OkButton.gameObject.SetActive(true);
        }

        bool empty = BFSingleton<BKPlayer>.Instance.Bakery.BreadsArray.Count == 0;
        // With no breads, only Ok stays usable, and the bakery shortcut appears only in equip
        // mode.
        if (empty) {
            foreach (BKSprite star in Stars)
            {
                star.Visible = false;
            }
            BakeryButton.gameObject.SetActive(EquipBlock != null);
            OkButton.gameObject.SetActive(true);
            OkButton.enabled = true;
            EquipButton.gameObject.SetActive(false);
            CloseButton.gameObject.SetActive(false);
            EmptyInventoryBG.gameObject.SetActive(true);
            FramesBG.gameObject.SetActive(false);
            BreadName.gameObject.SetActive(false);
            BreadDescription.gameObject.SetActive(false);
            BreadQuantityValue.gameObject.SetActive(false);
            BreadQuantityMarker.gameObject.SetActive(false);
        }
        else {
            BakeryButton.gameObject.SetActive(false);
            EmptyInventoryBG.gameObject.SetActive(false);
            FramesBG.gameObject.SetActive(true);
            BreadName.gameObject.SetActive(true);
            BreadDescription.gameObject.SetActive(true);
            BreadQuantityValue.gameObject.SetActive(true);
            BreadQuantityMarker.gameObject.SetActive(true);
        }
		List<BKBreadDef> breadDefinitions = BFSingleton<BKPlayer>.Instance.Bakery.BreadDefinitions;

		// Each refresh resets the selection to the first definition. With an empty list,
		// UpdateSelectedBread hides the name, description and quantity again.
		SelectedBread = breadDefinitions.Count > 0 ? breadDefinitions[0] : null;
		this.UpdateSelectedBread();

		BreadsTableView.ReloadData();
	}

	private void UpdateSelectedBread()
	{
		// BreadQuantityMarker is not touched here and keeps the state UpdateView gave it.
		bool hasDefinition = !(SelectedBread == null);

		BreadIcon.Visible = hasDefinition;
		BreadQuantityValue.gameObject.SetActive(hasDefinition);
		BreadDescription.gameObject.SetActive(hasDefinition);
		BreadName.gameObject.SetActive(hasDefinition);

		if (hasDefinition)
		{
			BreadIcon.ReloadWithName(SelectedBread.RecipeBreadImageName);
			BreadQuantityValue.text = BFSingleton<BKPlayer>.Instance.Bakery.CountBreadsWithDefinition(SelectedBread).ToString();
			BreadDescription.text = SelectedBread.EffectDescription;
			BreadName.text = SelectedBread.Name;

			// Stars fill left to right up to the bread's level: with Level 2 and three stars, the
			// loop gives filled, filled, empty.
			uint starCounter = 1;
			uint breadStars = SelectedBread.Level;
			foreach (BKSprite star in Stars)
			{
				star.Visible = true;
				if (starCounter <= breadStars)
				{
					star.ReloadWithName("recipe_bread_star");
				} else
				{
					star.ReloadWithName("recipe_bread_star_empty");
				}
				starCounter++;
			}
		}
	}

	private List<BKBreadDef> BreadsAtRow(int row)
	{
		// With 10 definitions, row 2 starts at index 8 and takes Min(10 - 8, 4) = 2 entries.
		int startIndex = row * 4;
		int count = Mathf.Min(BFSingleton<BKPlayer>.Instance.Bakery.BreadDefinitions.Count - startIndex, 4);
		List<BKBreadDef> breadsInRow = BFSingleton<BKPlayer>.Instance.Bakery.BreadDefinitions.GetRange(startIndex, count);
		return breadsInRow;
	}

	#region ITableViewDataSource implementation

	public int GetNumberOfRowsForTableView(TableView tableView)
	{
		uint bakeryItems = BFSingleton<BKPlayer>.Instance.Bakery.CountBreadsByDefinition();
		// This rounds the division up: 10 gives 10 / 4 = 2, plus one for the remainder, so 3 rows.
		// A count of 0 gives 0 rows.
		int totalRows = (int)bakeryItems / 4;

		if (bakeryItems % 4 > 0)
		{
			totalRows++;
		}

		return totalRows;
	}

	public float GetHeightForRowInTableView(TableView tableView, int row)
	{
		return 55;
	}

	public TableViewCell GetCellForRowInTableView(TableView tableView, int row)
	{
		// Pooled cells are reused; only a newly built cell gets the selection callback, so each
		// cell instance has it attached once.
		BKInventoryBreadsCell cell = tableView.GetReusableCell("BKInventoryBreadsCell") as BKInventoryBreadsCell;
		if (cell == null)
		{
			GameObject prefab = (GameObject)Resources.Load("BKInventoryBreadsCell", typeof(GameObject));
			cell = ((GameObject)GameObject.Instantiate(prefab)).GetComponent<BKInventoryBreadsCell>();
			cell.name = "BKInventoryBreadsCell_" + (++NumInstancesCreated);
			// On a tap, the cell's definition becomes the selection and the details refresh. The
			// highlight then moves from the previous cell to this one.
			cell.SetSelectionBlock((breadDef)=>{
				this.SelectedBread = breadDef;
				this.UpdateSelectedBread();

				if (SelectedBreadCell != null)
				{
					SelectedBreadCell.SetSelectedBread(null);
				}
				SelectedBreadCell = cell;
				SelectedBreadCell.SetSelectedBread(breadDef);
			});
		}

		List<BKBreadDef> breadDefinitions = BreadsAtRow(row);
		cell.UpdateWithBreads(breadDefinitions);
		// A cell that now shows the selected definition is re-highlighted and recorded, so the
		// highlight follows the selection as rows are rebuilt.
		if (breadDefinitions.Contains(SelectedBread))
		{
			cell.SetSelectedBread(SelectedBread);
			SelectedBreadCell = cell;
		}

		return cell;
	}
		
	#endregion
}
