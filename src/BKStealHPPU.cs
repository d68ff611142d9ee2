/*
 * Power-up effect that hooks into battle events: BKStealHPPU leaves damage unchanged but heals
 * the owner by a share of it.
 */
public class BKStealHPPU : BKPowerUp
{
    public BKStealHPPU(string parms) : base(parms)
    {
        StealBonus = 0.0001f + float.Parse(parms, System.Globalization.CultureInfo.InvariantCulture);
    }

    private float StealBonus { get; set; }

    public override uint ProcessEvent(BKPowerUps.BKPowerUpEventType evnt, BKKitten sender, uint value)
    {
        if (evnt == BKPowerUps.BKPowerUpEventType.BKPowerUpEventType_hitEnemy)
        {
            // Check if the attack is coming from Bread
            BKKitten activeKitten = BKPlayer.Instance.ActiveKitten;
            if (IsAssociatedToKitten(activeKitten) == true)
            {
                BKKitten kitten = PowerUpOwner.BreadOwner;
                // With parameter "0.1", StealBonus is 0.1001, so 50 damage heals 5.005, truncated
                // to 5 hit points.
                uint extraHP = (uint)(value * StealBonus);
                kitten.AddHitPoints(extraHP);
                BKScenesController.Instance.BattleLayer.HandlePlayerSteals(extraHP);
            }
        }
        
        // The damage value is returned unchanged; only the owner's HP moves.
        return value;
    }

    public override string EffectDescription
    {
        get
        {
            uint amount = (uint)(100.0f * (StealBonus + 0.0001f));
            return string.Format(Language.Get("kBreadStealHP"), amount);
        }
    }
}
