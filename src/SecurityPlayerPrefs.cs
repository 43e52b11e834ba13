/*
 * Stores strings in PlayerPrefs under the SHA-256 hex of SECRET, ":" and the key. Each value is
 * AES-CBC encrypted with a key that is the SHA-256 of SECRET. Ints and longs are stored as their
 * decimal text.
 */
using UnityEngine;
using System;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

/* PlayerPrefs under hashed keys, with AES-encrypted values */
public static class SecurityPlayerPrefs
{
	private const string SECRET = "com.mileto.freecell";

	private static readonly byte[] _key = SHA256.HashData(Encoding.UTF8.GetBytes(SECRET));

	private static string Hash(string key)
	{
		return Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(SECRET + ":" + key)));
	}

	public static void SetString(string key, string value)
	{
		using (Aes aes = Aes.Create())
		{
			aes.Key = _key;
			// Aes.Create draws a fresh random IV on each call, so the same value encrypts
			// differently every time. The IV is put ahead of the ciphertext, and the stored base64
			// holds 16 IV bytes followed by the cipher, which GetString splits at byte 16.
			byte[] cipher = aes.EncryptCbc(Encoding.UTF8.GetBytes(value), aes.IV);
			PlayerPrefs.SetString(Hash(key), Convert.ToBase64String(aes.IV.Concat(cipher).ToArray()));
		}
	}

	public static string GetString(string key, string defaultValue)
	{
		string value = PlayerPrefs.GetString(Hash(key), null);

		if (value == null) return defaultValue;

		// Bad base64, a value shorter than 16 bytes, or a wrong key or padding makes decryption
		// throw, and the default is returned instead.
		try
		{
			byte[] stored = Convert.FromBase64String(value);

			using (Aes aes = Aes.Create())
			{
				aes.Key = _key;
				return Encoding.UTF8.GetString(aes.DecryptCbc(stored.AsSpan(16), stored.AsSpan(0, 16)));
			}
		}
		catch (Exception)
		{
			return defaultValue;
		}
	}

	public static void SetInt(string key, int value)
	{
		SetString(key, value.ToString());
	}

	public static int GetInt(string key, int defaultValue)
	{
		int value;
		// A missing key gives the empty string, which fails to parse, so the default comes back;
		// the same happens with stored text that is not a number. GetLong works the same way.
		return int.TryParse(GetString(key, string.Empty), out value) ? value : defaultValue;
	}

	public static void SetLong(string key, long value)
	{
		SetString(key, value.ToString());
	}

	public static long GetLong(string key, long defaultValue)
	{
		long value;
		return long.TryParse(GetString(key, string.Empty), out value) ? value : defaultValue;
	}

	public static void DeleteKey(string key)
	{
		PlayerPrefs.DeleteKey(Hash(key));
	}
}
