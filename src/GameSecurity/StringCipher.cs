/*
 * Encrypt derives 64 bytes with PBKDF2-SHA256 from the pass phrase and a new random 16-byte salt.
 * The first 32 bytes are the AES key and the last 32 the HMAC key, and the salt also serves as the
 * CBC IV. The output is Base64 of the salt, the ciphertext, and an HMAC-SHA256 over both. Decrypt
 * checks the length and the HMAC before it decrypts.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace GameSecurity
{
	/// <summary>Encrypts the game's local logs; Decrypt throws on text that was changed.</summary>
	public static class StringCipher
	{
		private const string PassPhrase = "PxTapGameLog";
		private const int Iterations = 1000;

		private static byte[] Key(byte[] salt, int size)
		{
			return Rfc2898DeriveBytes.Pbkdf2(PassPhrase, salt, Iterations, HashAlgorithmName.SHA256, size);
		}

		public static string Encrypt(string plainText)
		{
			byte[] salt = RandomNumberGenerator.GetBytes(16);
			byte[] keys = Key(salt, 64);
			using (Aes aes = Aes.Create())
			{
				aes.Key = keys[..32];
				// EncryptCbc pads with PKCS7 by default, so the ciphertext is at least one 16-byte
				// block.
				byte[] cipher = aes.EncryptCbc(Encoding.UTF8.GetBytes(plainText), salt);
				byte[] body = new byte[salt.Length + cipher.Length];
				salt.CopyTo(body, 0);
				cipher.CopyTo(body, salt.Length);
				byte[] mac = HMACSHA256.HashData(keys[32..], body);
				byte[] all = new byte[body.Length + mac.Length];
				body.CopyTo(all, 0);
				mac.CopyTo(all, body.Length);
				return Convert.ToBase64String(all);
			}
		}

		public static string Decrypt(string cipherText)
		{
			byte[] all = Convert.FromBase64String(cipherText);
			// The minimum is 16 bytes of salt, 16 of one cipher block and 32 of HMAC.
			if (all.Length < 16 + 16 + 32) throw new CryptographicException("too short");
			byte[] body = all[..^32];
			byte[] salt = body[..16];
			byte[] keys = Key(salt, 64);
			// FixedTimeEquals takes the same time wherever the bytes differ.
			if (!CryptographicOperations.FixedTimeEquals(HMACSHA256.HashData(keys[32..], body), all[^32..]))
				throw new CryptographicException("the text was changed");
			using (Aes aes = Aes.Create())
			{
				aes.Key = keys[..32];
				// DecryptCbc throws if the PKCS7 padding is invalid.
				return Encoding.UTF8.GetString(aes.DecryptCbc(body[16..], salt));
			}
		}
	}
}
