/*
 * Shows all bread recipes as a filterable list, four per page, on four BKRecipeView cards.
 * ReloadRecipesWithType rebuilds, sorts and filters the Recipes list and highlights the matching
 * tab, then GoToCurrentPage fills the cards for CurrentPage. Each filter button reloads and goes
 * back to page 0, and Next and Prev move through the pages within bounds. Start links the cards to
 * this controller, then loads with CurrentFilter, which is null on first open, so every recipe is
 * shown.
 */
using UnityEngine;
using UnityEngine.UI;
using coa4u;
using System.Collections.Generic;

public class BKRecipesBookVC : BFUIViewController
{
	/// <summary>
	/// Filter keys compared with BKBreadDef.Type; each filter method passes one of them, and
	/// FilterAll passes null.
	/// </summary>
	public const string KBKStealHPPU = "BKStealHPPU";
	public const string KBKCritBoostPU = "BKCritBoostPU";
	public const string KBKStatsBoostPU = "BKStatsBoostPU";
	public const string KBKCaptureBoostPU = "BKCaptureBoostPU";
	public const string KBKMaxHPBoostPU = "BKMaxHPBoostPU";
	public const string KBKDamageBoostPU = "BKDamageBoostPU";

    /// <summary>
    /// Tab sprite names: the selected tab gets the down image and all others get the plain one.
    /// </summary>
    public const string KBtnTabImage = "popup_book_tab";
    public const string KBtnTabDownImage = "popup_book_tab_down";

    /// <summary>
    /// Write-only: passes the oven to all four cards, so any recipe cooked from this book goes into
    /// that oven.
    /// </summary>
    public BKOven Oven {
        set {
            this.Recipe1View.Oven = value;
            this.Recipe2View.Oven = value;
            this.Recipe3View.Oven = value;
            this.Recipe4View.Oven = value;
        }
    }

	/// <summary>
	/// Order matters: cards need ParentVC before they can close the book, and Recipes must be
	/// filled before GoToCurrentPage indexes into it.
	/// </summary>
	protected override void Start() {
        base.Start();
        this.Recipe1View.ParentVC = this;
        this.Recipe2View.ParentVC = this;
        this.Recipe3View.ParentVC = this;
        this.Recipe4View.ParentVC = this;
        this.ReloadData();
        this.GoToCurrentPage();
        BFSingleton<BKTutorial>.Instance.ProcessEvent(BKTutorial.BKTutorialEvent.BKTutorialEvent_enterRecipesBook);
	}

    /// <summary>
    /// Gives the position of the first card's cost text; the book itself never reads it.
    /// </summary>
    public Transform Recipe1Transform {
        get {
            return this.Recipe1View.CostValue.transform;
        }
    }

    /// <summary>
    /// The last page index is (Count - 1) / 4 in integer division: 9 recipes give 2, so pages 0 to
    /// 2, while 8 recipes give 1.
    /// </summary>
    public void Next() {
        if (this.CurrentPage < (this.Recipes.Count - 1) / 4) {
            CurrentPage++;
            this.GoToCurrentPage();
        }
    }
    
    public void Prev() {
        if (this.CurrentPage > 0) {
            CurrentPage--;
            this.GoToCurrentPage();
        }
    }


    /// <summary>
    /// Every filter resets to page 0, because the new list may have fewer pages than the current
    /// page number.
    /// </summary>
    public void FilterCapture() {
        this.ReloadRecipesWithType(KBKCaptureBoostPU);
        this.CurrentPage = 0;
        this.GoToCurrentPage();
    }
    public void FilterAttack() {
        this.ReloadRecipesWithType(KBKDamageBoostPU);
        this.CurrentPage = 0;
        this.GoToCurrentPage();
    }
    public void FilterHealth() {
        this.ReloadRecipesWithType(KBKMaxHPBoostPU);
        this.CurrentPage = 0;
        this.GoToCurrentPage();
    }
    public void FilterCritical() {
        this.ReloadRecipesWithType(KBKCritBoostPU);
        this.CurrentPage = 0;
        this.GoToCurrentPage();
    }
    public void FilterLeech() {
        this.ReloadRecipesWithType(KBKStealHPPU);
        this.CurrentPage = 0;
        this.GoToCurrentPage();
    }
    public void FilterLuck() {
        this.ReloadRecipesWithType(KBKStatsBoostPU);
        this.CurrentPage = 0;
        this.GoToCurrentPage();
    }
    public void FilterAll() {
        this.ReloadRecipesWithType(null);
        this.CurrentPage = 0;
        this.GoToCurrentPage();
    }
	
