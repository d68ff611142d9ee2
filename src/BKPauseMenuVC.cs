/*
 * Pause menu for a battle: Resume closes it, Shop opens the premium-currency store, and Escape
 * spends one food to leave the battle or, with no food, shows the need-more-food popup.
 */
using UnityEngine;
using UnityEngine.UI;

public class BKPauseMenuVC : BFUIViewController
{
    public Button ShopBtn;
    public Button EscapeBtn;
    private bool _OnlyResumeButton;

    public BKPauseMenuVC ()
    {

	}

    /// <summary>
    /// Setting true disables Shop and Escape; setting false only stores the flag and leaves the
    /// buttons as they are.
    /// </summary>
    public bool OnlyResumeButton
    {
        set
        {
            this._OnlyResumeButton = value;
            if (_OnlyResumeButton)
            {
                this.ShopBtn.interactable = false;
                this.EscapeBtn.interactable = false;
            }
        }
        get
        {
            return this._OnlyResumeButton;
        }
    }

    public void ButtonEscapeDown()
    {
        BKPlayer player = BFSingleton<BKPlayer>.Instance;
        if (player.HasFood())
        {
            // One food is taken before the escape, and only when the player has some.
            player.AddFood(-1);
            BFSingleton<BKBattleController>.Instance.Escape();
            this.Close();
        }
        else
        {
            BFSingleton<BKScenesController>.Instance.ShowNeedMoreFoodPopup();
        }
    }

    public void ButtonShopDown()
    {
        BFSingleton<BKScenesController>.Instance.OpenStore(BKStoreVC.BKStoreSection.kStoreSectionMeowbux);
    }

    public void ButtonResumeDown()
    {
        this.Close();
    }
}
