// Stand-in for the SecuredPlayerPrefs asset (encrypted PlayerPrefs; the asset is not available here): strings kept in UnityEngine.PlayerPrefs under a hash of the secret key and the name, the value XOR-ciphered with a stream derived from the key and the name, then Base64. A value is found only with the key it was stored with.
using UnityEngine;
using System;
using System.Security.Cryptography;
using System.Text;

public static class SecuredPlayerPrefs {

	static string mSecretKey = "";

	public static void SetSecretKey (string key) {
		mSecretKey = key ?? "";
	}

	public static bool HasKey (string key) {
		return PlayerPrefs.HasKey(StoredName(key));
	}

	public static string GetString (string key, string defaultValue) {
		string name = StoredName(key);
		if (!PlayerPrefs.HasKey(name))
			return defaultValue;
		byte[] secret = Convert.FromBase64String(PlayerPrefs.GetString(name));
		return Encoding.UTF8.GetString(Cipher(secret, key));
	}

	public static void SetString (string key, string value) {
		PlayerPrefs.SetString(StoredName(key), Convert.ToBase64String(Cipher(Encoding.UTF8.GetBytes(value), key)));
	}

	// The PlayerPrefs name of a key: hex SHA-256 of the secret key and the name.
	static string StoredName (string key) {
		byte[] hash = SHA256.HashData(Encoding.UTF8.GetBytes(mSecretKey + "\n" + key));
		return Convert.ToHexString(hash);
	}

	// XOR with a stream of SHA-256 blocks of (secret key, name, block number); the same call
	// enciphers and deciphers.
	static byte[] Cipher (byte[] data, string key) {
		byte[] result = new byte[data.Length];
		byte[] block = null;
		for (int i = 0; i < data.Length; i++) {
			if (i % 32 == 0)
				block = SHA256.HashData(Encoding.UTF8.GetBytes(mSecretKey + "\n" + key + "\n" + (i / 32)));
			result[i] = (byte)(data[i] ^ block[i % 32]);
		}
		return result;
	}
}
