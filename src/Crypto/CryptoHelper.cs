/*
 * Encrypts and decrypts text with RC2 or DES, chosen by name, and returns the ciphertext as
 * Base64. The key and IV both come from DeriveKeyText, which MD5-hashes the key string and renders
 * the hash as dashed hex. Each cipher takes fixed slices of that text. Decryption therefore
 * succeeds only with the same key string, algorithm name and TextEncoding used for encryption.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Crypto
{
	public partial class CryptoHelper
	{
		/// <summary>
		/// Encodes the plaintext, the decrypted bytes and the hash input; changing it between
		/// encrypt and decrypt changes both the derived key and the text.
		/// </summary>
		public Encoding TextEncoding;

		public CryptoHelper()
		{
			TextEncoding = Encoding.GetEncoding("GB2312");
			InitializeInstance(this);
		}

		/// <summary>
		/// Matching ignores case, and an unknown name yields an empty string. TY is DES with a
		/// fixed suffix appended to the key string before derivation, so only the TY case in
		/// DecryptWithAlgorithm reverses it.
		/// </summary>
		public string EncryptWithAlgorithm(string c, string i, string s)
		{
			string result;
			switch (s.ToUpper())
			{
			case "RC2":
				result = EncryptRc2(c, i);
				break;
			case "DES":
				result = EncryptDes(c, i);
				break;
			case "TY":
			{
				string s3 = "WFBJ";
				result = EncryptDes(c, i + s3);
				break;
			}
			default:
				result = "";
				break;
			}
			return result;
		}

		public string DecryptWithAlgorithm(string c, string i, string s)
		{
			string keySuffix = "WFBJ";
			string result;
			switch (s.ToUpper())
			{
			case "RC2":
				result = DecryptRc2(c, i);
				break;
			case "DES":
				result = DecryptDes(c, i);
				break;
			case "TY":
				result = DecryptDes(c, i + keySuffix);
				break;
			default:
				result = "";
				break;
			}
			return result;
		}

		private string EncryptRc2(string c, string i)
		{
			RC2CryptoServiceProvider recryptoServiceProvider = new RC2CryptoServiceProvider();
			// The 16-byte MD5 hash prints as 47 characters shaped like AB-CD-EF-…. Substring(10,
			// 16) gives 16 single-byte characters for a 128-bit key, and Substring(2, 8) gives the
			// 8-byte IV.
			recryptoServiceProvider.Key = Encoding.Default.GetBytes(DeriveKeyText(i).Substring(10, 16));
			recryptoServiceProvider.IV = Encoding.Default.GetBytes(DeriveKeyText(i).Substring(2, 8));
			ICryptoTransform transform = recryptoServiceProvider.CreateEncryptor(recryptoServiceProvider.Key, recryptoServiceProvider.IV);
			byte[] bytes = this.TextEncoding.GetBytes(c);
			MemoryStream memoryStream = new MemoryStream();
			CryptoStream cryptoStream = new CryptoStream(memoryStream, transform, CryptoStreamMode.Write);
			cryptoStream.Write(bytes, 0, bytes.Length);
			cryptoStream.FlushFinalBlock();
			cryptoStream.Close();
			return Convert.ToBase64String(memoryStream.ToArray());
		}

		private string DecryptRc2(string c, string i)
		{
			RC2CryptoServiceProvider recryptoServiceProvider = new RC2CryptoServiceProvider();
			recryptoServiceProvider.Key = this.TextEncoding.GetBytes(DeriveKeyText(i).Substring(10, 16));
			recryptoServiceProvider.IV = this.TextEncoding.GetBytes(DeriveKeyText(i).Substring(2, 8));
			ICryptoTransform transform = recryptoServiceProvider.CreateDecryptor(recryptoServiceProvider.Key, recryptoServiceProvider.IV);
			// Invalid Base64 throws here, outside the try; only failures inside the cipher stream
			// return the fixed error text.
			byte[] array = Convert.FromBase64String(c);
			MemoryStream memoryStream;
			try
			{
				memoryStream = new MemoryStream();
				CryptoStream cryptoStream = new CryptoStream(memoryStream, transform, CryptoStreamMode.Write);
				cryptoStream.Write(array, 0, array.Length);
				cryptoStream.FlushFinalBlock();
				cryptoStream.Close();
			}
			catch
			{
				return "解码错误";
			}
			return this.TextEncoding.GetString(memoryStream.ToArray());
		}

		private string EncryptDes(string c, string i)
		{
			DESCryptoServiceProvider descryptoServiceProvider = new DESCryptoServiceProvider();
			// Characters 10–17 form the key and characters 2–9 the IV, 8 bytes each as DES needs;
			// both are fixed for a given key string.
			byte[] bytes = this.TextEncoding.GetBytes(DeriveKeyText(i).Substring(10, 8));
			byte[] bytes2 = this.TextEncoding.GetBytes(DeriveKeyText(i).Substring(2, 8));
			ICryptoTransform transform = descryptoServiceProvider.CreateEncryptor(bytes, bytes2);
			byte[] bytes3 = this.TextEncoding.GetBytes(c);
			MemoryStream memoryStream = new MemoryStream();
			CryptoStream cryptoStream = new CryptoStream(memoryStream, transform, CryptoStreamMode.Write);
			cryptoStream.Write(bytes3, 0, bytes3.Length);
			cryptoStream.FlushFinalBlock();
			cryptoStream.Close();
			return Convert.ToBase64String(memoryStream.ToArray());
		}

		private string DecryptDes(string c, string i)
		{
			DESCryptoServiceProvider descryptoServiceProvider = new DESCryptoServiceProvider();
			byte[] key = this.TextEncoding.GetBytes(DeriveKeyText(i).Substring(10, 8));
			byte[] iv = this.TextEncoding.GetBytes(DeriveKeyText(i).Substring(2, 8));
			ICryptoTransform transform = descryptoServiceProvider.CreateDecryptor(key, iv);
			byte[] array = Convert.FromBase64String(c);
			MemoryStream memoryStream;
			try
			{
				memoryStream = new MemoryStream();
				CryptoStream cryptoStream = new CryptoStream(memoryStream, transform, CryptoStreamMode.Write);
				cryptoStream.Write(array, 0, array.Length);
				cryptoStream.FlushFinalBlock();
				cryptoStream.Close();
			}
			catch
			{
				return "解码错误";
			}
			return this.TextEncoding.GetString(memoryStream.ToArray());
		}

		/// <summary>
		/// Wraps the key string in fixed text, hashes it with MD5 and returns uppercase hex pairs
		/// joined by dashes, always 47 characters.
		/// </summary>
		private string DeriveKeyText(string c)
		{
			string s = "YOUR_KEY_PREFIX" + c + "YOUR_KEY_SUFFIX";
			MD5CryptoServiceProvider md5CryptoServiceProvider = new MD5CryptoServiceProvider();
			byte[] bytes = this.TextEncoding.GetBytes(s);
			return BitConverter.ToString(md5CryptoServiceProvider.ComputeHash(bytes));
		}

		static void InitializeInstance(object o) { }
	}
}
