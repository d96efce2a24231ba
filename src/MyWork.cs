using System;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

/// <summary>
/// Small tools the scripts share: loading, colours, chances, text and the ranking block.
/// </summary>
public class MyWork : MonoBehaviour {

	public UnityEngine.Object loadR(string path) {
		return Resources.Load(path);
	}

	public Sprite loadRSprite(string path) {
		return Resources.Load<Sprite>(path);
	}

	/// <summary>
	/// r, g and b from 0 to 255, alpha from 0 to 1.
	/// </summary>
	public Color newColor(int r, int g, int b, float a) {
		return new Color(r / 255f, g / 255f, b / 255f, a);
	}

	/// <summary>
	/// True per percent times in a hundred.
	/// </summary>
	public bool kakuritu(int per) {
		return UnityEngine.Random.Range(0, 100) < per;
	}

	/// <summary>
	/// 0 to n-1.
	/// </summary>
	public int random(int n) {
		return UnityEngine.Random.Range(0, n);
	}

	/// <summary>
	/// Pieces of n characters; an empty text gives one empty piece.
	/// </summary>
	public string[] splitNum(string text, int n) {
		List<string> list = new List<string>();
		for (int i = 0; i < text.Length; i += n) {
			list.Add(text.Substring(i, Math.Min(n, text.Length - i)));
		}
		if (list.Count == 0) {
			list.Add(string.Empty);
		}
		return list.ToArray();
	}

	/// <summary>
	/// True, and stamps today, when the stored day is empty or earlier than today.
	/// </summary>
	public bool isOverTimeDay(ref string day) {
		string today = DateTime.Now.ToString("yyyy/MM/dd");
		if (day.Length == 0 || string.CompareOrdinal(day, today) < 0) {
			day = today;
			return true;
		}
		return false;
	}

	/// <summary>
	/// Decrypts the ranking server's block: base64 of AES-CBC with that key and IV.
	/// </summary>
	public string hukugo(string text, string key, string iv) {
		using (Aes aes = Aes.Create()) {
			aes.Key = Encoding.UTF8.GetBytes(key);
			aes.IV = Encoding.UTF8.GetBytes(iv);
			byte[] b = Convert.FromBase64String(text);
			return Encoding.UTF8.GetString(aes.DecryptCbc(b, aes.IV));
		}
	}

	public static string hash(string text, string salt) {
		return Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(salt + text)));
	}

	public static string hashToString(string hash) {
		return hash.ToLowerInvariant();
	}
}
