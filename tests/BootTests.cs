/*
 * Checks start-up and shared helpers. It covers the first scene's progress text until the switch
 * to the loading scene, and the loading label's dot cycle. It also covers the send command
 * reaching one of two overloads, and number formatting with unit suffixes, including under a comma
 * culture. It also checks the points, direction and length of three curve types. The first test
 * steps frames directly with Runtime.Frame and collects each distinct text the progress label
 * shows.
 */
using System.Collections.Generic;
using System.Globalization;
using SimpleMath;
using Start;
using UnityEngine;
using UnityEngine.StandIn;
using Xunit;

namespace Tests
{
	public class BootTests
	{
		[Fact]
		public void FirstSceneShowsProgressThenLoadsTheGame()
		{
			Play play = new Play();
			List<string> seen = new List<string>();
			// Runs at most 40 frames and stops once the active scene is no longer "first". Empty
			// show output and repeated text are not recorded.
			for (int i = 0; i < 40 && Runtime.ActiveScene == "first"; i++)
			{
				string shown = play.Do("show ObbFirstLoadScene");
				if (shown != "" && !seen.Contains(shown)) seen.Add(shown);
				Runtime.Frame();
			}
			Assert.Contains("ObbFirstLoadScene/loadingProgress: Loading 50%...\n", seen);
			// The last distinct text is the 80% one, and by then the first scene's object is gone.
			Assert.Equal("ObbFirstLoadScene/loadingProgress: Loading 80%...\n", seen[seen.Count - 1]);
			Assert.Equal("loading", Runtime.ActiveScene);
			Assert.Null(GameObject.Find("ObbFirstLoadScene"));
		}

		[Fact]
		public void LoadingLabelCyclesItsDots()
		{
			Play play = new Play().Loaded();
			Assert.Contains("is not active", Host.Execute("show Loading/Label")); // hidden until the game shows it
			// After Show, one frame runs before reading. Every half second one dot is added up to
			// three, then the text goes back to no dots.
			Loading.Show();
			Runtime.Frame();
			List<string> seen = new List<string>();
			for (int i = 0; i < 5; i++)
			{
				seen.Add(play.Do("show Loading/Label").Trim());
				play.Do("wait 0.5");
			}
			Assert.Equal(new[] { "Loading/Label: Loading", "Loading/Label: Loading.", "Loading/Label: Loading..", "Loading/Label: Loading...", "Loading/Label: Loading" }, seen);
		}

		[Fact]
		public void SendReachesAMethodOfSeveralForms()
		{
			Play play = new Play();
			PXSave.instance.coin = 1000;
			play.Loaded();
			play.Do("click Menu/MainHall");
			play.Do("click MainHall/m_ItemList[0]");
			play.Do("wait 2");
			// An empty reply means the send went through; the listed name tag shows the game then
			// reacted.
			Assert.Equal("", play.Do("send MjGameControl ReserveTile 5")); // ReserveTile(int) beside ReserveTile(List<int>)
			Assert.Contains("MjGameControl/nameTags[0]", play.Do("show MjGameControl"));
		}

		/// <summary>
		/// Values under 1000 show whole; K, M and B come at 1e3, 1e6 and 1e9, with two decimals.
		/// 3.1e9 shows 3.09B, so the digits are cut, not rounded. 7e15 shows 7AA, and 1e95 falls
		/// back to exponent form.
		/// </summary>
		[Theory]
		[InlineData(999, "999")]
		[InlineData(1500, "1.50K")]
		[InlineData(2.5e6, "2.50M")]
		[InlineData(3.1e9, "3.09B")]
		[InlineData(7e15, "7AA")]
		[InlineData(1e95, "1E+95")]
		public void NumbersShowWithTheirUnit(double value, string shown)
		{
			Assert.Equal(shown, ACValue.instance.SetString(value));
		}

		[Fact]
		public void NumbersShowTheSameWhereTheDecimalMarkIsAComma()
		{
			CultureInfo comma = (CultureInfo)CultureInfo.InvariantCulture.Clone();
			comma.NumberFormat.NumberDecimalSeparator = ",";
			// The comma culture is set as current and put back in finally, so later tests run
			// under the invariant culture. The Same check shows SetString leaves the culture as it
			// is.
			CultureInfo.CurrentCulture = comma;
			try
			{
				// Under a comma culture the output still uses a point: 999.5 shows its whole part,
				// and 2.5e6 shows 2.50M.
				Assert.Equal("999 2.50M", ACValue.instance.SetString(999.5) + " " + ACValue.instance.SetString(2.5e6));
				Assert.Same(comma, CultureInfo.CurrentCulture);
			}
			finally
			{
				CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
			}
		}

		[Fact]
		public void CurvesGivePointsForwardAndLength()
		{
			// A sine curve from the origin to (10,0,0). A quarter of the way it is at x 2.5 and y
			// −20, its forward equals the vector to the end, and its length lies between 80 and
			// 90.
			SinCurve sin = new SinCurve(Vector3.zero, new Vector3(10, 0, 0)).Setup(1, 2, 0, 0);
			Assert.Equal(new Vector3(2.5f, -20, 0), sin.GetPointAtTime(0.25f));
			Assert.Equal(new Vector3(10, 0, 0), sin.GetForward());
			Assert.Equal(CurveType.Sin, sin.GetCurveType());
			Assert.InRange(sin.GetCurveLength(), 80f, 90f);

			SpiralInCurve spiralIn = new SpiralInCurve(new Vector3(1, 0, 0), Vector3.zero);
			// A quarter of the way the inward spiral is at distance 0.75 from the end, a quarter
			// turn around, and its length equals 2π.
			Assert.Equal(new Vector3(0, 0.75f, 0), spiralIn.GetPointAtTime(0.25f));
			Assert.Equal(2f * Mathf.PI, spiralIn.GetCurveLength(), 4);

			SpiralOutCurve spiralOut = new SpiralOutCurve(Vector3.zero, new Vector3(0, 2, 0)).Setup(0.5f);
			// With Setup(0.5), the outward spiral toward (0,2,0) is at (−1,0,0) halfway.
			Assert.Equal(new Vector3(-1, 0, 0), spiralOut.GetPointAtTime(0.5f));
			Assert.Equal(CurveType.SpiralOut, spiralOut.GetCurveType());
		}
	}
}
