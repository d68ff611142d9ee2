/// <summary>
/// Pairs a bread definition with the power-up its Type names, created through the BKPowerUps
/// singleton and given this bread as owner. Install and Uninstall forward to that power-up.
/// BreadOwner must point at the equipping kitten beforehand, since the power-ups read it.
/// Serialization yields an empty JSON object.
/// </summary>
public class BKBread : BFGameObject {

	public BKBread(BKBreadDef def) : base(def) {
		PowerUp = BFSingleton<BKPowerUps>.Instance.PowerUpOfType (Definition.Type, Definition.Params);
		PowerUp.PowerUpOwner = this;
	}
	
	public BKBread(JSON dict) : base(dict) {
		PowerUp = BFSingleton<BKPowerUps>.Instance.PowerUpOfType (Definition.Type, Definition.Params);
		PowerUp.PowerUpOwner = this;
	}

	private BKPowerUp PowerUp { get; set; }
	public BKKitten BreadOwner { get; set; }

	public override JSON ConcreteSerialize() {
		return new JSON();
	}

	public override System.Type DefinitionClass {
		get { return typeof(BKBreadDef); }
	}

	public BKBreadDef Definition { get { return (BKBreadDef) base.Definition; } }

	public override string ToString() {
		return string.Format("[BKBread: Definition={0}]", Definition);
	}

	public void Install() {
		PowerUp.Install ();
	}

	public void Uninstall() {
		PowerUp.Uninstall ();
	}

	public string EquippedImageNameWithType(uint theType) {
		return Definition.EquippedImageNameWithType (theType);
	}

	public string EffectDescription {
		get {
			return PowerUp.EffectDescription;
		}
	}
}
