/*
 * Encrypts strings by tagging each result with a two-character prefix and handing the actual
 * transformation to Crypto.CryptoHelper; it also offers a UTF-8 Base64 round trip. Encrypt picks
 * the prefix at random. The prefix both selects the algorithm name ("DES" for the 3x group, "RC2"
 * for the Rx group) and is passed as the key argument. Decrypt reads the prefix back off the front
 * to repeat the same choice, so Encrypt's output is meant to reach Decrypt unchanged.
 */
using System;
using System.Runtime.CompilerServices;
using System.Text;

namespace TextCipher
{
	public class StringCipher
	{
		/// <summary>
		/// Created on the first Encrypt call and reused afterwards, so each instance draws all its
		/// prefixes from one generator.
		/// </summary>
		private Random random;

		[MethodImpl(MethodImplOptions.NoInlining)]
		public string ToBase64(string text)
		{
			// Text is encoded as UTF-8 before Base64, and FromBase64 decodes with the same
			// encoding, so the two methods invert each other.
			return Convert.ToBase64String(((Encoding)Utf8Encoding()).GetBytes(text));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public string FromBase64(string text)
		{
			// Input that is not valid Base64 makes Convert.FromBase64String throw a
			// FormatException.
			return (string)BytesToString(Utf8Encoding(), DecodeBase64Bytes(text));
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public string Encrypt(string text)
		{
			string result = "";
			string[] prefixes = new string[12]
			{
				"3A",
				"3B",
				"3C",
				"3D",
				"3E",
				"3F",
				"RA",
				"RB",
				"RC",
				"RD",
				"RE",
				"RF"
			};
			if (random == null)
			{
				random = new Random();
			}
			// Next(12) returns 0 through 11, so any of the twelve prefixes can be picked.
			int index = NextRandomIndex(random, prefixes.Length);
			string prefix = prefixes[index];
			if (StringsEqual(prefix, "3A") || StringsEqual(prefix, "3B") || StringsEqual(prefix, "3C") || StringsEqual(prefix, "3D") || StringsEqual(prefix, "3E") || StringsEqual(prefix, "3F"))
			{
				result = (string)ConcatStrings(prefix, new Crypto.CryptoHelper().EncryptWithAlgorithm(text, prefix, "DES"));
				return result;
			}
			if (StringsEqual(prefix, "RA") || StringsEqual(prefix, "RB") || StringsEqual(prefix, "RC") || StringsEqual(prefix, "RD") || StringsEqual(prefix, "RE") || StringsEqual(prefix, "RF"))
			{
				result = (string)ConcatStrings(prefix, EncryptWithAlgorithm(text, prefix, "RC2"));
				return result;
			}
			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public string Decrypt(string text)
		{
			string result = "";
			// Input of two characters or fewer, including a bare prefix with no body, returns an
			// empty string without calling the helper, as does any unrecognized prefix. For
			// example, "RB..." strips "RB" and decrypts the rest as RC2 with key "RB".
			if (GetStringLength(text) > 2)
			{
				string prefix = (string)SubstringOf(text, 0, 2);
				string body = (string)SubstringOf(text, 2, GetStringLength(text) - 2);
				if (StringsEqual(prefix, "3A") || StringsEqual(prefix, "3B") || StringsEqual(prefix, "3C") || StringsEqual(prefix, "3D") || StringsEqual(prefix, "3E") || StringsEqual(prefix, "3F"))
				{
					result = (string)DecryptWithAlgorithm(body, prefix, "DES");
				}
				else if (StringsEqual(prefix, "RA") || StringsEqual(prefix, "RB") || StringsEqual(prefix, "RC") || StringsEqual(prefix, "RD") || StringsEqual(prefix, "RE") || StringsEqual(prefix, "RF"))
				{
					result = (string)DecryptWithAlgorithm(body, prefix, "RC2");
				}
			}
			return result;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object Utf8Encoding()
		{
			return Encoding.UTF8;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object DecodeBase64Bytes(object text)
		{
			return Convert.FromBase64String((string)text);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object BytesToString(object encoding, object bytes)
		{
			return ((Encoding)encoding).GetString((byte[])bytes);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int NextRandomIndex(object generator, int maxValue)
		{
			return ((Random)generator).Next(maxValue);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static bool StringsEqual(object left, object right)
		{
			return (string)left == (string)right;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object ConcatStrings(object first, object second)
		{
			return string.Concat((string)first, (string)second);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object EncryptWithAlgorithm(object text, object key, object algorithm)
		{
			return new Crypto.CryptoHelper().EncryptWithAlgorithm((string)text, (string)key, (string)algorithm);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static int GetStringLength(object text)
		{
			return ((string)text).Length;
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object SubstringOf(object text, int start, int length)
		{
			return ((string)text).Substring(start, length);
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static object DecryptWithAlgorithm(object text, object key, object algorithm)
		{
			return new Crypto.CryptoHelper().DecryptWithAlgorithm((string)text, (string)key, (string)algorithm);
		}
	}
}
