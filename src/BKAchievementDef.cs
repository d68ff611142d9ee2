/// <summary>
/// Wraps an achievement definition, passing the given JSON unchanged to the base definition class.
/// </summary>
public class BKAchievementDef : BFGameObjectDef {
  public BKAchievementDef(JSON dict) : base(dict) {}
}
