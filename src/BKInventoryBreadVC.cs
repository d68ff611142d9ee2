/*
 * One bread slot in the inventory. UpdateWithBreadDef fills the image, owned count and level stars
 * from a bread definition, or hides the slot for null. SetSelectedBread switches the background
 * between normal and selected, and ToggleSelected reports the slot's bread through SelectionBlock.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class BKInventoryBreadVC : MonoBehaviour
{
    [SerializeField]
    private BFImageSpriteLoader BGSpriteLoader;

    [SerializeField]
    private BFImageSpriteLoader BreadSpriteLoader;

    [SerializeField]
    private Text QttyLabel;

	[SerializeField]
	private Image Star1;
	[SerializeField]
	private Image Star2;
	[SerializeField]
	private Image Star3;
	[SerializeField]
	private Image Star4;

    private BKBreadDef BreadDef;

    public Action<BKBreadDef> SelectionBlock;

    public void UpdateWithBreadDef(BKBreadDef breadDef)
    {
        this.BreadDef = breadDef;
        if (breadDef != null)
        {
            base.gameObject.SetActive(true);
            this.BreadSpriteLoader.AssetName = breadDef.RecipeBreadImageName;
            this.BreadSpriteLoader.ReloadAsset(null);
            this.QttyLabel.text = BFSingleton<BKPlayer>.Instance.Bakery.CountBreadsWithDefinition(breadDef).ToString();
            this.BGSpriteLoader.AssetName = "inventory_bread_bg";
            this.BGSpriteLoader.ReloadAsset(null);

			// Star1's active state is never changed here; Stars 2 to 4 show for levels above 1, 2
			// and 3.
			Star2.gameObject.SetActive(breadDef.Level > 1);
			Star3.gameObject.SetActive(breadDef.Level > 2);
			Star4.gameObject.SetActive(breadDef.Level > 3);
			// Stars sit 8 units apart, and the row shifts left 4 per extra level to stay centred
			// on -2: level 1 puts Star1 at -2, while level 3 puts Star1 at -10 and Star3 at 6.
			Star1.rectTransform.anchoredPosition = new Vector3(-2+((1-breadDef.Level)*4), -23, 1);
			Star2.rectTransform.anchoredPosition = new Vector3(-2+((1-breadDef.Level)*4)+8, -23, 1);
			Star3.rectTransform.anchoredPosition = new Vector3(-2+((1-breadDef.Level)*4)+16, -23, 1);
			Star4.rectTransform.anchoredPosition = new Vector3(-2+((1-breadDef.Level)*4)+24, -23, 1);
        }
        else
        {
            base.gameObject.SetActive(false);
        }
    }

    public void SetSelectedBread(BKBreadDef breadDef)
    {
        // The matching slot gets the selected background and other filled slots go back to normal;
        // empty slots (null BreadDef) are left alone unless the argument is also null.
        if (this.BreadDef == breadDef)
        {
            this.BGSpriteLoader.AssetName = "inventory_bread_bg_selected";
            this.BGSpriteLoader.ReloadAsset(null);
        }
        else if (this.BreadDef != null)
        {
            this.BGSpriteLoader.AssetName = "inventory_bread_bg";
            this.BGSpriteLoader.ReloadAsset(null);
        }
    }

    /// <summary>
    /// Passes the slot's current bread, which is null for an empty slot; SelectionBlock must be set
    /// by the owning cell before this runs.
    /// </summary>
    public void ToggleSelected()
    {
		SelectionBlock.Invoke(BreadDef);
    }

}
