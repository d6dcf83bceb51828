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
			label.Text = "noSuchKey";
			Assert.Equal("Hint: noSuchKey\n", play.Do("show Hint"));

			Assert.Equal("You got Coin boost ×1.1!", Language.text("getItem", "ITC00"));
			Assert.Equal("Level 3 → level 8", Language.text("cohtap111").Replace("[oldlevel]", "3").Replace("[newlevel]", "8"));
			Assert.Equal("05:59:59", Language.timer(21599));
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
			Assert.Equal("Weekly boss", Language.text("weekboss"));
		}

		[Fact]
		public void TheGameLogIsKeptEncryptedAndATamperedEntryIsDropped()
		{
			Play play = new Play().Loaded();
			GameLog.AddLog("buy", "gem 100");
			GameLog.AddLog("buy", "coin 5");
			Assert.DoesNotContain("gem 100", File.ReadAllText(Path.Combine(play.Data, "PlayerPrefs.json")));

			play.Restart();
			Assert.Equal("gem 100|coin 5", GameLog.GetLog("buy"));
			GameLog.ClearLog("buy");
			Assert.Null(GameLog.GetLog("buy"));

			GameLog.AddLog("buy", "gem 100");
			string cipher = PlayerPrefs.GetString("buy");
			PlayerPrefs.SetString("buy", cipher.Substring(0, 5) + (cipher[5] == 'A' ? 'B' : 'A') + cipher.Substring(6));
			play.Restart();
			Assert.Null(GameLog.GetLog("buy"));
			Assert.False(PlayerPrefs.HasKey("buy"));
		}

		[Fact]
		public void ObjectsMoveAndCallsRunOverFrames()
		{
			new Play().Loaded();
			GameObject go = new GameObject("Row");
			int called = 0;
			go.MoveTo(new Vector3(10, 0, 0), 0.5f);
			GoUtil.Delay(() => called++, 1f, true);
			Runtime.Run(0.25f);
			Assert.InRange(go.transform.position.x, 3f, 7f);
			Assert.Equal(0, called);
			Runtime.Run(1f);
			Assert.Equal(new Vector3(10, 0, 0), go.transform.position);
			Assert.Equal(1, called);
		}

		[Fact]
		public void MahjongBitsAndScoreTexts()
		{
			Assert.True(GoUtil.HasBit(0b10100, 2));
			Assert.False(GoUtil.HasBit(0b10100, 3));
			Assert.Equal(2, GoUtil.BitCount(0b10100));
			Assert.Equal(0b10000, GoUtil.DeleteBit(0b10100, 2));
			Assert.Equal(new[] { 4, 4, 4 }, new int[3].Populate(4));
			Assert.Equal("１６", 16.toFullWidthString());
			Assert.Equal("+1,200", 1200L.ChangeString());
			Assert.Equal("-600", (-600L).ChangeString());
			Assert.Equal("0", 0.ChangeString());
			Assert.Equal("+1.50K", 1500L.MjStringChange());
			Assert.Equal(InGameCurrencyProbe.gem, "gem".ParseEnum<InGameCurrencyProbe>());
		}

		enum InGameCurrencyProbe { coin, gem }
	}
}
