using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// AES (CBC, PKCS7) over UTF-8 text with Base64 cipher text; ProtectType keys it before each use.
/// </summary>
public class AESCipher {

	private static AESCipher _instance;

	public static AESCipher Instance
	{
		get
		{
			if (_instance == null)
				_instance = new AESCipher();
			return _instance;
		}
	}

	private Aes aes = Aes.Create();
	private byte[] iv;

	// key and iv: 16 characters each.
	public void Init (string key, string iv) {
		aes.Key = Encoding.UTF8.GetBytes(key);
		this.iv = Encoding.UTF8.GetBytes(iv);
	}

	public string Encrypt (string text) {
		return Convert.ToBase64String(aes.EncryptCbc(Encoding.UTF8.GetBytes(text), iv));
	}

	public string Decrypt (string text) {
		return Encoding.UTF8.GetString(aes.DecryptCbc(Convert.FromBase64String(text), iv));
	}
}
