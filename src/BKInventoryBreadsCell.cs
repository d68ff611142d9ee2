/*
 * Table row holding the bread slot views: it forwards the selection callback and the selected
 * bread to every slot, and fills up to four slots from a list.
 */
using System;
using System.Collections.Generic;
using Tacticsoft;

public class BKInventoryBreadsCell : TableViewCell
{
    [UnityEngine.SerializeField]
    private BKInventoryBreadVC[] BreadViews;

    public void SetSelectionBlock(Action<BKBreadDef> block)
    {
        BKInventoryBreadVC[] breadViews = this.BreadViews;
        for (int i = 0; i < breadViews.Length; i++)
        {
            breadViews[i].SelectionBlock = block;
        }
    }

    public void SetSelectedBread(BKBreadDef breadDef)
    {
        BKInventoryBreadVC[] breadViews = this.BreadViews;
        for (int i = 0; i < breadViews.Length; i++)
        {
            breadViews[i].SetSelectedBread(breadDef);
        }
    }

    /// <summary>
    /// Fills the first four slots and passes null past the list's end so those slots hide; a list
    /// of 2 shows slots 0 and 1 and hides 2 and 3. BreadViews needs at least four entries.
    /// </summary>
    public void UpdateWithBreads(List<BKBreadDef> breads)
    {
        for (int i = 0; i < 4; i++)
        {
            BKBreadDef breadDef = (breads.Count > i) ? breads[i] : null;
            this.BreadViews[i].UpdateWithBreadDef(breadDef);
        }
    }

}
