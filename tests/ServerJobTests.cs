using System.IO;
using SimpleJSON;
using UnityEngine;
using Xunit;
using ZallaDexLogin;

namespace Tests
{
	public class ServerJobTests
	{
		[Fact]
		public void ClaimingTheCurrentMissionCreditsItAndShowsTheNext()
		{
			Play play = new Play().Loaded();
			play.Do("send P5UI_310_Mission Collect");
			Assert.Equal(0, (double)PXSave.instance.coin);
			for (int i = 0; i < 3; i++) GameServer.reportBattle(new JSONClass(), (e, m) => { }); // three hands, as MjScoring reports them

			play.Restart();
			play.Loaded();
			Assert.Contains("(3/3)", play.Do("show P5UI_310_Mission/m_MissionInfo"));
			play.Do("send P5UI_310_Mission Collect");
			Assert.Equal(500, (double)PXSave.instance.coin);
			Assert.Equal("P5UI_310_Mission/m_MissionInfo: Win mahjong games\n(0/1)\nP5UI_310_Mission/CoinValue: 800\nP5UI_310_Mission/ExpValue: 150\n",
				play.Do("show P5UI_310_Mission"));
		}

		[Fact]
		public void InvitingNobodyEarnsNothingAndTheShareCarriesThePlayersFigures()
		{
			Play play = new Play().Loaded();
			PXSave.instance.MaxLevel = 120;
			PXSave.instance.ReincarnCount = 3;
			PXSave.instance.MaxPetLv = 45;
			play.Do("click P5UI_200/m_InviteButton");
			Assert.Equal(0, (double)PXSave.instance.coin);
			Assert.Equal(0, GameServer.playerStats["coin"].AsInt);

			play.Do("click P5UI_200/m_ShareButton");
			JSONNode share = JSON.Parse(File.ReadAllText(Path.Combine(play.Data, "server.json")))["accounts"][0]["share"];
			Assert.Equal("Top level: 120,Reincarnations: 3,Top pet level: 45", (string)share["description"]);
		}
	}
}
