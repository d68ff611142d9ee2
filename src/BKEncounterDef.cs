/*
 * An encounter definition read from JSON. It links to a location by code and stores the chance of
 * a random encounter, a capture flag and a boss flag. It also holds up to three opponent slots,
 * each a kitten definition with a level and a probability. Slot one is always filled; slots two
 * and three are filled only when their code is above zero.
 */
using UnityEngine;

public class BKEncounterDef : BFGameObjectDef
{
	public const string KEncounterLocationCodeKey   = "location-code";
	public const string KEncounterRandomProbKey     = "random-prob";
	public const string KEncounterCaptureEnabledKey = "capture-enabled";
    public const string KEncounterBossKey           = "boss";
	public const string KEncounterC1Key             = "c1";
	public const string KEncounterP1Key             = "p1";
	public const string KEncounterL1Key             = "l1";
	public const string KEncounterC2Key             = "c2";
	public const string KEncounterP2Key             = "p2";
	public const string KEncounterL2Key             = "l2";
	public const string KEncounterC3Key             = "c3";
	public const string KEncounterP3Key             = "p3";
	public const string KEncounterL3Key             = "l3";

	public BKEncounterDef(JSON dict) : base(dict)
	{
        uint locationCode = (uint)dict.ToInt(KEncounterLocationCodeKey);
		// Location and kitten definitions are resolved by code through DefinitionWithCode here in
		// the constructor, not each time a property is read.
		Location = DefinitionWithCode<BKLocationDef>(locationCode);
		RandomProb = dict.ToFloat(KEncounterRandomProbKey);
		CaptureEnabled = dict.ToBoolean(KEncounterCaptureEnabledKey);
        Boss = dict.ToBoolean(KEncounterBossKey);

        // Keys pair up by slot: c1 is the kitten code, l1 its level and p1 its probability, and
        // the same holds for slots 2 and 3.
        uint cat1code = (uint)dict.ToInt(KEncounterC1Key);
        Cat1 = DefinitionWithCode<BKKittenDef>(cat1code);
        Cat1Lvl = (uint)dict.ToInt(KEncounterL1Key);
        Cat1Prob = dict.ToFloat(KEncounterP1Key);
        
        uint cat2code = (uint)dict.ToInt(KEncounterC2Key);
        // A code of 0 leaves Cat2 null and leaves Cat2Lvl and Cat2Prob at their default of 0, so
        // callers must check Cat2 before using the slot.
        if(cat2code > 0)
        {
            Cat2 = DefinitionWithCode<BKKittenDef>(cat2code);
            Cat2Lvl = (uint)dict.ToInt(KEncounterL2Key);
            Cat2Prob = dict.ToFloat(KEncounterP2Key);
        }
        
        // Slot three follows the same rule, independently of slot two, so Cat3 can be set while
        // Cat2 is null.
        uint cat3code = (uint)dict.ToInt(KEncounterC3Key);
        if(cat3code > 0)
        {
            Cat3 = DefinitionWithCode<BKKittenDef>(cat3code);
            Cat3Lvl = (uint)dict.ToInt(KEncounterL3Key);
            Cat3Prob = dict.ToFloat(KEncounterP3Key);
        }
	}

	public BKLocationDef Location { get; private set; }
	public float RandomProb { get; private set; }
	public bool CaptureEnabled { get; private set; }
    public bool Boss { get; private set; }

    public BKKittenDef Cat1 { get; private set; }
    public BKKittenDef Cat2 { get; private set; }
    public BKKittenDef Cat3 { get; private set; }

    public uint Cat1Lvl { get; private set; }
    public uint Cat2Lvl { get; private set; }
    public uint Cat3Lvl { get; private set; }

    public float Cat1Prob { get; private set; }
    public float Cat2Prob { get; private set; }
    public float Cat3Prob { get; private set; }
	
	public override string ToString ()
	{
		return string.Format("[BKEncounterDef: Location={0}, RandomProb={1}, CaptureEnabled={2}, Boss={3}, Cat1={4}, Cat2={5}, Cat3={6}, Cat1Lvl={7}, Cat2Lvl={8}, Cat3Lvl={9}, Cat1Prob={10}, Cat2Prob={11}, Cat3Prob={12}]", 
		                     Location, RandomProb, CaptureEnabled, Boss, Cat1, Cat2, Cat3, Cat1Lvl, Cat2Lvl, Cat3Lvl, Cat1Prob, Cat2Prob, Cat3Prob);
	}
}
