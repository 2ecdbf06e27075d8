using System.IO;
using System.Linq;
using Endless;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
	public class EndlessTests
	{
		// From the Title into the Endless home, with PlayerPrefs set first where a test needs them.
		static Game Home(params string[] prefs)
		{
			var g = new Game();
			foreach (string p in prefs) PlayerPrefs.SetInt(p.Split('=')[0], int.Parse(p.Split('=')[1]));
			return g.Run("click PlusButton", "wait 1.5");
		}

		static Game Play(Game g) { return g.Run("click PlayButton", "wait 2"); }

		// Snap the block to the goal's pose (the debug button), then dash into the box.
		static void Clear(Game g, int times = 1)
		{
			for (int i = 0; i < times; i++) g.Run("click FButton", "frames 3", "tap 360 400", "wait 1.8");
		}

		// Dash into the box in a pose the goal does not take (flicking up while the pose would pass).
		static void Fail(Game g, int times = 1)
		{
			for (int i = 0; i < times; i++)
			{
				for (int k = 0; k < 4 && Matches(); k++) g.Run("swipe 360 300 360 700");
				g.Run("tap 360 400", "wait 1.8");
			}
		}

		// The game's own pose check for the current goal.
		static bool Matches()
		{
			return (bool)typeof(CheckClear).GetMethod("NearEnoughtToClear", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(Cam<CheckClear>(), null);
		}

		// Runs frames until the result screen shows the score.
		static void Result(Game g)
		{
			for (int i = 0; i < 300 && Result("ScoreText") == ""; i++) g.Run("frames 1");
		}

		static T Cam<T>() where T : Component { return Camera.main.GetComponent<T>(); }
		static GameObject In(string canvas, string path) { return Game.Find(canvas).transform.Find(path).gameObject; }
		static string Run(string name) { return In("GameFrontCanvas", "FadeGroup/" + name).GetComponent<Text>().text; }
		static string Result(string name) { return In("GameEndFrontCanvas", "FadeGroup/" + name).GetComponent<Text>().text; }
		static int Sign() { return Enumerable.Range(0, 12).First(n => Game.Find("ComboBack" + n).activeSelf); }
		static int LitStars(int sign)
		{
			return Game.Find("ComboBack" + sign).transform.Cast<Transform>().Count(t => t.GetComponent<StarEffect>() != null && t.GetComponent<Image>().enabled);
		}
		static float Alpha(string name) { return Game.Find(name).GetComponent<Image>().color.a; }
		static GameObject Block() { return Engine.Objects.First(o => o.GetComponent<Rigidbody>() != null); }

		// Plays runs (retiring each) until the sign drawn for the run needs at least `stars` combos for its fever.
		static void PlayUntilSign(Game g, int stars)
		{
			for (Play(g); Host.Scenes.EndlessSignStars[Sign()] < stars; Play(g))
				g.Run("click StopButton", "click RetireButton", "wait 1.5", "click ResultBackButton", "wait 2.5");
		}

		[Fact]
		public void E1_HomeShowsCoinsPricesAndSignsByWhatIsBoughtAndAffordable()
		{
			using (var g = Home("BoughtZodiac0=1"))
			{
				g.Run("wait 0.5");
				Assert.Contains("CoinText: 000100", g.Show());
				Assert.Equal(new[] { "100", "150", "200", "300" }, Enumerable.Range(1, 4).Select(i => In("HomeFrontCanvas", "FadeGroup/BlinkGroup/Text" + i).GetComponent<Text>().text));
				Assert.False(In("HomeFrontCanvas", "FadeGroup/BlinkGroup/Text1").activeSelf);
				Assert.Equal(1f, Alpha("ZodiacImage1"));
				Assert.Equal(0.1f, Alpha("ZodiacImage4"));
				var blinks = Enumerable.Range(0, 12).Select(i => { g.Run("frames 1"); return Alpha("ZodiacImage3"); }).Distinct().OrderBy(a => a);
				Assert.Equal(new[] { 0.1f, 0.3f }, blinks);
				Assert.Equal(1, g.Log.Split('\n').Count(l => l == "[gpgs] achievement YOUR_ACHIEVEMENT_ID_13 progress 100"));
				Assert.DoesNotContain("[exception]", g.Log);
			}
		}

		[Fact]
		public void E2_PlayFliesToTheRunwayAndStartsTheRun()
		{
			using (var g = Home())
			{
				g.Run("click PlayButton");
				Assert.Contains("[sound] fade endlessBGMRhythm to 1", g.Log);
				g.Run("wait 2");
				string show = g.Show();
				Assert.Contains("ScoreText: 0", show);
				Assert.Contains("SpeedLabel: 4.00", show);
				Assert.DoesNotContain("[PlayButton]", show);
				Assert.False(Game.Find("ZodiacImageCanvas").activeSelf);
				Assert.Equal(new Vector3(0, -1, -125), Camera.main.transform.position, new Near(3));
				Assert.Equal(50f, Camera.main.fieldOfView);
				Transform runway = GameObject.Find("runway1").transform;
				Assert.All(Enumerable.Range(1, 10), i => Assert.NotNull(runway.Find("GoalTargetBox" + i + "/Glass(Clone)")));
				Assert.NotNull(runway.Find("GoalTargetBox1/Object00(Clone)"));
				Assert.Equal("Object00(Clone)", Block().name);
				Assert.True(In("GameFrontCanvas", "FadeGroup/LifeImage1_1").activeSelf);
				Assert.Equal(0, LitStars(Sign()));
				Assert.DoesNotContain("[exception]", g.Log);
			}
		}

		[Fact]
		public void E3_FlicksTurnTheBlockAQuarterAndATapDashes()
		{
			using (var g = Play(Home()))
			{
				g.Run("swipe 300 500 600 500");
				Assert.Equal(new Vector3(0, 270, 0), Block().transform.eulerAngles, new Near(0.01f));
				g.Run("swipe 300 500 400 500");
				Assert.Equal(new Vector3(0, 270, 0), Block().transform.eulerAngles, new Near(0.01f));
				g.Run("swipe 300 700 300 300");
				Assert.True(Quaternion.Angle(Quaternion.Euler(270, 270, 90), Block().transform.rotation) < 0.01f);
				Assert.Equal(2, g.Log.Split('\n').Count(l => l == "[sound] play rotate volume 1"));
				g.Run("tap 360 400");
				Assert.Contains("[sound] play speedUp volume 1", g.Log);
				Assert.Equal("40.00", Run("SpeedLabel"));
			}
		}

		[Fact]
		public void E4_ClearsScoreFailsCostLivesAndTheThirdFailEndsTheRun()
		{
			using (var g = Play(Home()))
			{
				Clear(g);
				Assert.Equal("1", Run("ScoreText"));
				Assert.Equal("1", Run("ClearCountText"));
				Transform runway = GameObject.Find("runway1").transform;
				Assert.False(runway.Find("GoalTargetBox1/Glass(Clone)").gameObject.activeSelf);
				Assert.NotNull(runway.Find("GoalTargetBox11"));
				Assert.NotNull(runway.Find("GoalTargetBox2/Object00(Clone)"));
				Fail(g);
				Assert.Contains("[sound] play hit volume 1", g.Log);
				Assert.False(In("GameFrontCanvas", "FadeGroup/LifeImage3_3").activeSelf);
				Assert.False(runway.Find("Wall2").gameObject.activeSelf);
				Assert.Equal("1", Run("ScoreText"));
				Fail(g, 2);
				g.Run("wait 1");
				// One clear, and one bonus for the dash that reached it.
				Assert.Contains("[gpgs] score 2 to leaderboard YOUR_LEADERBOARD_ID_01", g.Log);
				Assert.Contains("[ResultBackButton]", g.Show());
				Assert.Equal(102, PlayerPrefs.GetInt("EndlessCoin"));
			}
		}
		[Fact]
		public void E5_CombosLightTheSignsStarsAndAFullSignStartsTheFeverWithItsTutorial()
		{
			using (var g = Play(Home()))
			{
				int sign = Sign(), stars = Host.Scenes.EndlessSignStars[sign];
				Clear(g, stars - 1);
				Assert.Equal(stars - 1, LitStars(sign));
				Assert.False(Game.Find("FeverStart").activeSelf);
				Clear(g);
				Assert.True(Game.Find("FeverStart").activeSelf);
				Assert.True(Game.Find("EF_FeverTail(Clone)").activeInHierarchy);
				Assert.Contains("[sound] play endlessFeverBGM loop volume 1", g.Log);
				Assert.Equal(0f, Time.timeScale);
				Assert.True(Game.Find("Tap").activeSelf);
				g.Run("tap 360 400", "wait 1.8");
				Assert.Equal(1f, Time.timeScale);
				Assert.Equal(1, PlayerPrefs.GetInt("FeverTutorial"));
				Assert.False(Game.Find("Tap").activeSelf);
				Assert.Equal((stars + 1).ToString(), Run("ScoreText"));
				Assert.Equal((stars - 1).ToString(), Run("ClearCountText"));
				for (int i = 0; i < 10 && Game.Find("FeverStart").activeSelf; i++) g.Run("tap 360 400", "wait 1.8");
				Assert.NotEqual(sign, Sign());
				Assert.Equal(0, LitStars(Sign()));
				Assert.False(Game.Find("EF_FeverTail(Clone)").activeInHierarchy);
				Assert.Contains("[sound] play endlessBGM loop volume 1", g.Log);
				Assert.DoesNotContain("[exception]", g.Log);
			}
		}

		[Fact]
		public void E6_DashedClearsEarnABonusThatTheResultAddsToTheBestScore()
		{
			using (var g = Play(Home()))
			{
				Clear(g);
				Assert.Equal("onBonus", In("GameFrontCanvas", "FadeGroup/BounusImage").GetComponent<Animator>().lastTrigger);
				g.Run("click FButton", "wait 12.5");
				Assert.Equal("2", Run("ScoreText"));
				Assert.Equal("2", Run("BestScoreText"));
				Assert.Equal(1, Cam<ArrivalControl>().Bonus);
				Fail(g, 3);
				Result(g);
				Assert.Equal("2", Result("ScoreText"));
				Assert.Equal("1", Result("CoinText"));
				g.Run("wait 1");
				Assert.Equal("3", Result("ScoreText"));
				Assert.Equal("0", Result("CoinText"));
				Assert.True(In("GameEndFrontCanvas", "FadeGroup/NewBestScoreLabel").GetComponent<Image>().enabled);
				Assert.Equal(3, PlayerPrefs.GetInt("EndlessBestScore"));
				Assert.Equal(103, PlayerPrefs.GetInt("EndlessCoin"));
			}
		}

		[Fact]
		public void BestScoreStaysWhenALaterRunScoresLess()
		{
			using (var g = Play(Home("EndlessBestScore=3")))
			{
				Assert.Equal("3", Run("BestScoreText"));
				Fail(g, 3);
				Result(g);
				Assert.Equal("0", Result("ScoreText"));
				Assert.True(In("GameEndFrontCanvas", "FadeGroup/BestScoreLabel").GetComponent<Image>().enabled);
				Assert.False(In("GameEndFrontCanvas", "FadeGroup/NewBestScoreLabel").GetComponent<Image>().enabled);
				Assert.Equal(3, PlayerPrefs.GetInt("EndlessBestScore"));
			}
		}

		[Fact]
		public void BonusNeedsADashOfAtLeastTwoFifthsOfTheGapBetweenBoxes()
		{
			using (var g = Play(Home()))
			{
				// A dash 15 units before the box, then one from the last box (48 units).
				g.Run("click FButton", "wait 6", "tap 360 400", "wait 1");
				Assert.Equal("1", Run("ScoreText"));
				Assert.Equal(0, Cam<ArrivalControl>().Bonus);
				Clear(g);
				Assert.Equal(1, Cam<ArrivalControl>().Bonus);
			}
		}

		[Fact]
		public void E7_ItemsArePickedFreeAtHomeAndUsedInTheRun()
		{
			using (var g = Home())
			{
				g.Run("click ItemButton0", "click ItemButton1", "click ItemButton3", "click SetBox0");
				Transform blink = In("HomeFrontCanvas", "FadeGroup/BlinkGroup").transform;
				Assert.NotNull(blink.Find("SetBox0/ItemImage2(Clone)"));
				Assert.NotNull(blink.Find("SetBox1/ItemImage4(Clone)"));
				Assert.Equal(0, blink.Find("SetBox2").childCount);
				Assert.Equal(100, Cam<CoinControl>().Coin);
				g.Run("click ItemButton4");
				Assert.Contains("[flurry] event Plus_Buy_Life", g.Log);
				Assert.False(Game.Find("ItemButton4").activeSelf);
				Assert.True(Game.Find("LifeScaleUp").activeSelf);
				Play(g);
				Assert.False(Game.Find("LifeScaleUp").activeSelf);
				Assert.Contains("[flurry] event Plus_Buy_Stop", g.Log);
				Assert.Contains("[flurry] event Plus_Buy_Meteor", g.Log);
				Assert.True(In("GameFrontCanvas", "FadeGroup/LifeImage2_2").activeSelf);
				Assert.Equal(0.2f, In("GameFrontCanvas", "FadeGroup/SetBox2").GetComponent<Image>().color.a);
				// A tap on the empty box wastes nothing: the others come back at once.
				g.Run("click ItemSetButton2");
				Assert.True(Game.Find("ItemSetButton0").GetComponent<Button>().interactable);
				g.Run("click ItemSetButton0");
				Assert.Contains("[sound] play endlessClock volume 1", g.Log);
				Assert.Contains("[flurry] event Plus_Use_Stop", g.Log);
				Assert.False(Game.Find("ItemSetButton1").GetComponent<Button>().interactable);
				float z = Camera.main.transform.position.z;
				g.Run("wait 2");
				Assert.Equal(z, Camera.main.transform.position.z, 3);
				g.Run("wait 3");
				Assert.True(Game.Find("ItemSetButton1").GetComponent<Button>().interactable);
				Assert.False(Game.Find("ItemSetButton0").GetComponent<Button>().interactable);
			}
		}

		[Fact]
		public void ItemEffectsClearTargetsShrinkTheBlockAndSkip()
		{
			using (var g = Home())
			{
				g.Run("click ItemButton3", "click ItemButton2", "click ItemButton0");
				Play(g);
				g.Run("click ItemSetButton0", "frames 10");
				Assert.NotNull(GameObject.Find("ItemMeteorParticle"));
				g.Run("wait 3");
				Assert.Null(GameObject.Find("ItemMeteorParticle"));
				Assert.Equal("3", Run("ScoreText"));
				Assert.NotEqual("Object00(Clone)", Block().name);
				Transform runway = GameObject.Find("runway1").transform;
				Assert.NotNull(runway.Find("GoalTargetBox4/" + Block().name));
				g.Run("click ItemSetButton1", "wait 1.5");
				Assert.Contains("[sound] play endlessShooting volume 1", g.Log);
				Assert.Equal("Object00(Clone)", Block().name);
				Assert.NotNull(runway.Find("GoalTargetBox4/Object00(Clone)"));
				Assert.False(Cam<CameraControl>().isStopItem);
				g.Run("click ItemSetButton2", "wait 0.5");
				Assert.Contains("[sound] play endlessSkip volume 1", g.Log);
				Assert.Equal("3", Run("ScoreText"));
				Assert.False(runway.Find("GoalTargetBox4/Glass(Clone)").gameObject.activeSelf);
				Assert.NotNull(runway.Find("GoalTargetBox5/Object00(Clone)"));
			}
		}
	}

	// Compares vectors within a tolerance.
	class Near : System.Collections.Generic.IEqualityComparer<Vector3>
	{
		readonly float m_tolerance;
		public Near(float tolerance) { m_tolerance = tolerance; }
		public bool Equals(Vector3 a, Vector3 b) { return (a - b).magnitude <= m_tolerance; }
		public int GetHashCode(Vector3 v) { return 0; }
	}
}
