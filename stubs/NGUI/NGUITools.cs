// Stand-in for NGUI's helpers (NGUITools, NGUIText, Localization) and its atlas asset (UIAtlas).
using System.Text.RegularExpressions;
using UnityEngine;

public static class NGUITools
{
	/// <summary>The T on go or on its nearest parent that has one.</summary>
	public static T FindInParents<T>(GameObject go) where T : Component
	{
		for (Transform t = go == null ? null : go.transform; t != null; t = t.parent)
		{
			T c = t.GetComponent<T>();
			if (c != null) return c;
		}
		return null;
	}
	public static bool GetActive(Behaviour mb) { return mb != null && mb.enabled && mb.gameObject.activeInHierarchy; }
}

public static class NGUIText
{
	/// <summary>The text without NGUI's markup: colours [rrggbb], [rrggbbaa], [-], [b] [i] [u] [s] [c] [sub] [sup] [url=..] and their ends.</summary>
	public static string StripSymbols(string text)
	{
		if (text == null) return null;
		return Regex.Replace(text, @"\[(?:[0-9a-fA-F]{6}|[0-9a-fA-F]{8}|-|/?[biusc]|/?sub|/?sup|url=[^\]]*|/url)\]", "");
	}
}

/// <summary>NGUI's own text table: the game ships none (it uses TextLocalization), so a key stands for itself.</summary>
public static class Localization
{
	public static string Get(string key) { return key; }
}

public class UIAtlas : MonoBehaviour { }
