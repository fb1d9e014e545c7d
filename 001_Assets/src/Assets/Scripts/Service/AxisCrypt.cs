using System;
using System.Security.Cryptography;
using System.Text;

namespace NetCrypt
{
	// 通信データの暗号化 / 復号 (NetServiceMgr.JsonEncrypt / JsonDecrypt)
	// AES-256-CBC, PKCS7 padding, UTF-8 text, Base64 output.
	// key = SHA256(PASSPHRASE), iv = MD5(PASSPHRASE).
	// The game server stand-in (stubs/gameserver/server.js) uses the same scheme.
	public static class AxisCrypt
	{
		private const string PASSPHRASE = "AxisSocket-NetCrypt-2015";

		private static readonly byte[] key = SHA256.HashData(Encoding.UTF8.GetBytes(PASSPHRASE));
		private static readonly byte[] iv = MD5.HashData(Encoding.UTF8.GetBytes(PASSPHRASE));

		// The one cipher both ways: AES-CBC with PKCS7 under the passphrase's key and IV.
		private static Aes CreateAes()
		{
			Aes aes = Aes.Create();
			aes.Mode = CipherMode.CBC;
			aes.Padding = PaddingMode.PKCS7;
			aes.Key = key;
			aes.IV = iv;
			return aes;
		}

		// 平文 -> Base64 暗号文
		public static string Encrypt(string plainText)
		{
			if (string.IsNullOrEmpty(plainText))
				return string.Empty;

			byte[] plain = Encoding.UTF8.GetBytes(plainText);

			using (Aes aes = CreateAes())
			{
				using (ICryptoTransform encryptor = aes.CreateEncryptor())
				{
					byte[] cipher = encryptor.TransformFinalBlock(plain, 0, plain.Length);
					return Convert.ToBase64String(cipher);
				}
			}
		}

		// Base64 暗号文 -> 平文
		public static string Decrypt(string cipherText)
		{
			if (string.IsNullOrEmpty(cipherText))
				return string.Empty;

			byte[] cipher = Convert.FromBase64String(cipherText);

			using (Aes aes = CreateAes())
			{
				using (ICryptoTransform decryptor = aes.CreateDecryptor())
				{
					byte[] plain = decryptor.TransformFinalBlock(cipher, 0, cipher.Length);
					return Encoding.UTF8.GetString(plain);
				}
			}
		}
	}
}