    /// <summary>
    /// Each shortcut opens the store at a fixed section and stays on this book.
    /// </summary>
    public void OpenStoreForFood() {
        BFSingleton<BKScenesController>.Instance.OpenStore(BKStoreVC.BKStoreSection.kStoreSectionFood, null, null);
    }
    
    public void OpenStoreForMeowBux() {
        BFSingleton<BKScenesController>.Instance.OpenStore(BKStoreVC.BKStoreSection.kStoreSectionMeowbux, null, null);
    }
    
    public void OpenStoreForFlour() {
        BFSingleton<BKScenesController>.Instance.OpenStore(BKStoreVC.BKStoreSection.kStoreSectionFlour, null, null);
    }
    
    public void OpenStoreForBread() {
        BFSingleton<BKScenesController>.Instance.OpenStore(BKStoreVC.BKStoreSection.kStoreSectionCaptureBread, null, null);
    }
        
	/// <summary>
	/// Sets CurrentFilter, updates the tab images, then replaces Recipes with the sorted
	/// definitions that match type; a null type keeps them all.
	/// </summary>
	private void ReloadRecipesWithType(string type) {
        this.CurrentFilter = type;
        // The !isAll guards keep Equals from being called on a null type.
        bool isAll = (type == null);
        bool isStealHP = (!isAll) && (type.Equals(BKRecipesBookVC.KBKStealHPPU));
        bool isCrit = (!isAll) && (type.Equals(BKRecipesBookVC.KBKCritBoostPU));
        bool isStats = (!isAll) && (type.Equals(BKRecipesBookVC.KBKStatsBoostPU));
        bool isCapture = (!isAll) && (type.Equals(BKRecipesBookVC.KBKCaptureBoostPU));
        bool isMaxHp = (!isAll) && (type.Equals(BKRecipesBookVC.KBKMaxHPBoostPU));
        bool isDamage = (!isAll) && (type.Equals(BKRecipesBookVC.KBKDamageBoostPU));
		
        // Only the tab whose flag is true gets the down image; a null type highlights ButtonAll.
        this.ButtonAll.ReloadWithName(isAll ? BKRecipesBookVC.KBtnTabDownImage : BKRecipesBookVC.KBtnTabImage);
        this.ButtonCapture.ReloadWithName(isCapture ? BKRecipesBookVC.KBtnTabDownImage : BKRecipesBookVC.KBtnTabImage);
        this.ButtonAttack.ReloadWithName(isDamage ? BKRecipesBookVC.KBtnTabDownImage : BKRecipesBookVC.KBtnTabImage);
        this.ButtonHealth.ReloadWithName(isMaxHp ? BKRecipesBookVC.KBtnTabDownImage : BKRecipesBookVC.KBtnTabImage);
        this.ButtonCritical.ReloadWithName(isCrit ? BKRecipesBookVC.KBtnTabDownImage : BKRecipesBookVC.KBtnTabImage);
        this.ButtonLeech.ReloadWithName(isStealHP ? BKRecipesBookVC.KBtnTabDownImage : BKRecipesBookVC.KBtnTabImage);
        this.ButtonLuck.ReloadWithName(isStats ? BKRecipesBookVC.KBtnTabDownImage : BKRecipesBookVC.KBtnTabImage);
		
		// The list is rebuilt from every definition each time, so applying one filter after
		// another never narrows an already filtered list.
		this.Recipes.Clear();
        this.Recipes.AddRange(BFGameObjectDef.AllDefinitions<BKBreadDef>());
		BKPlayer player = BFSingleton<BKPlayer>.Instance;
        // Order: unlocked recipes come before locked ones, then a BKCaptureBread comes before a
        // recipe of a different type, then lower Code comes first. For example, an unlocked recipe
        // with Code 9 comes before a locked one with Code 1.
        this.Recipes.Sort(delegate(BKBreadDef b1, BKBreadDef b2) {
			bool typesAreEqual = b1.Type.Equals(b2.Type);
			bool unlocked1 = player.Bakery.HasUnlocked(b1);
			bool unlocked2 = player.Bakery.HasUnlocked(b2);
			if (unlocked1 && !unlocked2) {
				return -1;
			} else if (unlocked2 && !unlocked1) {
				return 1;
			}
			if (!typesAreEqual && (b1.Type.Equals("BKCaptureBread"))) {
				return -1;
			}
			if (!typesAreEqual && (b2.Type.Equals("BKCaptureBread"))) {
				return 1;
			}
			return b1.Code.CompareTo(b2.Code);
		});
		
		// Keeps recipes whose Type equals the filter, and for the capture filter also keeps those
		// of type BKCaptureBread; FindAll keeps the sorted order.
		if (type != null) {
            this.Recipes = this.Recipes.FindAll((BKBreadDef breadDef) => {
				if (breadDef.Type.Equals(type)) {
					return true;
				}
                if (isCapture && breadDef.Type.Equals("BKCaptureBread")) {
					return true;
				}
				return false;
			});
		}
	}
	
