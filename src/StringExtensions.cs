/*
 * Helpers on string that all work on UTF-8 bytes; FromUTF8Bytes and FormatSecondsAsHHMMSS append
 * their result to the string they are called on rather than replacing it.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace BFStringExtensions
{
	public static class StringExtensions
	{
		// Lower-case hex of the SHA1 of the string's UTF-8 bytes.
		public static string CalculateSHA1(this string s)
		{
			return Convert.ToHexStringLower(SHA1.HashData(s.ToUTF8Bytes()));
		}

		public static string Base64Encode(this string s)
		{
			return Convert.ToBase64String(s.ToUTF8Bytes());
		}

		public static string Base64Decode(this string s)
		{
			// Decodes onto an empty string, so only the decoded text is returned; input that is
			// not Base64 makes Convert.FromBase64String throw.
			return "".FromUTF8Bytes(Convert.FromBase64String(s));
		}

		public static byte[] ToUTF8Bytes(this string s)
		{
			return Encoding.UTF8.GetBytes(s);
		}

		public static string FromUTF8Bytes(this string s, byte[] bytes)
		{
			return s + Encoding.UTF8.GetString(bytes);
		}

		// Appends the seconds as HH:MM:SS: 3725 gives "01:02:05".
		public static string FormatSecondsAsHHMMSS(this string s, uint seconds)
		{
			// Hours don't wrap at a day: 90000 gives "25:00:00".
			return s + string.Format("{0:00}:{1:00}:{2:00}", seconds / Constants.kSecondsInHour, seconds % Constants.kSecondsInHour / 60, seconds % 60);
		}
	}
}
