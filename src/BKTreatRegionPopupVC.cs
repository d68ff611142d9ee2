/*
 * Fills a popup with three region icons, three region names and a message chosen by the rarity of
 * Kitten. Kitten must be assigned before Start runs, because Start reads its rarity once. Rarities
 * outside the four listed cases leave the scene's default sprites and texts.
 */
using coa4u;
using System;
using UnityEngine;

public class BKTreatRegionPopupVC : BFUIViewController
{
    /// <summary>
    /// Read only in Start; changing it afterwards does not refresh the popup.
    /// </summary>
    public BKKitten Kitten;

    protected override void Start()
    {
        base.Start();

        // Each rarity gets three consecutive region icons, from 1 to 3 for common up to 10 to 12
        // for very rare. The region names are fixed text rather than localized, and each message
        // key names the rarity one step above the kitten's own.
        switch (Kitten.Rarity.RarityType)
        {
            case BKKittenRarity.BKKittenRarityType.KBKKittenRarity_common:
                Region1IV.ReloadWithName("1_region_icon");
                Region2IV.ReloadWithName("2_region_icon");
                Region3IV.ReloadWithName("3_region_icon");
                Region1Label.text = "Peris";
                Region2Label.text = "Vino";
                Region3Label.text = "Cane Island";

                MessageLabel.text = Language.Get("kTreatsRegionsUncommon");
                break;
            case BKKittenRarity.BKKittenRarityType.KBKKittenRarity_uncommon:
                Region1IV.ReloadWithName("4_region_icon");
                Region2IV.ReloadWithName("5_region_icon");
                Region3IV.ReloadWithName("6_region_icon");
                Region1Label.text = "Argentvale";
                Region2Label.text = "Mer Delta";
                Region3Label.text = "Verdant Range";

                MessageLabel.text = Language.Get("kTreatsRegionsRare");
                break;
            case BKKittenRarity.BKKittenRarityType.KBKKittenRarity_rare:
                Region1IV.ReloadWithName("7_region_icon");
                Region2IV.ReloadWithName("8_region_icon");
                Region3IV.ReloadWithName("9_region_icon");
                Region1Label.text = "Amberfield";
                Region2Label.text = "Eastport Harbor";
                Region3Label.text = "Sunrise Shores";

                MessageLabel.text = Language.Get("kTreatsRegionsVeryRare");
                break;
            case BKKittenRarity.BKKittenRarityType.KBKKittenRarity_veryRare:
                Region1IV.ReloadWithName("10_region_icon");
                Region2IV.ReloadWithName("11_region_icon");
                Region3IV.ReloadWithName("12_region_icon");

                Region1Label.text = "Timber Forest";
                Region2Label.text = "Snowridge Valley";
                Region3Label.text = "Malburg";

                MessageLabel.text = Language.Get("kTreatsRegionsUnique");
                break;

            default:
                break;
        }
    }

    [SerializeField]
    private UnityEngine.UI.Text MessageLabel;

    [SerializeField]
    private BKSprite Region1IV;

    [SerializeField]
    private BKSprite Region2IV;

    [SerializeField]
    private BKSprite Region3IV;

    [SerializeField]
    private UnityEngine.UI.Text Region1Label;

    [SerializeField]
    private UnityEngine.UI.Text Region2Label;

    [SerializeField]
    private UnityEngine.UI.Text Region3Label;
}