	/// <summary>
	/// Reapplies the stored filter without changing CurrentPage.
	/// </summary>
	private void ReloadData() {
        this.ReloadRecipesWithType(this.CurrentFilter);
	}
	
	/// <summary>
	/// The first card always shows index CurrentPage * 4, and cards two to four are hidden when
	/// their index is past the end. For example, 6 recipes on page 1 show indices 4 and 5 and hide
	/// the last two cards.
	/// </summary>
	private void GoToCurrentPage() {
        this.Recipe1View.UpdateWithRecipe(this.Recipes[this.CurrentPage * 4]);
        if (1 + CurrentPage * 4 < this.Recipes.Count) {
            this.Recipe2View.gameObject.SetActive(true);
            this.Recipe2View.UpdateWithRecipe(this.Recipes[1 + CurrentPage * 4]);
		} else {
            this.Recipe2View.gameObject.SetActive(false);
		}
		
        if (2 + CurrentPage * 4 < this.Recipes.Count) {
            this.Recipe3View.gameObject.SetActive(true);
            this.Recipe3View.UpdateWithRecipe(this.Recipes[2 + CurrentPage * 4]);
            
		} else {
            this.Recipe3View.gameObject.SetActive(false);
		}
		
        if (3 + this.CurrentPage * 4 < this.Recipes.Count) {            
            this.Recipe4View.gameObject.SetActive(true);
            this.Recipe4View.UpdateWithRecipe(this.Recipes[3 + this.CurrentPage * 4]);
		} else {            
            this.Recipe4View.gameObject.SetActive(false);
		}
		
        // Uses the same bounds as Next and Prev, so the buttons are disabled exactly when those
        // calls would do nothing.
        this.NextButton.interactable = (this.CurrentPage < (this.Recipes.Count - 1) / 4);
        this.PrevButton.interactable = (this.CurrentPage > 0);
	}
	
	[SerializeField] private Button NextButton;
	[SerializeField] private Button PrevButton;
	[SerializeField] private BKRecipeView Recipe1View;
	[SerializeField] private BKRecipeView Recipe2View;
	[SerializeField] private BKRecipeView Recipe3View;
	[SerializeField] private BKRecipeView Recipe4View;
	
	[SerializeField] private BFUIButton ButtonAll;
	[SerializeField] private BFUIButton ButtonCapture;
	[SerializeField] private BFUIButton ButtonAttack;
	[SerializeField] private BFUIButton ButtonHealth;
	[SerializeField] private BFUIButton ButtonCritical;
	[SerializeField] private BFUIButton ButtonLeech;
	[SerializeField] private BFUIButton ButtonLuck;
	
	/// <summary>
	/// Zero-based page index, kept between 0 and (Recipes.Count - 1) / 4 by Next, Prev and the
	/// filters.
	/// </summary>
	private int CurrentPage;
    private string CurrentFilter;
    private List<BKBreadDef> Recipes = new List<BKBreadDef>();
}
