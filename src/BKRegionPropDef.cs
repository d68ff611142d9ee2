/// <summary>
/// A region prop definition that adds nothing of its own and passes its JSON straight to the
/// BFGameObjectDef constructor.
/// </summary>
public class BKRegionPropDef : BFGameObjectDef
{
    public BKRegionPropDef(JSON dict) : base(dict) {}
}
