/*
 * Drives the Endless mode end to end through the harness. Home enters its home screen with chosen
 * PlayerPrefs, Play starts a run, and Clear and Fail dash the block into the next box in a
 * matching or a non-matching pose. UI text is read by canvas name and child path, the main
 * camera's components expose game state, and Sign and LitStars read which sign is drawn and how
 * many of its stars are lit. Each test then checks scores, lives, coins, items, signs and effects
 * through text, log lines, PlayerPrefs or object state after simulated time.
 */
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
			// Each entry is "key=value" with an integer value; they are written after the Title
			// has started but before the Endless home loads, so the home reads them as it starts.
			foreach (string p in prefs) PlayerPrefs.SetInt(p.Split('=')[0], int.Parse(p.Split('=')[1]));
			return g.Run("click PlusButton", "wait 1.5");
		}

		static Game Play(Game g) { return g.Run("click PlayButton", "wait 2"); }

		// Snap the block to the goal's pose (the debug button), then dash into the box.
		static void Clear(Game g, int times = 1)
		{
			// The three frames let the snapped pose settle before the tap, and 1.8 seconds lets
			// the dash reach the box and resolve.
			for (int i = 0; i < times; i++) g.Run("click FButton", "frames 3", "tap 360 400", "wait 1.8");
		}

		// Dash into the box in a pose the goal does not take (flicking up while the pose would pass).
		static void Fail(Game g, int times = 1)
		{
			for (int i = 0; i < times; i++)
			{
				// Each upward flick is a quarter turn, and four quarter turns bring the block back
				// to where it began, so the loop stops at four flicks.
				for (int k = 0; k < 4 && Matches(); k++) g.Run("swipe 360 300 360 700");
				g.Run("tap 360 400", "wait 1.8");
			}
		}

		// The game's own pose check for the current goal.
		static bool Matches()
		{
			// Calls the game's private instance method on the main camera's CheckClear by
			// reflection, keeping its name exactly as the game spells it.
			return (bool)typeof(CheckClear).GetMethod("NearEnoughtToClear", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).Invoke(Cam<CheckClear>(), null);
		}

		// Runs frames until the result screen shows the score.
		static void Result(Game g) { Until(g, () => Result("ScoreText") != ""); }

		static void Until(Game g, System.Func<bool> done)
		{
			// Gives up silently after 300 frames, leaving the assertions that follow to report a
			// condition that never came true.
			for (int i = 0; i < 300 && !done(); i++) g.Run("frames 1");
		}

		static T Cam<T>() where T : Component { return Camera.main.GetComponent<T>(); }
		static GameObject In(string canvas, string path) { return Game.Find(canvas).transform.Find(path).gameObject; }
		static string Run(string name) { return In("GameFrontCanvas", "FadeGroup/" + name).GetComponent<Text>().text; }
		static string Result(string name) { return In("GameEndFrontCanvas", "FadeGroup/" + name).GetComponent<Text>().text; }
		/// <summary>
		/// Takes the index of the first active ComboBack among the twelve; First throws if none of
		/// them is active.
		/// </summary>
		static int Sign() { return Enumerable.Range(0, 12).First(n => Game.Find("ComboBack" + n).activeSelf); }
		static int LitStars(int sign)
		{
			// Counts only the sign's child stars that carry a StarEffect and whose Image is
			// enabled.
			return Game.Find("ComboBack" + sign).transform.Cast<Transform>().Count(t => t.GetComponent<StarEffect>() != null && t.GetComponent<Image>().enabled);
		}
		static float Alpha(string name) { return Game.Find(name).GetComponent<Image>().color.a; }
		/// <summary>
		/// Takes the first object with a Rigidbody as the block, so the block must be the only such
		/// object in the run.
		/// </summary>
		static GameObject Block() { return Engine.Objects.First(o => o.GetComponent<Rigidbody>() != null); }

		// Plays runs (retiring each) until the sign drawn for the run needs at least `stars` combos for its fever.
		static void PlayUntilSign(Game g, int stars)
		{
			// Each loop reads the drawn sign's star count from Host.Scenes.EndlessSignStars; when
			// it is too low, the run is paused, retired and left through the result screen, and a
			// new run is started.
			for (Play(g); Host.Scenes.EndlessSignStars[Sign()] < stars; Play(g))
				g.Run("click StopButton", "click RetireButton", "wait 1.5", "click ResultBackButton", "wait 2.5");
		}

		[Fact]
		public void HomeShowsCoinsPricesAndSignsByWhatIsBoughtAndAffordable()
		{
			using (var g = Home("BoughtZodiac0=1"))
			{
				g.Run("wait 0.5");
				// The home shows the default 100 coins padded to six digits.
				Assert.Contains("CoinText: 000100", g.Show());
				Assert.Equal(new[] { "100", "150", "200", "300" }, Enumerable.Range(1, 4).Select(i => In("HomeFrontCanvas", "FadeGroup/BlinkGroup/Text" + i).GetComponent<Text>().text));
				Assert.False(In("HomeFrontCanvas", "FadeGroup/BlinkGroup/Text1").activeSelf);
				// Image n stands for BoughtZodiac n-1: sign 0 is owned and shows at full alpha,
				// while image 4, priced 150, sits at 0.1 because 100 coins do not cover it.
				Assert.Equal(1f, Alpha("ZodiacImage1"));
				Assert.Equal(0.1f, Alpha("ZodiacImage4"));
				// Samples image 3's alpha over twelve frames: a sign priced at exactly the 100
				// coins held blinks between 0.1 and 0.3.
				var blinks = Enumerable.Range(0, 12).Select(i => { g.Run("frames 1"); return Alpha("ZodiacImage3"); }).Distinct().OrderBy(a => a);
				Assert.Equal(new[] { 0.1f, 0.3f }, blinks);
				// Owning sign 0 reports this achievement exactly once.
				Assert.Equal(1, g.Log.Split('\n').Count(l => l == "[gpgs] achievement YOUR_ACHIEVEMENT_ID_13 progress 100"));
				Assert.DoesNotContain("[exception]", g.Log);
			}
		}

		[Fact]
		public void PlayFliesToTheRunwayAndStartsTheRun()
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
				// After two seconds the camera has flown to the runway, within 3 units of this
				// point, with a 50 degree field of view.
				Assert.Equal(new Vector3(0, -1, -125), Camera.main.transform.position, new Near(3));
				Assert.Equal(50f, Camera.main.fieldOfView);
				Transform runway = GameObject.Find("runway1").transform;
				// Each of the ten boxes holds a glass pane, and the starting block sits in the
				// first box.
				Assert.All(Enumerable.Range(1, 10), i => Assert.NotNull(runway.Find("GoalTargetBox" + i + "/Glass(Clone)")));
				Assert.NotNull(runway.Find("GoalTargetBox1/Object00(Clone)"));
				Assert.Equal("Object00(Clone)", Block().name);
				Assert.True(In("GameFrontCanvas", "FadeGroup/LifeImage1_1").activeSelf);
				Assert.Equal(0, LitStars(Sign()));
				Assert.DoesNotContain("[exception]", g.Log);
			}
		}

		[Fact]
		public void FlicksTurnTheBlockAQuarterAndATapDashes()
		{
			using (var g = Play(Home()))
			{
				g.Run("swipe 300 500 600 500");
				// A 300 pixel right flick turns the block to yaw 270; the 100 pixel flick that
				// follows changes nothing and plays no rotate sound, so two rotate sounds are
				// logged in all.
				Assert.Equal(new Vector3(0, 270, 0), Block().transform.eulerAngles, new Near(0.01f));
				g.Run("swipe 300 500 400 500");
				Assert.Equal(new Vector3(0, 270, 0), Block().transform.eulerAngles, new Near(0.01f));
				Quaternion before = Block().transform.rotation;
				g.Run("swipe 300 700 300 300");
				// The upward flick turns the block -90 degrees about the world x axis, applied on
				// the left of the previous rotation.
				Assert.True(Quaternion.Angle(Quaternion.AngleAxis(-90, Vector3.right) * before, Block().transform.rotation) < 0.01f);
				Assert.Equal(2, g.Log.Split('\n').Count(l => l == "[sound] play rotate volume 1"));
				g.Run("tap 360 400");
				Assert.Contains("[sound] play speedUp volume 1", g.Log);
				// The tap dashes: the speed label jumps from 4.00 to 40.00.
				Assert.Equal("40.00", Run("SpeedLabel"));
			}
		}

		[Fact]
		public void ClearsScoreFailsCostLivesAndTheThirdFailEndsTheRun()
		{
			using (var g = Play(Home()))
			{
				Clear(g);
				Assert.Equal("1", Run("ScoreText"));
				Assert.Equal("1", Run("ClearCountText"));
				Transform runway = GameObject.Find("runway1").transform;
				// A clear hides the box's glass, adds an eleventh box to the runway and moves the
				// block into box 2.
				Assert.False(runway.Find("GoalTargetBox1/Glass(Clone)").gameObject.activeSelf);
				Assert.NotNull(runway.Find("GoalTargetBox11"));
				Assert.NotNull(runway.Find("GoalTargetBox2/Object00(Clone)"));
				Fail(g);
				Assert.Contains("[sound] play hit volume 1", g.Log);
				// A fail plays the hit sound, hides one life image and the wall of the box it hit,
				// and leaves the score unchanged.
				Assert.False(In("GameFrontCanvas", "FadeGroup/LifeImage3_3").activeSelf);
				Assert.False(runway.Find("Wall2").gameObject.activeSelf);
				Assert.Equal("1", Run("ScoreText"));
				Fail(g, 2);
				g.Run("wait 1");
				// One clear, and one bonus for the dash that reached it.
				Assert.Contains("[gpgs] score 2 to leaderboard YOUR_LEADERBOARD_ID_01", g.Log);
				Assert.Contains("[ResultBackButton]", g.Show());
				// The default 100 coins plus the final score of 2.
				Assert.Equal(102, PlayerPrefs.GetInt("EndlessCoin"));
			}
		}
		[Fact]
		public void CombosLightTheSignsStarsAndAFullSignStartsTheFeverWithItsTutorial()
		{
			using (var g = Play(Home()))
			{
				int sign = Sign(), stars = Host.Scenes.EndlessSignStars[sign];
				// One clear short of the sign's star count lights that many stars without starting
				// the fever.
				Clear(g, stars - 1);
				Assert.Equal(stars - 1, LitStars(sign));
				Assert.False(Game.Find("FeverStart").activeSelf);
				Clear(g);
				Assert.True(Game.Find("FeverStart").activeSelf);
				Assert.True(Game.Find("EF_FeverTail(Clone)").activeInHierarchy);
				Assert.Contains("[sound] play endlessFeverBGM loop volume 1", g.Log);
				// The first fever stops time while the Tap tutorial shows; the tap that follows
				// restores time and stores FeverTutorial as 1.
				Assert.Equal(0f, Time.timeScale);
				Assert.True(Game.Find("Tap").activeSelf);
				g.Run("tap 360 400", "wait 1.8");
				Assert.Equal(1f, Time.timeScale);
				Assert.Equal(1, PlayerPrefs.GetInt("FeverTutorial"));
				Assert.False(Game.Find("Tap").activeSelf);
				Assert.Equal((stars + 1).ToString(), Run("ScoreText"));
				Assert.Equal((stars - 1).ToString(), Run("ClearCountText"));
				// Up to ten more dashes end the fever; after it a different sign is drawn with no
				// stars lit and the normal music returns.
				for (int i = 0; i < 10 && Game.Find("FeverStart").activeSelf; i++) g.Run("tap 360 400", "wait 1.8");
				Assert.NotEqual(sign, Sign());
				Assert.Equal(0, LitStars(Sign()));
				Assert.False(Game.Find("EF_FeverTail(Clone)").activeInHierarchy);
				Assert.Contains("[sound] play endlessBGM loop volume 1", g.Log);
				Assert.DoesNotContain("[exception]", g.Log);
			}
		}

		[Fact]
		public void DashedClearsEarnABonusThatTheResultAddsToTheBestScore()
		{
			using (var g = Play(Home()))
			{
				Clear(g);
				Assert.Equal("onBonus", In("GameFrontCanvas", "FadeGroup/BounusImage").GetComponent<Animator>().lastTrigger);
				// With the block snapped but no tap, 12.5 seconds bring it to the box at normal
				// speed, scoring a clear without adding to the bonus.
				g.Run("click FButton", "wait 12.5");
				Assert.Equal("2", Run("ScoreText"));
				Assert.Equal("2", Run("BestScoreText"));
				Assert.Equal(1, Cam<ArrivalControl>().Bonus);
				Fail(g, 3);
				Result(g);
				// The result first shows the score and the bonus as 1 coin; a second later the
				// bonus moves into the score, giving 3 and 0, and 3 is saved as best with 103
				// coins.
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
			// With a best of 3 already stored, a run scoring 0 keeps it and shows the plain best
			// label rather than the new-best one.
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
				// With boxes 48 units apart, two fifths is 19.2, so the 15-unit dash earns nothing
				// and the full 48-unit dash earns the bonus.
				Clear(g);
				Assert.Equal(1, Cam<ArrivalControl>().Bonus);
			}
		}

		[Fact]
		public void ItemsArePickedFreeAtHomeAndUsedInTheRun()
		{
			using (var g = Home())
			{
				// ItemButton n puts ItemImage n+1 into the next set box; clicking SetBox0 removes
				// its pick, so the later picks move down one box and the third box stays empty.
				g.Run("click ItemButton0", "click ItemButton1", "click ItemButton3", "click SetBox0");
				Transform blink = In("HomeFrontCanvas", "FadeGroup/BlinkGroup").transform;
				Assert.NotNull(blink.Find("SetBox0/ItemImage2(Clone)"));
				Assert.NotNull(blink.Find("SetBox1/ItemImage4(Clone)"));
				Assert.Equal(0, blink.Find("SetBox2").childCount);
				// Picking items costs no coins.
				Assert.Equal(100, Cam<CoinControl>().Coin);
				g.Run("click ItemButton4");
				// The extra life is logged as bought at once, its button hides and LifeScaleUp
				// shows; the other picks are logged only when the run starts.
				Assert.Contains("[flurry] event Plus_Buy_Life", g.Log);
				Assert.False(Game.Find("ItemButton4").activeSelf);
				Assert.True(Game.Find("LifeScaleUp").activeSelf);
				Play(g);
				Assert.False(Game.Find("LifeScaleUp").activeSelf);
				Assert.Contains("[flurry] event Plus_Buy_Stop", g.Log);
				Assert.Contains("[flurry] event Plus_Buy_Meteor", g.Log);
				// The bought life shows the four-life set, and the empty third box is drawn at
				// alpha 0.2.
				Assert.True(In("GameFrontCanvas", "FadeGroup/LifeImage2_2").activeSelf);
				Assert.Equal(0.2f, In("GameFrontCanvas", "FadeGroup/SetBox2").GetComponent<Image>().color.a);
				// A tap on the empty box wastes nothing: the others come back at once.
				g.Run("click ItemSetButton2");
				Assert.True(Game.Find("ItemSetButton0").GetComponent<Button>().interactable);
				g.Run("click ItemSetButton0");
				Assert.Contains("[sound] play endlessClock volume 1", g.Log);
				Assert.Contains("[flurry] event Plus_Use_Stop", g.Log);
				// While the stop item runs, the other item buttons are disabled and the camera
				// does not move.
				Assert.False(Game.Find("ItemSetButton1").GetComponent<Button>().interactable);
				float z = Camera.main.transform.position.z;
				g.Run("wait 2");
				Assert.Equal(z, Camera.main.transform.position.z, 3);
				g.Run("wait 3");
				// After five seconds the others come back, and the used stop item stays disabled.
				Assert.True(Game.Find("ItemSetButton1").GetComponent<Button>().interactable);
				Assert.False(Game.Find("ItemSetButton0").GetComponent<Button>().interactable);
			}
		}

		[Fact]
		public void ItemEffectsClearTargetsShrinkTheBlockAndSkip()
		{
			using (var g = Home())
			{
				// The picks fill the set boxes in order: meteor, shrink, skip.
				g.Run("click ItemButton3", "click ItemButton2", "click ItemButton0");
				Play(g);
				g.Run("click ItemSetButton0", "frames 30");
				Assert.NotNull(GameObject.Find("ItemMeteorParticle"));
				// Each meteor spark shows one tile of its 2 x 2 sheet, on a mesh of its own.
				Assert.All(Engine.Objects.Where(o => o.name == "MeteorSpark(Clone)"), o => Assert.Equal(0.5f, o.GetComponent<MeshFilter>().mesh.uv[1].x));
				g.Run("wait 3");
				Assert.Null(GameObject.Find("ItemMeteorParticle"));
				// The meteor clears three targets, and three clears grow the block, which now sits
				// in box 4.
				Assert.Equal("3", Run("ScoreText"));
				Assert.NotEqual("Object00(Clone)", Block().name);
				Transform runway = GameObject.Find("runway1").transform;
				Assert.NotNull(runway.Find("GoalTargetBox4/" + Block().name));
				g.Run("click ItemSetButton1", "wait 1.5");
				Assert.Contains("[sound] play endlessShooting volume 1", g.Log);
				// The shrink item plays its sound and brings back the smallest block in the same
				// box.
				Assert.Equal("Object00(Clone)", Block().name);
				Assert.NotNull(runway.Find("GoalTargetBox4/Object00(Clone)"));
				Assert.False(Cam<CameraControl>().isStopItem);
				g.Run("click ItemSetButton2", "wait 0.5");
				Assert.Contains("[sound] play endlessSkip volume 1", g.Log);
				Assert.Equal("3", Run("ScoreText"));
				// The skip scores nothing but opens box 4's glass and moves the block on to box 5.
				Assert.False(runway.Find("GoalTargetBox4/Glass(Clone)").gameObject.activeSelf);
				Assert.NotNull(runway.Find("GoalTargetBox5/Object00(Clone)"));
			}
		}
		[Fact]
		public void AnItemUsedWhileSlowedByAFailBringsBackTheNormalSpeed()
		{
			using (var g = Home())
			{
				g.Run("click ItemButton0");
				Fail(Play(g));
				// A fail leaves the speed below the normal 4.00, and using the skip item restores
				// it within two frames.
				Assert.NotEqual("4.00", Run("SpeedLabel"));
				g.Run("click ItemSetButton0", "frames 2");
				Assert.Equal("4.00", Run("SpeedLabel"));
			}
		}

		[Fact]
		public void PauseResumeRetireAndHome()
		{
			using (var g = Play(Home()))
			{
				g.Run("click StopButton");
				float z = Camera.main.transform.position.z;
				g.Run("wait 1");
				Assert.Equal(0f, Time.timeScale);
				// With time stopped by the pause, a second passes and the camera stays where it
				// was.
				Assert.Equal(z, Camera.main.transform.position.z);
				Assert.Contains("[ResumeButton]", g.Show());
				g.Run("click ResumeButton", "wait 1");
				// After resuming, the camera moves more than 3 units in a second.
				Assert.True(Camera.main.transform.position.z > z + 3);
				Assert.False(Game.Find("PauseGroup").activeSelf);
				// Back from the background, a run in play pauses itself.
				g.Run("pause on", "pause off");
				Assert.True(Game.Find("PauseGroup").activeSelf);
				Assert.Equal(0f, Time.timeScale);
				g.Run("click RetireButton");
				// Retiring restores the time scale so the result screen can animate.
				Assert.Equal(1f, Time.timeScale);
				Result(g);
				Assert.Contains("[ResultBackButton]", g.Show());
				g.Run("click ResultBackButton", "wait 2.5", "click PlayButton", "wait 2", "click StopButton", "click HomeButton", "wait 1");
				// Leaving from the pause menu stops the Endless music, loads the Title and leaves
				// time running.
				Assert.Contains("[sound] stop endlessBGM", g.Log);
				Assert.Equal("Title", Engine.SceneName);
				Assert.Equal(1f, Time.timeScale);
			}
		}

		[Fact]
		public void ResultCreditsCoinsReportsTheScoreAndOffersTheAdBonusShareAndWayBack()
		{
			// FeverTutorial=1 keeps the fever tutorial from stopping time during the ten clears.
			using (var g = Play(Home("AdWatchCountKey=1", "FeverTutorial=1")))
			{
				Clear(g, 10);
				int score = Cam<ArrivalControl>().Score, bonus = Cam<ArrivalControl>().Bonus;
				Assert.True(score >= 10);
				g.Run("click StopButton", "click RetireButton");
				Result(g);
				Assert.Contains("[gpgs] score " + (score + bonus) + " to leaderboard YOUR_LEADERBOARD_ID_01", g.Log);
				// Coins rise by score plus bonus, and the stored ad count is reset to 0, which
				// shows NoAdBtn and hides AdBtn and PremiumButton.
				Assert.Equal(100 + score + bonus, PlayerPrefs.GetInt("EndlessCoin"));
				Assert.Equal(0, PlayerPrefs.GetInt("AdWatchCountKey"));
				Assert.True(Game.Find("NoAdBtn").activeSelf);
				Assert.False(Game.Find("AdBtn").activeSelf);
				Assert.False(Game.Find("PremiumButton").activeSelf);
				g.Run("click NoAdBtn");
				Assert.Contains("[adcolony] video V4VCZone2 shown", g.Log);
				// Watching the video adds 50 coins, hides its button and shows AdPoint for less
				// than 1.3 seconds.
				Assert.Equal(150 + score + bonus, PlayerPrefs.GetInt("EndlessCoin"));
				Assert.False(Game.Find("NoAdBtn").activeSelf);
				Assert.True(Game.Find("AdPoint").activeSelf);
				g.Run("wait 1.3");
				Assert.False(Game.Find("AdPoint").activeSelf);
				g.Run("click ResultShareButton");
				string shot = Path.Combine(g.Data, "screenShot.png");
				Assert.Contains("[share] Score : " + (score + bonus) + " #CubicTourPlus  https://play.google.com/store/apps/details?id=com.example.puzzlegame.premium image " + g.Data, g.Log);
				// Sharing writes a screenshot into the test's data folder.
				Assert.True(File.Exists(shot));
				g.Run("click ResultLeaderBoardButton", "click ResultAchievementButton");
				Assert.Contains("[gpgs] show leaderboard YOUR_LEADERBOARD_ID_01", g.Log);
				Assert.Contains("[gpgs] show achievements", g.Log);
				g.Run("click ResultTitleButton", "wait 1");
				Assert.Equal("Title", Engine.SceneName);
			}
		}

		[Fact]
		public void BackHomeClearsThePicksAndTheAddedBoxesAndTheNextRunStartsAfresh()
		{
			using (var g = Home())
			{
				g.Run("click ItemButton0");
				Play(g);
				Clear(g);
				g.Run("click StopButton", "click RetireButton");
				Result(g);
				g.Run("click ResultBackButton", "wait 2.5");
				// Back home the camera returns to its home pose, the added eleventh box is removed
				// and the item picks are emptied.
				Assert.Equal(new Vector3(-460, 619, -500), Camera.main.transform.position, new Near(0.01f));
				Assert.Null(GameObject.Find("GoalTargetBox11"));
				Assert.Equal(0, In("HomeFrontCanvas", "FadeGroup/BlinkGroup/SetBox0").transform.childCount);
				Assert.True(Game.Find("ZodiacImageCanvas").activeSelf);
				Play(g);
				Assert.Equal("0", Run("ScoreText"));
				// The best is the score with the dash bonus counted in on the result screen.
				Assert.Equal("2", Run("BestScoreText"));
				Assert.Equal(0.2f, In("GameFrontCanvas", "FadeGroup/SetBox0").GetComponent<Image>().color.a);
				Assert.NotNull(GameObject.Find("runway1").transform.Find("GoalTargetBox1/Object00(Clone)"));
			}
		}

		[Fact]
		public void ExtraLifeGivesAFourthLifeForOneRunAndEveryRunShowsItsLives()
		{
			using (var g = Home())
			{
				g.Run("click ItemButton4");
				Play(g);
				// The fourth life shows the four-life images instead of the usual first life
				// image.
				Assert.True(In("GameFrontCanvas", "FadeGroup/LifeImage2_1").activeSelf);
				Assert.False(In("GameFrontCanvas", "FadeGroup/LifeImage1_1").activeSelf);
				Fail(g, 3);
				// Three fails leave the run going with one life left; the fourth ends it.
				Assert.Equal(GameControl.GameStatus.STAT_GAME, Cam<GameControl>().Status);
				Assert.False(In("GameFrontCanvas", "FadeGroup/LifeImage4_2").activeSelf);
				Assert.True(In("GameFrontCanvas", "FadeGroup/LifeImage4_1").activeSelf);
				Fail(g);
				Result(g);
				Assert.Equal(GameControl.GameStatus.STAT_GAMEEND, Cam<GameControl>().Status);
				Assert.True(Game.Find("ItemButton4").activeSelf);
				// The extra life is used up: its button is back and LIFE_UP returns to 0, so the
				// next run has three lives.
				Assert.Equal(0, Cam<GameControl>().LIFE_UP);
				g.Run("click ResultBackButton", "wait 2.5");
				Play(g);
				Assert.True(In("GameFrontCanvas", "FadeGroup/LifeImage1_1").activeSelf);
				Assert.All(new[] { "3_1", "3_2", "3_3" }, n => Assert.True(In("GameFrontCanvas", "FadeGroup/LifeImage" + n).activeSelf));
				Fail(g, 3);
				Result(g);
				Assert.Equal(GameControl.GameStatus.STAT_GAMEEND, Cam<GameControl>().Status);
			}
		}

		[Fact]
		public void ALifeVideoSkippedOrFailedGivesNoExtraLife()
		{
			using (var g = Home())
			{
				// A video that reports it did not finish leaves the extra life unbought.
				Game.Find("HomeFrontCanvas").GetComponent<HomeFrontCanvasControl>().OnVideoFinished(false, "V4VCZone1", 0);
				Assert.True(Game.Find("ItemButton4").activeSelf);
				Assert.Equal(0, Cam<GameControl>().LIFE_UP);
				Play(g);
				Assert.True(In("GameFrontCanvas", "FadeGroup/LifeImage1_1").activeSelf);
			}
		}

		[Fact]
		public void BlocksGrowEveryThreeClearsSpeedStepsEverySixAndAFailSlowsDown()
		{
			using (var g = Home())
			{
				// A sign needing seven stars keeps the six clears below from filling it and
				// starting the fever.
				PlayUntilSign(g, 7);
				Clear(g, 2);
				Assert.Equal("Object00(Clone)", Block().name);
				Clear(g);
				Assert.Contains(Block().name, new[] { "Object2(Clone)", "Object3(Clone)" });
				// After three clears the block grows to one of two larger shapes and stays 1.3
				// units below and 8.9 units ahead of the camera.
				Assert.Equal(Block().transform.position, Camera.main.transform.position + new Vector3(0, -1.3f, 8.9f), new Near(0.01f));
				Clear(g, 2);
				Assert.Equal("4.00", Run("SpeedLabel"));
				Clear(g);
				Assert.Contains(Block().name, new[] { "Object5(Clone)", "Object6(Clone)", "Object7(Clone)" });
				// The sixth clear grows the block again, raises the speed from 4.00 to 6.00 and
				// shows the second cloud.
				Assert.Equal("6.00", Run("SpeedLabel"));
				Assert.True(Game.Find("cloud2").activeSelf);
				Fail(g);
				// A fail shows the first cloud, and two seconds later the speed is back to 4.00.
				Assert.True(Game.Find("cloud1").activeSelf);
				g.Run("wait 2");
				Assert.Equal("4.00", Run("SpeedLabel"));
			}
		}

		[Fact]
		public void ASignIsBoughtWithCoinsThenItsPostcardOpens()
		{
			using (var g = Home())
			{
				g.Run("click ZodiacImage2");
				string dialog = g.Show();
				// Sign 1 costs 50 coins; its dialog hides the play button and turns off raycasting
				// on the sign images.
				Assert.Contains("BuyText: 50", dialog);
				Assert.DoesNotContain("[PlayButton]", dialog);
				Assert.False(RayCasterForZodiacImages.throwRayCast);
				g.Run("click BuyButton");
				// Buying takes 100 down to 50, marks sign 1 as owned, reports its achievement and
				// event, and two seconds later opens its postcard view.
				Assert.Equal(50, PlayerPrefs.GetInt("EndlessCoin"));
				Assert.Equal(1, PlayerPrefs.GetInt("BoughtZodiac1"));
				Assert.Contains("[gpgs] achievement YOUR_ACHIEVEMENT_ID_14 progress 100", g.Log);
				Assert.Contains("[flurry] event Plus_Turus", g.Log);
				Assert.Contains("CoinText: 000050", g.Show());
				g.Run("wait 2");
				Assert.True(Game.Find("Name1").activeSelf);
				Assert.Contains("[PostCardViewButton]", g.Show());
				Assert.True(Game.Find("ComboBack1").activeSelf);
			}
		}

		[Fact]
		public void SignsCostTheirPriceAndTooFewCoinsBuyNothing()
		{
			using (var g = Home())
			{
				g.Run("click ZodiacImage3");
				Assert.Contains("BuyText: 100", g.Show());
				Assert.True(Game.Find("BuyButton").activeSelf);
				g.Run("click ZodiacBackButton");
				Assert.True(RayCasterForZodiacImages.throwRayCast);
				// A tap on a sign's image opens it too; while its dialog is open, other taps do nothing.
				g.Run("tapon ZodiacSign4");
				Assert.Contains("BuyText: 150", g.Show());
				// A 150-coin sign cannot be bought with 100 coins: its buy button is hidden and
				// its star is drawn at alpha 0.3.
				Assert.False(Game.Find("BuyButton").activeSelf);
				Assert.Equal(0.3f, Game.Find("ImageStar").GetComponent<Image>().color.a, 3);
				g.Run("tapon ZodiacSign1");
				Assert.Contains("BuyText: 150", g.Show());
				g.Run("click BuyButton", "click ZodiacBackButton");
				// Clicking the hidden buy button only logs that it is inactive: the coins and the
				// owned flags stay as they were.
				Assert.Contains("no active button BuyButton", g.Log);
				Assert.Equal(100, PlayerPrefs.GetInt("EndlessCoin", 100));
				Assert.False(PlayerPrefs.HasKey("BoughtZodiac3"));
				Assert.Contains("[PlayButton]", g.Show());
				// Exactly the price is enough: Gemini's 100 leaves nothing.
				g.Run("click ZodiacImage3", "click BuyButton");
				Assert.Equal(0, PlayerPrefs.GetInt("EndlessCoin"));
				Assert.Equal(1, PlayerPrefs.GetInt("BoughtZodiac2"));
			}
		}

		[Fact]
		public void PostcardOpensSharesItsImageOrAScreenshotAndGoesBackHome()
		{
			using (var g = Home("BoughtZodiac1=1"))
			{
				GameObject star = Game.Find("ComboBack1").transform.Find("SingleStar").gameObject;
				g.Run("click ZodiacImage2", "wait 3");
				// An owned sign opens its postcard straight away, charges nothing and shows its
				// star at full alpha, turning from frame to frame.
				Assert.Equal(100, PlayerPrefs.GetInt("EndlessCoin", 100));
				Assert.Equal(1f, star.GetComponent<SpriteRenderer>().color.a);
				float turn = star.transform.localEulerAngles.z;
				g.Run("frames 10");
				Assert.NotEqual(turn, star.transform.localEulerAngles.z);
				g.Run("click PostCardViewButton");
				Assert.Equal("Post1", In("GameFrontCanvas", "PostCardCanvas/Mask/Content").GetComponent<Image>().sprite.name);
				Assert.False(Game.Find("PostCardShareButton").activeSelf);
				g.Run("click PostCardShareImageButton");
				string post = Path.Combine(g.Data, "Post1.png");
				Assert.Contains("[share] Present position : Taurus #CubicTourPlus  https://play.google.com/store/apps/details?id=com.example.puzzlegame.premium image " + g.Data + "/Post1.png", g.Log);
				// The shared image is saved as a PNG file, checked by its four signature bytes.
				Assert.Equal(new byte[] { 137, 80, 78, 71 }, File.ReadAllBytes(post).Take(4));
				g.Run("click PostCardCloseButton", "click PostCardShareButton");
				Assert.False(Game.Find("PostCardCanvas").activeSelf);
				// With the postcard closed, sharing sends a screenshot instead.
				Assert.Contains("[share] share https://play.google.com/store/apps/details?id=com.example.puzzlegame.premium image " + g.Data + "/screenShot.png", g.Log);
				g.Run("click PostCardBackButton", "wait 2.5");
				Assert.Contains("[PlayButton]", g.Show());
				Assert.False(Game.Find("ComboBack1").activeSelf);
				// Back home, the star fades out and raycasting on the sign images comes back.
				Assert.Equal(0f, star.GetComponent<SpriteRenderer>().color.a);
				Assert.True(RayCasterForZodiacImages.throwRayCast);
				Assert.DoesNotContain("[exception]", g.Log);
			}
		}

		[Fact]
		public void HomeOpensTheLeaderboardAndAchievements()
		{
			using (var g = Home())
			{
				g.Run("click LeaderBoardButton", "click AchievementButton");
				Assert.Contains("[gpgs] show leaderboard YOUR_LEADERBOARD_ID_01", g.Log);
				Assert.Contains("[gpgs] show achievements", g.Log);
			}
		}

		[Fact]
		public void DashSmashBreakSparksAndTheBlinkingHome()
		{
			using (var g = Home())
			{
				float rotation = Game.Find("HomeBackImage").transform.localEulerAngles.z;
				Assert.InRange(In("HomeFrontCanvas", "FadeGroup/BlinkGroup").GetComponent<CanvasGroup>().alpha, 0.05f, 0.2f);
				Play(g);
				// The home background turns while the home screen shows.
				Assert.NotEqual(rotation, Game.Find("HomeBackImage").transform.localEulerAngles.z);
				g.Run("click FButton", "frames 3", "tap 360 400");
				// The dash shows the smash effect and sparks that follow the block.
				Assert.True(Game.Find("EF_Smash").activeSelf);
				Assert.Contains(Engine.Objects, o => o.name == "Spark(Clone)" && o.GetComponent<EF_ModelTransform>() != null);
				Until(g, () => Game.Find("EF_Break(Clone)") != null);
				g.Run("frames 2");
				GameObject shards = Game.Find("EF_Break(Clone)");
				// The breaking glass appears at z -72 with sparks offset from the camera, and the
				// smash effect is hidden.
				Assert.Equal(new Vector3(0, 0, -72), shards.transform.position, new Near(0.01f));
				Assert.Contains(Engine.Objects, o => o.name == "GlassSpark(Clone)" && o.GetComponent<EF_CameraZoffset>() != null);
				Assert.False(Game.Find("EF_Smash").activeSelf);
				g.Run("wait 2");
				// After two seconds the shards and sparks are destroyed; Unity's bool conversion
				// makes a destroyed object false.
				Assert.False(shards);
				Assert.DoesNotContain(Engine.Objects, o => o.name == "GlassSpark(Clone)");
			}
		}

		// Compares vectors within a tolerance.
		sealed class Near : System.Collections.Generic.IEqualityComparer<Vector3>
		{
			readonly float m_tolerance;
			public Near(float tolerance) { m_tolerance = tolerance; }
			public bool Equals(Vector3 a, Vector3 b) { return (a - b).magnitude <= m_tolerance; }
			/// <summary>
			/// A constant hash keeps hash-based use from separating vectors that Equals would call
			/// near, since equality within a tolerance cannot be hashed consistently.
			/// </summary>
			public int GetHashCode(Vector3 v) { return 0; }
		}
	}
}
