/*
 * Drives the booted game through Play's text commands and checks what reaches outside the game
 * world: a preference stored under "show", a line written to standard error, a sound, a web view
 * and the loading spinner. Each test starts a fresh run with its own data folder and first waits
 * through Loaded until the loading scene is active.
 */
using System;
using System.IO;
using DarkTonic.MasterAudio;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class OutsideTests
	{
		[Fact]
		public void EventPanelKeepsItsToggleInShowAndReadsItBack()
		{
			Play play = new Play().Loaded();
			play.Do("send EventPanel Init banner");
			play.Do("click EventPanel/m_ToggleBtn");
			Assert.Equal(1, PlayerPrefs.GetInt("show"));

			// After the restart the toggle reads false until Init is sent again, which reads the
			// stored 1 back; the next click then stores 0.
			play.Restart();
			play.Loaded();
			UIToggle toggle = GameObject.Find("EventPanel/m_ToggleBtn").GetComponent<UIToggle>();
			Assert.False(toggle.value);
			play.Do("send EventPanel Init banner");
			Assert.True(toggle.value);
			play.Do("click EventPanel/m_ToggleBtn");
			Assert.Equal(0, PlayerPrefs.GetInt("show"));
		}

		[Fact]
		public void ActivityBannerOpensItsWindowAndItsClickLogsTheKey()
		{
			Play play = new Play().Loaded();
			Assert.Equal("P5UI_Act/m_TitleMessage: Go To Website\n", play.Do("show P5UI_Act"));
			// Standard error is swapped for a writer to catch the click's log, and the finally
			// puts the old writer back even when the command fails.
			TextWriter error = Console.Error;
			StringWriter log = new StringWriter();
			Console.SetError(log);
			try { play.Do("click P5UI_Act/m_BannerButton"); }
			finally { Console.SetError(error); }
			Assert.Contains("P5UI_Act OnBannerClick , key = http://www.studio.example/", log.ToString());
		}

		[Fact]
		public void WebviewButtonLoadsItsPageWhichACloseMessageHides()
		{
			Play play = new Play().Loaded();
			GameObject button = GameObject.Find("WebviewButton");
			// A press broken by a drag does not count as a click: no sound plays and no web view
			// is made.
			UICamera.Notify(button, "OnPress", true);
			UICamera.Notify(button, "OnDrag", Vector2.one);
			UICamera.Notify(button, "OnPress", false);
			Assert.Null(MasterAudio.LastPlayed);
			Assert.Null(GameObject.Find("UniWebView"));

			play.Do("click WebviewButton");
			Assert.Equal("Click", MasterAudio.LastPlayed);
			UniWebView view = GameObject.Find("UniWebView").GetComponent<UniWebView>();
			Assert.Equal("http://www.studio.example/", view.url);
			Assert.True(view.isShowing);
			play.Do("send UniWebView ReceivedMessage uniwebview://close");
			Assert.False(view.isShowing);
			Assert.False(Loading.isShowing);

			// with the start's spinner gone, a press shows it after its delay
			play.Do("click WebviewButton");
			Assert.Equal("", play.Do("show Loading"));
			play.Do("wait 0.5");
			Assert.NotEqual("", play.Do("show Loading"));
		}

		[Fact]
		public void AWebPageThatFailsToLoadTakesTheSpinnerDown()
		{
			Play play = new Play().Loaded();
			// With the page set to fail, one second after the click both the view and the spinner
			// are down.
			UniWebView.Offline = true;
			play.Do("click WebviewButton");
			play.Do("wait 1");
			Assert.False(GameObject.Find("UniWebView").GetComponent<UniWebView>().isShowing);
			Assert.False(Loading.isShowing);
		}
	}
}
