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
			for (int i = 0; i < times; i++) g.Run("click FButton", "tap 360 400", "wait 1.8");
		}

		// Dash into the box in the pose of the last goal, which the next one never shares.
		static void Fail(Game g, int times = 1)
		{
			for (int i = 0; i < times; i++) g.Run("tap 360 400", "wait 1.8");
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
