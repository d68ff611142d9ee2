using System;

namespace BFObjectExtensions
{
	// Raising events and running blocks that may have no subscriber or may be null.
	public static class ObjectExtensions
	{
		public static void Notify(this object sender, Action handler)
		{
			if (handler != null)
			{
				handler();
			}
		}

		public static void Notify<T>(this object sender, Action<T> handler, T arg)
		{
			if (handler != null)
			{
				handler(arg);
			}
		}

		public static void Execute(this object sender, Action action)
		{
			if (action != null)
			{
				action();
			}
		}
	}
}
