using System;
using System.Collections.Generic;
using UnityEngine;
using SystemSettings;

namespace TextLocalization
{
	/// <summary>The game's texts by key, from the table Resources/Text/&lt;language&gt; (English where a language has no table).
	/// A key the table does not hold is returned as it is: the scripts test for that.</summary>
	public static class Language
	{
		private const string DefaultLanguage = "en";
		private static Dictionary<string, string> m_Table;
		private static string m_TableLanguage;

		public static string text(string key)
		{
			string value;
			if (key != null && table.TryGetValue(key, out value)) return value;
			return key;
		}

		/// <summary>The text of key with "[item]" replaced by the text of arg (an item id).</summary>
		public static string text(string key, string arg)
		{
			return text(key).Replace("[item]", text(arg));
		}

		/// <summary>A countdown: hh:mm:ss.</summary>
		public static string timer(int seconds)
		{
			return string.Format("{0:00}:{1:00}:{2:00}", seconds / 3600, seconds / 60 % 60, seconds % 60);
		}

		/// <summary>How long ago time was: "3 days ago", "5 hours ago", "12 minutes ago" or "just now".</summary>
		public static string timeSince(DateTime time)
		{
			TimeSpan span = DateTime.Now - time;
			if (span.TotalDays >= 1) return (int)span.TotalDays + text("daysAgo");
			if (span.TotalHours >= 1) return (int)span.TotalHours + text("hoursAgo");
			if (span.TotalMinutes >= 1) return (int)span.TotalMinutes + text("minutesAgo");
			return text("lessMinutes");
		}

		private static Dictionary<string, string> table {
			get {
				string language = SettingData.instance.language;
				if (m_Table == null || m_TableLanguage != language) {
					TextAsset asset = Resources.Load<TextAsset>("Text/" + language) ?? Resources.Load<TextAsset>("Text/" + DefaultLanguage);
					m_Table = Parse(asset == null ? string.Empty : asset.text);
					m_TableLanguage = language;
				}
				return m_Table;
			}
		}

		// One entry a line: key=text; "\n" in the text is a line break.
		private static Dictionary<string, string> Parse(string source)
		{
			Dictionary<string, string> entries = new Dictionary<string, string>();
			foreach (string line in source.Split('\n')) {
				int at = line.IndexOf('=');
				if (at <= 0) continue;
				entries[line.Substring(0, at)] = line.Substring(at + 1).TrimEnd('\r').Replace("\\n", "\n");
			}
			return entries;
		}
	}
}
