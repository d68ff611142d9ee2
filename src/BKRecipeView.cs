/*
 * Draws one recipe card from a BKBreadDef and starts baking it. UpdateWithRecipe stores the
 * recipe, then sets the text, icons, locked or unlocked panel, background, flour cost colour and
 * cook time from it and the player's bakery and flour. CookRecipe acts on that stored recipe, so
 * UpdateWithRecipe must run first, and it also needs Oven and ParentVC, which the owning book
 * assigns.
 */
using UnityEngine;
using BFStringExtensions;
using UnityEngine.UI;
using coa4u;

public class BKRecipeView : MonoBehaviour
{
    /// <summary>
    /// Redraws the card with the stored recipe, for example after the player's flour or unlocks
    /// change; Recipe is null until UpdateWithRecipe has run once.
    /// </summary>
    public void Reload() {
        this.UpdateWithRecipe(this.Recipe);
    }

	public void UpdateWithRecipe(BKBreadDef recipe) {
		Recipe = recipe;
		bool unlocked = BFSingleton<BKPlayer>.Instance.Bakery.HasUnlocked(recipe);

		Name.text = recipe.Name;
		Type.text = recipe.EffectDescription;
        // The region label is only written when the recipe has an unlock region, so otherwise it
        // keeps the text it already had.
        if(recipe.UnlockAfterRegion != null) {
            RegionLabel.text = recipe.UnlockAfterRegion.Name;
        }
        // Capture breads get the bread icon and every other type gets the shield icon; the
        // unlocked background below uses the same split.
        if(recipe.Type.Equals("BKCaptureBread")) {
            TypeIcon.AssetName = "icon_bread_sm";
            TypeIcon.ReloadAsset(null);
        }
        else {
            TypeIcon.AssetName = "icon_shield_sm";
            TypeIcon.ReloadAsset(null);
        }

		// Both panels stay active and are swapped through CanvasGroup alpha and interactable, so
		// exactly one of them is visible and clickable.
		if (unlocked) {
            CanvasGroup unlockedGroup = this.UnlockedView.GetComponent<CanvasGroup>();
            unlockedGroup.alpha = 1;
            unlockedGroup.interactable = true;
            
            CanvasGroup lockedGroup = this.LockedView.GetComponent<CanvasGroup>();
            lockedGroup.alpha = 0;
            lockedGroup.interactable = false;
            if(recipe.Type.Equals("BKCaptureBread")) {
                BackgroundSprite.AssetName = "bakery_recipe_blue";
                BackgroundSprite.ReloadAsset(null);
            }
            else {
                BackgroundSprite.AssetName = "bakery_recipe";
                BackgroundSprite.ReloadAsset(null);
            }
		} else {
            CanvasGroup lockedGroup = this.LockedView.GetComponent<CanvasGroup>();
            lockedGroup.alpha = 1;
            lockedGroup.interactable = true;
            
            CanvasGroup unlockedGroup = this.UnlockedView.GetComponent<CanvasGroup>();
            unlockedGroup.alpha = 0;
            unlockedGroup.interactable = false;
            BackgroundSprite.AssetName = "bakery_recipe_locked";
            BackgroundSprite.ReloadAsset(null);
		}

		Bread.AssetName = recipe.RecipeBreadImageName;
		Bread.ReloadAsset(null);

		CostValue.text = "" + recipe.CookFlourCost;
		// Equal counts as affordable: a cost of 50 with 50 flour shows black, and 51 shows red.
		if (recipe.CookFlourCost > BFSingleton<BKPlayer>.Instance.Flour) {
            CostValue.color = Color.red;
		} else {
            CostValue.color = Color.black;
		}

		TimeValue.text = "" + string.Empty.FormatSecondsAsHHMMSS(recipe.CookTimeSecs);
	}

	/// <summary>
	/// Checks run in order: not enough flour shows the flour popup even when no oven is free; only
	/// when both checks pass does baking start, close the parent and report to the tutorial.
	/// </summary>
	public void CookRecipe() {
        // This is the same test that colours the cost red, so a red cost always leads to the flour
        // popup.
        if(this.Recipe.CookFlourCost > BFSingleton<BKPlayer>.Instance.Flour) {
            BFSingleton<BKScenesController>.Instance.ShowNeedMoreFlourPopup(null, null);
        }
        else if(BFSingleton<BKPlayer>.Instance.Bakery.EmptyOven == null) {
            BFSingleton<BKScenesController>.Instance.OpenKittenTutorialWithText(Language.Get("kNoEmptyOven"), false, null, null);
        }
        else {
            BFSingleton<BFSoundPlayer>.Instance.PlaySoundWithName("bakery_start");
            // Bakes into the Oven given by the book, not into the EmptyOven tested above.
            BFSingleton<BKPlayer>.Instance.Bakery.CookRecipe(this.Recipe, this.Oven);
            this.ParentVC.Close();
            BFSingleton<BKTutorial>.Instance.ProcessEvent(BKTutorial.BKTutorialEvent.BKTutorialEvent_bakingStart);
        }
	}
	
	[SerializeField] private BFImageSpriteLoader BackgroundSprite;
	[SerializeField] private BFImageSpriteLoader TypeIcon;
	[SerializeField] private BFImageSpriteLoader Bread;
	[SerializeField] private Text Name;
	[SerializeField] private Text Type;
	
	[SerializeField] private GameObject LockedView;
	[SerializeField] public Text CostValue;
	[SerializeField] private Text TimeValue;
	
	[SerializeField] private GameObject UnlockedView;
	[SerializeField] private Text RegionLabel;

    /// <summary>
    /// Both are set by BKRecipesBookVC: the Oven setter and Start.
    /// </summary>
    public BKOven Oven;
    public BFUIViewController ParentVC;

    private BKBreadDef Recipe;
}
