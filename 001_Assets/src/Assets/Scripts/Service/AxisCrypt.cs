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

		private static byte[] key;
		private static byte[] iv;

		private static void InitKey()
		{
			if (key != null)
				return;

			byte[] pass = Encoding.UTF8.GetBytes(PASSPHRASE);

			using (SHA256 sha = SHA256.Create())
			{
				key = sha.ComputeHash(pass);
			}
			using (MD5 md5 = MD5.Create())
			{
				iv = md5.ComputeHash(pass);
			}
		}

		// 平文 -> Base64 暗号文
		public static string Encrypt(string plainText)
		{
			if (string.IsNullOrEmpty(plainText))
				return string.Empty;

			InitKey();

			byte[] plain = Encoding.UTF8.GetBytes(plainText);

			using (Aes aes = Aes.Create())
			{
				aes.Mode = CipherMode.CBC;
				aes.Padding = PaddingMode.PKCS7;
				aes.Key = key;
				aes.IV = iv;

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

			InitKey();

			byte[] cipher = Convert.FromBase64String(cipherText);

			using (Aes aes = Aes.Create())
			{
				aes.Mode = CipherMode.CBC;
				aes.Padding = PaddingMode.PKCS7;
				aes.Key = key;
				aes.IV = iv;

				using (ICryptoTransform decryptor = aes.CreateDecryptor())
				{
					byte[] plain = decryptor.TransformFinalBlock(cipher, 0, cipher.Length);
					return Encoding.UTF8.GetString(plain);
				}
			}
		}
	}
}
