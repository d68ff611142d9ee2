// Stands in for the CurrentBundleVersion class that an editor script generates from the player
// settings' bundle version.
public class CurrentBundleVersion {
	public readonly string version = "1.0";
}
