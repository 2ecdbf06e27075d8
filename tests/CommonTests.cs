/*
 * Builds a fresh game for each test with the harness's Game and checks behaviour shared across
 * modes through three outputs: values from the catalogue managers, lines the engine writes to its
 * log, and the objects and PlayerPrefs left behind. Host commands such as click, wait, tap and
 * swipe advance simulated time, so each assertion sees the state after that time.
 */
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

namespace Tests
{
	// The common jobs the Title carries: the item catalogue, ads, analytics and the tap sparkle.
	public class CommonTests
	{
		[Fact]
		public void ItemCatalogueFollowsTheDeviceLanguage()
		{
			// Under a Japanese device language the catalogue still returns the English name; of
			// the three languages tried, only Simplified Chinese gets its own text.
			using (new Game(SystemLanguage.Japanese))
				Assert.Equal("Stage Skip", GameManager.Instance.GetItemMaster(1).name);
			using (new Game(SystemLanguage.ChineseSimplified))
			{
				Assert.Equal("跳过关卡", GameManager.Instance.GetItemMaster(1).name);
				// GameManager's list has an item 4 costing 300 coins, but MultiManager's list has
				// none, and asking it for id 4 throws KeyNotFoundException.
				Assert.Equal(300, GameManager.Instance.GetItemMaster(4).coin);
				Assert.Equal("跳过关卡", MultiManager.Instance.GetItemMaster(1).name);
			}
			using (new Game(SystemLanguage.English))
			{
				Assert.Equal("Stage Skip", GameManager.Instance.GetItemMaster(1).name);
				Assert.Equal(100, MultiManager.Instance.GetItemMaster(3).coin);
				Assert.Throws<System.Collections.Generic.KeyNotFoundException>(() => MultiManager.Instance.GetItemMaster(4));
			}
		}

		[Fact]
		public void ItemCatalogueReadsWindowsLineEndsAsPlainOnes()
		{
			using (new Game(SystemLanguage.English))
			{
				// Both catalogue assets are replaced in the engine's asset table with CRLF copies
				// while the expected descriptions stay the same, so no carriage return may reach
				// the parsed text.
				foreach (string path in new[] { "Masters/itemList_ja", "Masters/itemListM_ja" })
					Engine.Assets[path] = new TextAsset(((TextAsset)Resources.Load(path)).text.Replace("\n", "\r\n"));
				// Clearing the private static singleton makes the next Instance build a new
				// GameManager that reads the rewritten asset instead of reusing the catalogue
				// parsed at startup.
				typeof(GameManager).GetField("m_instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, null);
				Assert.Equal("Skips the current target.", GameManager.Instance.GetItemMaster(1).description);
				Assert.Equal("Breaks the next targets.", GameManager.Instance.GetItemMaster(4).description);
				Assert.Equal("Skips the current target.", MultiManager.Instance.GetItemMaster(1).description);
			}
		}

		[Fact]
		public void InterstitialLoadsAtStartAndShowsOnTheFifthGame()
		{
			using (var g = new Game())
			{
				Assert.Contains("[admob] interstitial ADMOB_INTERSTITIAL_ID_PLACEHOLDER loaded", g.Log);
				AdMobManager admob = Object.FindObjectOfType<AdMobManager>();
				// Four counted games leave the interstitial unshown; the fifth lets it show, and
				// showing resets the stored count to 0.
				for (int i = 0; i < 4; i++) admob.IncrementGameCount();
				admob.ShowInterstitialAd();
				Assert.DoesNotContain("interstitial ADMOB_INTERSTITIAL_ID_PLACEHOLDER shown", g.Log);
				admob.IncrementGameCount();
				admob.ShowInterstitialAd();
				Assert.Contains("[admob] interstitial ADMOB_INTERSTITIAL_ID_PLACEHOLDER shown", g.Log);
				Assert.Equal(0, PlayerPrefs.GetInt(AdMobManager.GAMECOUNT_KEY));
			}
		}

		[Fact]
		public void BannersAreKeptAcrossScenesAndHiddenAllTogether()
		{
			using (var g = new Game())
			{
				Object.FindObjectOfType<AdMobManager>().ShowBannerAd();
				g.Run("click PlusButton", "wait 1.5");
				AdMobManager admob = GameObject.Find("AdMobManager").GetComponent<AdMobManager>();
				admob.HideBannerAd();
				// In the new scene this manager holds no banner of its own, yet HideAllBannerAd
				// hides both banners shown so far.
				Assert.Contains("banner view null", g.Log);
				admob.ShowBannerAd();
				admob.HideAllBannerAd();
				Assert.Equal(2, g.Log.Split('\n').Count(l => l == "[admob] banner ADMOB_BANNER_ID_PLACEHOLDER hidden"));
				Assert.Single(Engine.Objects, o => o.GetComponent<AdmobContainer>() != null);
			}
		}

		[Fact]
		public void UnityAdsAndFlurryStartWithTheirKeys()
		{
			using (var g = new Game())
			{
				g.Run("wait 1");
				Assert.Contains("[unityads] initialised UNITYADS_GAME_ID_PLACEHOLDER", g.Log);
				Assert.Contains("[unityads] ad shown", g.Log);
				g.Run("wait 40");
				Assert.Single(g.Log.Split('\n'), l => l == "[unityads] ad shown");
				Assert.Contains("[flurry] session started with key FLURRY_API_KEY_PLACEHOLDER", g.Log);
			}
		}

		[Fact]
		public void TapSparklesAndFadesAwayButADragDoesNot()
		{
			using (var g = new Game())
			{
				g.Run("tap 360 640");
				GameObject effect = Game.Find("TapEffect(Clone)");
				Assert.NotNull(effect);
				Assert.Contains(Engine.Objects, o => o.name == "Spark(Clone)");
				g.Run("wait 1");
				// Unity's equality operator makes a destroyed object equal null, so this uses ==
				// rather than Assert.Null.
				Assert.True(effect == null);
				g.Run("swipe 100 640 400 640");
				Assert.Null(Game.Find("TapEffect(Clone)"));
			}
		}

		[Fact]
		public void ReturningToTheTitleKeepsOneOfEachPersistentObjectAndSignsInOnce()
		{
			using (var g = new Game())
			{
				// The Title is entered twice, yet sign-in happens once and each persistent object
				// exists once.
				g.Run("click PlusButton", "wait 1.5", "click TitleBackButton", "wait 1", "click ClassicButton", "wait 1");
				Assert.Single(g.Log.Split('\n'), l => l == "[gpgs] signed in as local player");
				Assert.Equal("MainClassic", Engine.SceneName);
				foreach (string name in new[] { "Util", "IDManager", "SoundManager", "FadeManager", "AdmobContainer", "FlurryManager(Clone)" })
					Assert.Single(Engine.Objects, o => o.name == name);
			}
		}
	}
}
