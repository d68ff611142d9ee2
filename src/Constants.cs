// The maker's shared time constants.
public static class Constants
{
	public const int kSecondsInHour = 3600;
}
