/*
 * Level-up notice for a kitten's rarity. Start shows attack, health and speed as the value minus
 * one becoming the current value, for example attack 12 reads "Attack:11 -> 12". It also shows the
 * rarity change that led to the kitten's current (already upgraded) rarity type. Kitten must be set
 * before Start, and any rarity type without a case, now common, leaves the rarity label as it was.
 */
using UnityEngine;
using UnityEngine.UI;

public class BKRarityUpgradePopupVC : BFUIViewController
{

    public BKKitten Kitten;

    [SerializeField]
    private Text RarityLabel;
    [SerializeField]
    private Text AttackLabel;
    [SerializeField]
    private Text HealthLabel;
    [SerializeField]
    private Text SpeedLabel;

    public BKRarityUpgradePopupVC ()
    {

	}
	
    protected override void Start ()
    {
        base.Start ();

        int attack = (int)Kitten.BaseAttack;
        int health = (int)Kitten.BaseHitPoints;
        int speed = (int)Kitten.SpeedRating;

        this.AttackLabel.text = string.Format("{0}:{1} -> {2}", Language.Get("kCatDetailsAttack"), attack-1, attack);
        this.HealthLabel.text = string.Format("{0}:{1} -> {2}", Language.Get("kCatDetailsHealth"), health-1, health);
        this.SpeedLabel.text = string.Format("{0}:{1} -> {2}", Language.Get("kCatDetailsSpeed"), speed-1, speed);

        switch (Kitten.Rarity.RarityType)
        {
            case BKKittenRarity.BKKittenRarityType.KBKKittenRarity_uncommon:
                this.RarityLabel.text = string.Format("{0} -> {1}", Language.Get("kRarityCommon"), Language.Get("kRarityUncommon"));
                break;
            case BKKittenRarity.BKKittenRarityType.KBKKittenRarity_rare:
                this.RarityLabel.text = string.Format("{0} -> {1}", Language.Get("kRarityUncommon"), Language.Get("kRarityRare"));
                break;
            case BKKittenRarity.BKKittenRarityType.KBKKittenRarity_veryRare:
                this.RarityLabel.text = string.Format("{0} -> {1}", Language.Get("kRarityRare"), Language.Get("kRarityVeryRare"));
                break;
            case BKKittenRarity.BKKittenRarityType.KBKKittenRarity_unique:
                this.RarityLabel.text = string.Format("{0} -> {1}", Language.Get("kRarityVeryRare"), Language.Get("kRarityUnique"));
                break;
            default:
                break;
        }
	}
}
