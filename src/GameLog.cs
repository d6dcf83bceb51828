/*
 * Keeps encrypted log text in PlayerPrefs under caller-chosen keys: AddLog appends entries joined
 * by '|', GetLog decrypts the whole log, and ClearLog deletes it.
 */
using UnityEngine;

public class GameLog
{

	public static void AddLog (string key, string text)
	{
		if (PlayerPrefs.HasKey (key)) {
			try {
				// Decrypts the stored log, adds '|' and the new entry, then re-encrypts the whole
				// string.
				PlayerPrefs.SetString (key, GameSecurity.StringCipher.Encrypt (GameSecurity.StringCipher.Decrypt (PlayerPrefs.GetString (key)) + "|" + text));
			} catch {
				// If the stored value cannot be decrypted, the new entry alone replaces it and the
				// old log is lost.
				PlayerPrefs.SetString (key, GameSecurity.StringCipher.Encrypt (text));
			}
		} else {
			PlayerPrefs.SetString (key, GameSecurity.StringCipher.Encrypt (text));
		}
	}

	public static string GetLog (string key)
	{
		if (PlayerPrefs.HasKey (key)) {
			try {
				return GameSecurity.StringCipher.Decrypt (PlayerPrefs.GetString (key));
			} catch {
				// Data that cannot be decrypted is deleted so the next AddLog starts a fresh log;
				// the caller gets null, the same as for a missing key.
				PlayerPrefs.DeleteKey (key);
				return null;
			}
		} else
			return null;
	}

	public static void ClearLog (string key)
	{
		if (PlayerPrefs.HasKey (key)) {
			PlayerPrefs.DeleteKey (key);
		}
	}
}
