/*
 * Hashes the TextEncoding bytes of a string with MD5, SHA-1, SHA-256 or SHA-512, chosen by name,
 * and returns lowercase hex without dashes.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace Hashing
{
	public class HashHelper
	{
		public Encoding TextEncoding = Encoding.GetEncoding("GB2312");

		/// <summary>
		/// Matching ignores case, and an unknown name yields an empty string. TY chains hashes: the
		/// 128-character SHA-512 hex plus a fixed suffix is hashed again with MD5 using flag 1,
		/// giving 32 characters.
		/// </summary>
		public string HashByAlgorithm(string c, string i)
		{
			string result;
			switch (i.ToUpper())
			{
			case "MD5":
				result = this.ComputeHostHash(c, 0);
				break;
			case "SHA1":
				result = this.ComputeSha1Hex(c);
				break;
			case "SHA256":
				result = this.ComputeSha256Hex(c);
				break;
			case "SHA512":
				result = this.ComputeSha512Hex(c);
				break;
			case "TY":
				result = this.ComputeHostHash(this.ComputeSha512Hex(c) + "WFBJ", 1);
				break;
			default:
				result = "";
				break;
			}
			return result;
		}

		/// <summary>
		/// Only i equal to 1 appends a fixed five-part suffix before hashing; any other value
		/// hashes c as given.
		/// </summary>
		public string ComputeHostHash(string c, int i)
		{
			if (i == 1)
			{
				c = c + "_www";
				c = c + ".";
				c = c + "evvalor";
				c = c + ".";
				c = c + "cn";
			}
			return BitConverter.ToString(new MD5CryptoServiceProvider().ComputeHash(this.TextEncoding.GetBytes(c))).Replace("-", "").ToLower();
		}

		public string ComputeSha1Hex(string c)
		{
			return BitConverter.ToString(new SHA1CryptoServiceProvider().ComputeHash(this.TextEncoding.GetBytes(c))).Replace("-", "").ToLower();
		}

		public string ComputeSha256Hex(string c)
		{
			return BitConverter.ToString(new SHA256Managed().ComputeHash(this.TextEncoding.GetBytes(c))).Replace("-", "").ToLower();
		}

		public string ComputeSha512Hex(string c)
		{
			return BitConverter.ToString(new SHA512Managed().ComputeHash(this.TextEncoding.GetBytes(c))).Replace("-", "").ToLower();
		}
	}
}
