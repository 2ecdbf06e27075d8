/*
 * Checks the Title scene through a Game: the opening sound and buttons, the three mode buttons
 * with their events, sign-in and scene loads, the quit dialog, the settings and credits pages, the
 * store and privacy links, and signing out once signed in.
 */
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class TitleTests
	{
		[Fact]
		public void TitleAppearsWithOpeningSoundAndNoLogout()
		{
			using (var g = new Game())
			{
				Assert.Contains("[sound] play opening volume 1", g.Log);
				// Item master 1 costs 100 coins, read straight from the game manager at the Title.
				Assert.Equal(100, GameManager.Instance.GetItemMaster(1).coin);
				string show = g.Show();
				Assert.Contains("[ClassicButton]", show);
				Assert.DoesNotContain("[Logout]", show);
				Assert.DoesNotContain("[exception]", g.Log);
			}
		}

		[Fact]
		public void StartClassicSignsInFadesAndLoadsMainClassic()
		{
			using (var g = new Game())
			{
				g.Run("click ClassicButton");
				string log = g.Log;
				Assert.Contains("[flurry] event Top_Classic_Tap", log);
				Assert.Contains("[sound] play BGM loop volume 1", log);
				Assert.Contains("[sound] play BGMRhythm loop volume 0", log);
				Assert.Contains("[sound] play button volume 1", log);
				Assert.Contains("[gpgs] signed in as local player", log);
				// The click starts a fade; the scene loads only after the one-second wait.
				Assert.DoesNotContain("[scene] load", log);
				g.Run("wait 1");
				Assert.Contains("[scene] load MainClassic", g.Log);
				Assert.Equal("MainClassic", Engine.SceneName);
				Assert.NotNull(Game.Find("SoundManager"));
			}
		}

		[Fact]
		public void StartEndlessLoadsMainEndressWithEndlessTracks()
		{
			using (var g = new Game())
			{
				g.Run("click PlusButton", "wait 1");
				Assert.Contains("[flurry] event Top_Plus_Tap", g.Log);
				Assert.Contains("[sound] play endlessBGMRhythm loop volume 0", g.Log);
				Assert.Equal("MainEndress", Engine.SceneName);
			}
		}

		[Fact]
		public void StartMultiplayerPausesPhotonQueueFirst()
		{
			using (var g = new Game())
			{
				g.Run("click MultiButton");
				// The message queue is paused as the Title is left and runs again once
				// MainMultiplayer has loaded.
				Assert.False(PhotonNetwork.isMessageQueueRunning);
				Assert.Contains("[flurry] event Top_Multi_Tap", g.Log);
				g.Run("wait 1");
				Assert.Equal("MainMultiplayer", Engine.SceneName);
				Assert.True(PhotonNetwork.isMessageQueueRunning);
			}
		}

		[Fact]
		public void QuitDialogNoStaysYesQuits()
		{
			using (var g = new Game())
			{
				g.Run("click QuitButton");
				Assert.Contains("dialog: Quit game? [Yes/No]", g.Show());
				g.Run("answer no");
				// No leaves the game running; a second click followed by Yes sets Quit.
				Assert.False(g.Player.Quit);
				g.Run("click QuitButton", "answer yes");
				Assert.True(g.Player.Quit);
			}
		}

		[Fact]
		public void SettingsHideTheTitleAndCreditsComeBackToSettings()
		{
			using (var g = new Game())
			{
				g.Run("click SettingButton");
				// Settings hide the logo and disable the front canvas instead of leaving the
				// scene.
				Assert.False(Game.Find("TitleLogo").activeSelf);
				Assert.False(Game.Find("TitleFrontCanvas").GetComponent<Canvas>().enabled);
				string settings = g.Show();
				Assert.Contains("[CreditButton]", settings);
				Assert.DoesNotContain("[ClassicButton]", settings);

				g.Run("click CreditButton");
				string credits = g.Show();
				Assert.Contains("CreditText: Credits", credits);
				Assert.DoesNotContain("[CreditButton]", credits);

				// From the credits, the settings button goes back to the settings page, then closes it.
				g.Run("click SettingButton");
				Assert.Contains("[CreditButton]", g.Show());
				g.Run("click SettingButton");
				Assert.True(Game.Find("TitleLogo").activeSelf);
				Assert.Contains("[ClassicButton]", g.Show());
				// Over three clicks of SettingButton, the Setting event is logged only twice.
				Assert.Equal(2, g.Log.Split('\n').Count(l => l == "[flurry] event Top_Setting_Tap"));
			}
		}

		[Fact]
		public void PrivacyPolicyAndStorePagesOpenInTheBrowser()
		{
			using (var g = new Game())
			{
				g.Run("click SettingButton", "click PrivacyPolicyButton", "click StoreButton");
				Assert.Contains("[url] http://www.publisher.example/products/privacypolicy_en.html", g.Log);
				Assert.Contains("[flurry] event Premium_Clasic", g.Log);
				Assert.Contains("[url] https://play.google.com/store/apps/details?id=com.example.puzzlegame.premium", g.Log);
				// After StoreButton opens the store page, PremiumButton is inactive.
				Assert.False(Game.Find("PremiumButton").activeSelf);
			}
		}

		[Fact]
		public void CommercialCodePlaysTheTapSound()
		{
			using (var g = new Game())
			{
				g.Run("click SettingButton");
				// Only output after the click is checked, so an earlier tap sound cannot satisfy
				// the assertion.
				int n = g.Player.Output.Count;
				g.Run("click CommercialCodeButton");
				Assert.Contains("[sound] play tap volume 1", g.Since(n));
			}
		}

		[Fact]
		public void SignOutHidesLogoutOnceSignedIn()
		{
			using (var g = new Game())
			{
				// Signing in happens on the first mode start; back at the Title, Logout shows.
				g.Run("click PlusButton", "wait 1.5", "click TitleBackButton", "wait 1", "click SettingButton");
				Assert.Contains("[Logout]", g.Show());
				g.Run("click Logout");
				Assert.Contains("[gpgs] signed out", g.Log);
				// Signing out clears IsGPSLogin and hides Logout again.
				Assert.False(SocialPlayManager.Instance.IsGPSLogin);
				Assert.DoesNotContain("[Logout]", g.Show());
			}
		}
	}
}
