/*
 * Derives a 16-byte key from a passphrase with Rfc2898DeriveBytes and a fixed salt. It then
 * encrypts or decrypts with AES and PKCS7 padding, using the key bytes as the IV as well. The
 * string overloads wrap the byte versions with UTF-8 and Base64.
 */
using System;
using System.Security.Cryptography;
using System.IO;
using System.Text;

namespace elsavex.Security.Crypto
{
	public static class AESHasher
	{
		public static byte[] GetHashKey ( string hashKey )
		{
			System.Text.UTF8Encoding enc = new System.Text.UTF8Encoding ();
			byte[] saltBytes = enc.GetBytes ("SALT_PLACEHOLDER");
			Rfc2898DeriveBytes generatedKey = new Rfc2898DeriveBytes(hashKey, saltBytes);
			return generatedKey.GetBytes (16);
		}

		public static string Encrypt(byte[] key, string stringToEncrypt) {
			byte[] data = Encrypt(key, System.Text.Encoding.UTF8.GetBytes(stringToEncrypt));
			return Convert.ToBase64String(data);
		}

		/// <summary>
		/// Because the key also becomes the IV, which AES needs to be 16 bytes, only a 16-byte key
		/// is accepted. A 5-byte input pads to one 16-byte block, which Base64 turns into 24
		/// characters.
		/// </summary>
		public static byte[] Encrypt(byte[] key, byte[] dataToEncrypt)  {
			AesManaged aes = new AesManaged();
			aes.Key = aes.IV = key;
			aes.IV = key;
			aes.Padding = PaddingMode.PKCS7;
			
			using (MemoryStream ms = new MemoryStream()) {
				using (CryptoStream cs = new CryptoStream(ms, aes.CreateEncryptor(), CryptoStreamMode.Write)) {
					cs.Write (dataToEncrypt, 0, dataToEncrypt.Length);
					cs.FlushFinalBlock ();
					cs.Close ();
					return ms.ToArray ();
				}
			}
		}

		public static string Decrypt(byte[] key, string encryptedString) {
			byte[] chars = Decrypt (key, Convert.FromBase64String (encryptedString));
			return System.Text.Encoding.UTF8.GetString (chars, 0, chars.Length);
		}

		public static byte[] Decrypt(byte[] key, byte[] encryptedData) {			
			AesManaged aes = new AesManaged();
			aes.Key = key;
			aes.IV = key;
			aes.Padding = PaddingMode.PKCS7;
			
			using (MemoryStream ms = new MemoryStream()) {
				using (CryptoStream cs = new CryptoStream(ms, aes.CreateDecryptor(), CryptoStreamMode.Write)) {
					cs.Write (encryptedData, 0, encryptedData.Length);
					cs.Flush ();
					// Closing writes the final block and strips padding; a wrong key or corrupt
					// data can throw CryptographicException here.
					cs.Close ();
				
					return ms.ToArray ();
				}
			}
		}
	}
}
