/*
 * Power-up effects that hook into battle events. Each subclass parses its parameter string into a
 * multiplier when it is constructed. ProcessEvent then receives an event type, the kitten involved
 * and a value, and returns the value to use. BKStatsBoostPU scales damage, evasion speed and HP
 * for its associated kitten, and rescales HitPoints on Install and Uninstall.
 */
using System;

public class BKStatsBoostPU : BKPowerUp
{
    public BKStatsBoostPU(string parms) : base(parms)
    {
        // The parameter is the multiplier itself, so "1.25" gives a StatsBonus of 1.2501.
        // float.Parse throws on text that is not a number.
        StatsBonus = 0.0001f + float.Parse(parms, System.Globalization.CultureInfo.InvariantCulture);
    }
    
    private float StatsBonus { get; set; }
    
    public override uint ProcessEvent(BKPowerUps.BKPowerUpEventType evnt, BKKitten sender, uint value)
    {
        if (evnt == BKPowerUps.BKPowerUpEventType.BKPowerUpEventType_hitEnemy)
        {
            // Check if the attack is coming from Bread
            BKKitten activeKitten = BKPlayer.Instance.ActiveKitten;
            // Example: 40 damage with a StatsBonus of 1.2501 gives 50.004, which is truncated to
            // 50.
            if (IsAssociatedToKitten(activeKitten) == true)
                value = (uint)(value * StatsBonus);
        }
        else if (evnt == BKPowerUps.BKPowerUpEventType.BKPowerUpEventType_speed)
        {
            // Check if Bread is receiving an attack
            if (IsAssociatedToKitten(sender) == true)
                value = (uint)Math.Min(20, value * StatsBonus);	// Clamp to 20% (go too high and the player will start evading consistently)
        }
        else if (evnt == BKPowerUps.BKPowerUpEventType.BKPowerUpEventType_maxHP)
        {
            // Check if Bread's HP is regenerating
            if (IsAssociatedToKitten(sender) == true)
                value = (uint)(value * StatsBonus);
        }
        
        return value;
    }

    public override string EffectDescription
    {
        get
        {
            // Removes the 0.0001 offset and the base of 1 to get a percentage: 1.2501 - 0.9999 =
            // 0.2502, and times 100 truncates to 25.
            uint amount = (uint)(100.0f * (StatsBonus - 0.9999f));
            return string.Format(Language.Get("kBreadStatsBoost"), amount);
        }
    }

    public override void Install()
    {
        BKKitten kitten = PowerUpOwner.BreadOwner;
        // HitPoints is read before base.Install and the scaled value is written after it, so any
        // change base.Install makes to HitPoints is replaced.
        uint previousHP = kitten.HitPoints;
        base.Install();
        kitten.HitPoints = (uint)(previousHP * StatsBonus);
    }
    
    public override void Uninstall()
    {
        base.Uninstall ();
        BKKitten kitten = PowerUpOwner.BreadOwner;
        kitten.HitPoints = (uint)(kitten.HitPoints / StatsBonus);
    }
}
