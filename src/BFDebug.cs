using System.Diagnostics;

// The maker's debug helpers.
public static class BFDebug
{
	public static void LogWarning(string message)
	{
		UnityEngine.Debug.LogWarning(message);
	}

	// Prints the method that called it.
	public static void Trace()
	{
		System.Reflection.MethodBase method = new StackFrame(1).GetMethod();
		UnityEngine.Debug.Log("[Trace] " + method.DeclaringType.Name + "." + method.Name);
	}

	// Keeps the compiler quiet about a variable that is not used.
	public static void NotUsed(object o)
	{
	}
}
