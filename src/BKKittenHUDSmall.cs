/*
 * Small team-slot widget showing one kitten's health bar, portrait and equipped bread. Assigning
 * Kitten moves the HP and bread event subscriptions from the old kitten to the new one and
 * redraws. With no kitten it shows an empty slot.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public class BKKittenHUDSmall : MonoBehaviour
{
    // references
    [SerializeField]
    private BFUIProgressBar ProgressBar;

    [SerializeField]
    private BKSprite KittenSprite;

    [SerializeField]
    private BKSprite KittenBreadSprite;

    /// <summary>
    /// Backing field; change it only through Kitten so the event subscriptions stay matched.
    /// </summary>
    private BKKitten _Kitten;

    public BKKittenHUDSmall()
    {

    }

    public BKKitten Kitten
    {
        get
        {
            return _Kitten;
        }

        set
        {
            // Subscriptions move only when the kitten actually changes, so assigning the same
            // kitten twice never adds a second handler.
            if (value != this.Kitten)
            {
                if (this.Kitten != null)
                {
                    this.Kitten.OnHPChanged -= this.UpdateKittenHP;
                    this.Kitten.OnEquippedBreadChanged -= this.UpdateKittenInfo;
                }

                if (value != null)
                {
                    value.OnHPChanged += this.UpdateKittenHP;
                    value.OnEquippedBreadChanged += this.UpdateKittenInfo;
                }
            }

            this._Kitten = value;
            // Redraws even when the kitten is unchanged, so reassigning forces a refresh.
            this.UpdateKittenInfo();
        }
    }

    // MARK:- Unity lifecycle methods

    private void OnDestroy()
    {
        // Removes the handlers so the kitten's events no longer call into this destroyed widget.
        if (this.Kitten != null)
        {
            this.Kitten.OnHPChanged -= UpdateKittenHP;
            this.Kitten.OnEquippedBreadChanged -= this.UpdateKittenInfo;
        }
    }

    // MARK:- Private methods

    private void UpdateKittenHP()
    {
        // Health bar fill is current over max: 30 of 120 HP gives 0.25.
        float max = this.Kitten.MaxHitPoints;
        float current = this.Kitten.HitPoints;
        this.ProgressBar.CurrentProgress = current / max;
    }

    private void UpdateKittenInfo()
    {
        if (this.Kitten != null)
        {
            float max = this.Kitten.MaxHitPoints;
            float current = this.Kitten.HitPoints;
            this.ProgressBar.CurrentProgress = current / max;

            this.KittenSprite.ReloadWithName(this.Kitten.Definition.SmallImageName);
            this.UpdateBread();
        }
        else
        {
            // Empty slot: bar at zero, placeholder portrait and no bread.
            this.ProgressBar.CurrentProgress = 0;
            this.KittenSprite.ReloadWithName("icon_squad_empty");
            this.KittenBreadSprite.Visible = false;
        }
    }

    private void UpdateBread()
    {
        if (this.Kitten != null && this.Kitten.EquippedBread != null)
        {
            BKKittenDef def = this.Kitten.Definition;
            this.KittenBreadSprite.Visible = true;
            this.KittenBreadSprite.ReloadWithName(this.Kitten.EquippedBreadImageName);
            // The kitten definition's bread offset is scaled to a quarter, and z -1 keeps the
            // bread in front of the portrait.
            this.KittenBreadSprite.RectTransform.localPosition = new Vector3(def.BreadX * 0.25f, def.BreadY * 0.25f, -1f);
        }
        else
        {
            this.KittenBreadSprite.Visible = false;
        }
    }
}
