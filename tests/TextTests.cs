/*
 * Tests for localised text and the encrypted game log. These cover LocalizedLabel resolving keys,
 * Language formatting helpers, a language switch that holds across a restart, and GameLog entries
 * stored in PlayerPrefs that must not show their plain text.
 */
using System.IO;
using UnityEngine;
using UnityEngine.StandIn;
using TextLocalization;
using Xunit;

namespace Tests
{
	public class TextTests
	{
		[Fact]
		public void LabelsShowTheTablesTextOrTheKey()
		{
			Play play = new Play().Loaded();
			GameObject hint = new GameObject("Hint");
			hint.AddComponent<UILabel>();
			LocalizedLabel label = hint.AddComponent<LocalizedLabel>();

			label.Text = "weekboss";
			Assert.Equal("Hint: Weekly boss\n", play.Do("show Hint"));
			// A key missing from the table is shown as the key itself.
			label.Text = "noSuchKey";
			Assert.Equal("Hint: noSuchKey\n", play.Do("show Hint"));

			Assert.Equal("You got Coin boost ×1.1!", Language.text("getItem", "ITC00"));
			Assert.Equal("Level 3 → level 8", Language.text("cohtap111").Replace("[oldlevel]", "3").Replace("[newlevel]", "8"));
			// 21599 seconds is 5 h 59 min 59 s.
			Assert.Equal("05:59:59", Language.timer(21599));
			// 3.5 hours ago reads as "3 hours ago", so whole hours are counted down.
			Assert.Equal("3 hours ago", Language.timeSince(System.DateTime.Now.AddHours(-3.5)));
		}

		[Fact]
		public void TheLanguageSettingSwitchesTheTitle()
		{
			Play play = new Play().Loaded();
			Assert.Equal("Title: 16-Tile Mahjong\n", play.Do("show Title"));

			play.Do("send SettingData set_language zh-tw");
			play.Restart();
			play.Loaded();
			Assert.Equal("Title: 十六張麻將\n", play.Do("show Title"));
			// After the switch the title is Chinese, yet Language.text("weekboss") still gives the
			// English text.
			Assert.Equal("Weekly boss", Language.text("weekboss"));
		}

		[Fact]
		public void TheGameLogIsKeptEncryptedAndATamperedEntryIsDropped()
		{
			Play play = new Play().Loaded();
			GameLog.AddLog("buy", "gem 100");
			GameLog.AddLog("buy", "coin 5");
			// The prefs file must not hold the entry in plain text.
			Assert.DoesNotContain("gem 100", File.ReadAllText(Path.Combine(play.Data, "PlayerPrefs.json")));

			play.Restart();
			// Entries come back in the order added, joined by '|'.
			Assert.Equal("gem 100|coin 5", GameLog.GetLog("buy"));
			GameLog.ClearLog("buy");
			Assert.Null(GameLog.GetLog("buy"));

			GameLog.AddLog("buy", "gem 100");
			string cipher = PlayerPrefs.GetString("buy");
			// One character of the stored text is flipped between 'A' and 'B'. After a restart the
			// log reads null and the key is gone.
			PlayerPrefs.SetString("buy", cipher.Substring(0, 5) + (cipher[5] == 'A' ? 'B' : 'A') + cipher.Substring(6));
			play.Restart();
			Assert.Null(GameLog.GetLog("buy"));
			Assert.False(PlayerPrefs.HasKey("buy"));
		}
	}
}
