/*
 * End-to-end tests of the Classic mode. They drive a Game host with scripted commands (clicks,
 * taps, swipes, raw finger events, waits, pause) and check scene objects, PlayerPrefs, the main
 * camera and the log lines for sounds, analytics and achievements. Most tests seed a saved game
 * through StartClassic and then read the mode's components off Camera.main. The helpers stack:
 * TurnToGoal learns what each swipe does and searches for the goal's pose, PassBox adds a speed-up
 * tap and waits for that box to go, and ClearStage repeats this for a stage's five boxes. RunUntil
 * polls in tenth-second waits, so states that depend on timing are awaited rather than assumed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class ClassicTests
	{
		/// <summary>
		/// Commands use screen coordinates: a tap is x y, and a swipe is start x y then end x y.
		/// Reverse depends on this five-field swipe layout.
		/// </summary>
		const string Right = "swipe 200 500 500 500", Down = "swipe 360 700 360 400", SpeedUp = "tap 360 500";
		const string StopButton = "tap 680 1200", PlayButton = "tap 360 768", BackButton = "tap 360 512";

		// A saved game (progress the player made earlier), then Classic from the Title, the camera home.
		static Game StartClassic(int nextStage = -1, bool tutorialsDone = true, params string[] prefs)
		{
			// The prefs are written after the Game is built but before ClassicButton is clicked,
			// so the mode finds the saved progress when it is entered.
			var g = new Game();
			if (nextStage >= 0) PlayerPrefs.SetInt("nextStage", nextStage);
			if (tutorialsDone)
			{
				PlayerPrefs.SetInt("SelectMapTutorial", 1);
				PlayerPrefs.SetInt("RotateTutorial", 1);
			}
			// Extra prefs come as name/value pairs, and a trailing name without a value is
			// skipped. A value with a dot is stored as a float, parsed with the invariant culture
			// so "12.34" reads the same in every locale; any other value is stored as an int (so
			// "42" becomes SetInt).
			for (int i = 0; i + 1 < prefs.Length; i += 2)
			{
				if (prefs[i + 1].Contains(".")) PlayerPrefs.SetFloat(prefs[i], float.Parse(prefs[i + 1], System.Globalization.CultureInfo.InvariantCulture));
				else PlayerPrefs.SetInt(prefs[i], int.Parse(prefs[i + 1]));
			}
			return g.Run("click ClassicButton", "wait 1", "wait 2");
		}

		/// <summary>
		/// Runways are numbered from 1, so stage 0 taps runway1. The tap lands on the underwall of
		/// that runway's third wall.
		/// </summary>
		static string TapRunway(int stage) { return "tapon runway" + (stage + 1) + "/Wall3/Underwall"; }

		/// <summary>
		/// These look the component up on the current main camera at every access rather than
		/// caching it.
		/// </summary>
		static Classic.GameControl Control { get { return Camera.main.GetComponent<Classic.GameControl>(); } }
		static Classic.GUIControl Gui { get { return Camera.main.GetComponent<Classic.GUIControl>(); } }

		/// <summary>
		/// The block is the first object named with the Object prefix that has a Rigidbody. It is
		/// null once the stage has ended, which tests use to check that the block was removed.
		/// </summary>
		static GameObject Block()
		{
			return Engine.Objects.FirstOrDefault(o => o.name.StartsWith("Object") && o.GetComponent<Rigidbody>() != null);
		}

		static GameObject Goal()
		{
			// The goal is an Object-prefixed child of a GoalTargetBox. Its parent's name tells
			// which box is current, and null means there is no goal left.
			return Engine.Objects.FirstOrDefault(o => o.name.StartsWith("Object") && o.transform.parent != null && o.transform.parent.name.StartsWith("GoalTargetBox"));
		}

		static void RunUntil(Game g, Func<bool> done, float seconds = 30)
		{
			// Each step waits 0.1 s of game time, so the default 30 seconds allows at most 300
			// steps. The check after the loop lets a state reached on the last step still pass,
			// and otherwise fails with "timed out".
			for (float t = 0; t < seconds && !done(); t += 0.1f) g.Run("wait 0.1");
			Assert.True(done(), "timed out");
		}

		static Vector3 Position(string name) { return Game.Find(name).transform.position; }

		// Turns the block to the goal's pose with swipes, as a player would: a right and a down swipe
		// show which turn each gives on this runway, then the shortest run of swipes follows.
		static void TurnToGoal(Game g)
		{
			Transform block = Block().transform;
			var turns = new Dictionary<string, Quaternion>();
			foreach (string swipe in new[] { Right, Down })
			{
				// The turn is measured as after times inverse(before), a world-frame turn. The
				// reversed swipe is taken to give the inverse turn, so four moves are learned from
				// two swipes. These two learning swipes really turn the block, so the search
				// starts from the pose they leave.
				Quaternion before = block.rotation;
				g.Run(swipe);
				Quaternion turn = block.rotation * Quaternion.Inverse(before);
				turns[swipe] = turn;
				turns[Reverse(swipe)] = Quaternion.Inverse(turn);
			}
			Quaternion goal = Goal().transform.rotation;
			// This is a breadth-first search: paths keeps each pose found, in order of discovery,
			// together with the swipes that reach it. The first entry that matches the goal is
			// therefore a shortest run of swipes.
			var paths = new List<KeyValuePair<Quaternion, List<string>>> { new KeyValuePair<Quaternion, List<string>>(block.rotation, new List<string>()) };
			// Expansion stops at the first pose within 1 degree of the goal. A new pose within 1
			// degree of one already listed is skipped, so with quarter turns the list stays
			// bounded by a cube's 24 orientations.
			for (int i = 0; i < paths.Count && Quaternion.Angle(paths[i].Key, goal) > 1; i++)
				foreach (var turn in turns)
				{
					// The turn is applied after the current pose (left-multiplied), the same order
					// in which it was measured.
					Quaternion next = turn.Value * paths[i].Key;
					if (paths.Any(p => Quaternion.Angle(p.Key, next) < 1)) continue;
					paths.Add(new KeyValuePair<Quaternion, List<string>>(next, new List<string>(paths[i].Value) { turn.Key }));
				}
			// First throws if no listed pose matched the goal, so an unreachable pose fails the
			// test there.
			g.Run(paths.First(p => Quaternion.Angle(p.Key, goal) < 1).Value.ToArray());
			Assert.True(Quaternion.Angle(block.rotation, goal) < 1);
		}

		static string Reverse(string swipe)
		{
			string[] a = swipe.Split(' ');
			// The start and end points are swapped: "swipe 200 500 500 500" becomes "swipe 500 500
			// 200 500".
			return string.Join(" ", a[0], a[3], a[4], a[1], a[2]);
		}

		// Passes the current goal box: turn, then tap to speed up until the box is reached.
		static void PassBox(Game g)
		{
			// The goal is captured before turning. The wait then ends when this object is
			// destroyed and compares equal to null, not when Goal() finds the next box's goal.
			GameObject goal = Goal();
			TurnToGoal(g);
			g.Run(SpeedUp);
			RunUntil(g, () => goal == null);
		}

		// Plays a stage from the map to its clear, back on the map.
		static void ClearStage(Game g, int stage)
		{
			// Waiting 2.5 s lets the stage start before the first swipe. mapFlag on the GUI marks
			// the return to the map after the fifth box.
			g.Run(TapRunway(stage), "wait 2.5");
			for (int box = 0; box < 5; box++) PassBox(g);
			RunUntil(g, () => Gui.mapFlag);
		}

		[Fact]
		public void MapShowsOpenRunwaysFurnaceCameraHeightAndTotals()
		{
			using (var g = StartClassic(5, true, "scoreInStage0", "3", "totalTimeScore", "12.34", "EndlessCoin", "42"))
			{
				// Worked numbers: a total time of 12.34 shows as 1234, and 42 coins pad to six
				// digits as 000042.
				string show = g.Show();
				Assert.Contains("TotalScore: 1234", show);
				Assert.Contains("CoinText: 000042", show);
				Assert.Contains("camera at (-460.0, 920.0, -500.0) angles (30.0, 50.0, 0.0)", show);
				Assert.Equal(new Vector3(0, 450, -150), Position("Flame"));
				Assert.Equal(47, Enumerable.Range(1, 47).Count(i => GameObject.Find("runway" + i) != null));
				// With nextStage 5, runway6 (stage 5) is the furthest open runway, so its box
				// collider and wire are on, while runway7's are off.
				Assert.True(GameObject.Find("runway6/GoalTargetBox1").collider.enabled);
				Assert.True(GameObject.Find("runway6/CubeWireMergeA").renderer.enabled);
				Assert.False(GameObject.Find("runway7/GoalTargetBox1").collider.enabled);
				Assert.False(GameObject.Find("runway7/CubeWireMergeA").renderer.enabled);
				// Three stars on stage 1: its first three walls stand; the next stage's walls are lit.
				Assert.True(GameObject.Find("runway1/Wall3/Leftwall").renderer.enabled);
				Assert.False(GameObject.Find("runway1/Wall4/Leftwall").renderer.enabled);
				// The lit wall material marks runway6 as the next stage to play.
				Assert.Equal("wallLighting", GameObject.Find("runway6/Wall1/Leftwall").renderer.sharedMaterial.name);
				Assert.Equal(1f, GameObject.Find("ButtonCanvas").GetComponent<CanvasGroup>().alpha);
				Assert.DoesNotContain("[exception]", g.Log);
				Assert.DoesNotContain("[error]", g.Log);
			}
		}

		[Fact]
		public void FirstRunFingerPointsAtTheFirstRunwayUntilItIsTapped()
		{
			using (var g = StartClassic(-1, false))
			{
				Assert.True(Game.Find("Tap").activeSelf);
				Assert.Equal(new Vector3(-0.95f, -2.25f, 10), Game.Find("Tap").transform.localPosition);
				// With tutorialsDone false, SelectMapTutorial is never seeded and reads 0. Tapping
				// the first runway sets it to 1 and hides the finger.
				Assert.Equal(0, PlayerPrefs.GetInt("SelectMapTutorial"));
				g.Run(TapRunway(0));
				Assert.False(Game.Find("Tap").activeSelf);
				Assert.Equal(1, PlayerPrefs.GetInt("SelectMapTutorial"));
				Assert.Contains("[sound] play button volume 1", g.Log);
				Assert.Equal(Classic.GameControl.GameStatus.STAT_GAME, Control.Status);
			}
		}

		[Fact]
		public void TappingAnOpenRunwayStartsItsStageALockedOneDoesNothing()
		{
			using (var g = StartClassic(2))
			{
				// The output count is taken before the locked tap, so Since(n) looks only at what
				// that tap produced. With nextStage 2, runway4 (stage 3) is locked and runway3
				// (stage 2) is open.
				int n = g.Player.Output.Count;
				g.Run(TapRunway(3), "wait 1");
				Assert.Equal(Classic.GameControl.GameStatus.STAT_HOME, Control.Status);
				Assert.DoesNotContain("[sound] play button", g.Since(n));
				g.Run(TapRunway(2), "wait 2.5");
				Assert.Contains("[sound] play button volume 1", g.Log);
				Assert.Equal(2, Camera.main.GetComponent<Classic.MapControl>().GetStage());
				Assert.Equal("runway3", Goal().transform.parent.parent.name);
			}
		}

		[Fact]
		public void FlickMovesTheMapOneLevelWithinTheOpenLevels()
		{
			using (var g = StartClassic(8))
			{
				// With nextStage 8 the camera starts at y 1220. Each flick moves it 300: down to
				// 920 and then 620, where a second flick has no effect, then back up through 920
				// to 1220, where the third upward flick has no effect. Four of the six flicks
				// moved the map, hence four rotate sounds, and the flame rises and falls with the
				// camera, from 450 at 920 to 750 at 1220.
				Assert.Equal(1220f, Camera.main.transform.position.y);
				g.Run("swipe 360 300 360 900", "wait 1");
				Assert.Equal(920f, Camera.main.transform.position.y, 3);
				Assert.Equal(450f, Position("Flame").y, 3);
				g.Run("swipe 360 300 360 900", "wait 1", "swipe 360 300 360 900", "wait 1");
				Assert.Equal(620f, Camera.main.transform.position.y, 3);
				g.Run("swipe 360 900 360 300", "wait 1", "swipe 360 900 360 300", "wait 1", "swipe 360 900 360 300", "wait 1");
				Assert.Equal(1220f, Camera.main.transform.position.y, 3);
				Assert.Equal(750f, Position("Flame").y, 3);
				Assert.Equal(4, g.Log.Split('\n').Count(l => l == "[sound] play rotate volume 1"));
			}
		}

		[Fact]
		public void StartingAStageFliesInLaysGlassAndRunsTheCameraWithTheBlock()
		{
			using (var g = StartClassic(0))
			{
				g.Run(TapRunway(0), "wait 1");
				// One second in, the button canvas is mid-fade and the debug button is disabled.
				// By 2.5 s the canvas is gone and the button is enabled again.
				Assert.InRange(GameObject.Find("ButtonCanvas").GetComponent<CanvasGroup>().alpha, 0.1f, 0.9f);
				Assert.False(GameObject.Find("OpenAllStageButton").GetComponent<UnityEngine.UI.Button>().enabled);
				Assert.Contains("[sound] fade BGMRhythm to 1", g.Log);
				g.Run("wait 1.5");
				Assert.Null(GameObject.Find("ButtonCanvas"));
				Assert.True(Game.Find("OpenAllStageButton").GetComponent<UnityEngine.UI.Button>().enabled);
				Assert.Equal(5, Enumerable.Range(1, 5).Count(i => GameObject.Find("runway1/GoalTargetBox" + i + "/Glass(Clone)") != null));
				Assert.Equal(50f, Camera.main.fieldOfView);
				Vector3 cam = Camera.main.transform.position;
				// The block sits at a fixed offset of (0, -1.3, 8.9) from the camera. The check is
				// repeated a second later, after the camera has moved about 4 units, so the block
				// must travel with it.
				Assert.True(Vector3.Distance(Block().transform.position, cam + new Vector3(0, -1.3f, 8.9f)) < 0.01f);
				Assert.Equal("GoalTargetBox1", Goal().transform.parent.name);
				Assert.Equal(Camera.main.GetComponent<Classic.CheckClear>().ClearRotation[0], Goal().transform.eulerAngles);
				g.Run("wait 1");
				Assert.Equal(4f, Camera.main.transform.position.z - cam.z, 1);
				Assert.True(Vector3.Distance(Block().transform.position, Camera.main.transform.position + new Vector3(0, -1.3f, 8.9f)) < 0.01f);
			}
		}

		[Fact]
		public void FirstStageTeachesRotateUpRotateRightAndSpeedUp()
		{
			using (var g = StartClassic(-1, false))
			{
				g.Run(TapRunway(0), "wait 2.5");
				// On the first stage the tutorial freezes time while the flick hint shows. It
				// stays frozen after the first swipe and resumes only with the speed-up tap.
				Assert.Equal(0f, Time.timeScale);
				Assert.True(Game.Find("Flick").activeSelf);
				Assert.Equal("Blink", Game.Find("GoalTarget").GetComponent<Animation>().playing);
				g.Run("swipe 360 700 360 500", "wait 1");
				Assert.Equal(new Vector3(270, 0, 0), Block().transform.eulerAngles);
				Assert.Equal(0f, Time.timeScale);
				g.Run("swipe 200 600 500 600", "wait 1");
				Assert.Equal(new Vector3(270, 270, 0), Block().transform.eulerAngles);
				Assert.Equal("Camera", Game.Find("Target").transform.parent.name);
				Assert.True(Game.Find("Tap").activeSelf);
				float z = Camera.main.transform.position.z;
				g.Run(SpeedUp, "wait 1.5");
				Assert.Equal(1f, Time.timeScale);
				Assert.True(Camera.main.transform.position.z - z > 30);
				Assert.False(Game.Find("Tap").activeSelf);
				Assert.False(Game.Find("Target").activeSelf);
				Assert.Equal(1, PlayerPrefs.GetInt("RotateTutorial"));
				RunUntil(g, () => Goal().transform.parent.name == "GoalTargetBox2");
			}
		}

		[Fact]
		public void SwipesTurnTheBlockAQuarterAShortDragSpringsBack()
		{
			using (var g = StartClassic(0))
			{
				g.Run(TapRunway(0), "wait 2.5");
				Transform block = Block().transform;
				g.Run(Right);
				Assert.Equal(new Vector3(0, 270, 0), block.eulerAngles);
				Assert.Contains("[sound] play rotate volume 1", g.Log);
				g.Run(Reverse(Right), Down);
				Assert.Equal(new Vector3(270, 0, 0), block.eulerAngles);
				g.Run("swipe 360 400 360 700");
				Assert.Equal(Vector3.zero, block.eulerAngles);
				// A drag past 5% of the width turns the block with the finger; let go short of 20%, it turns back.
				Input.QueueFinger(TouchPhase.Began, new Vector2(300, 500));
				Input.QueueFinger(TouchPhase.Moved, new Vector2(380, 500));
				g.Run("frames 2");
				// Worked number: an 80-pixel drag on a 720-wide screen is about 11%, past 5% and
				// short of 20%. After two frames the yaw is 360 - 2.5 * 80 / 720 * 90 = 335
				// degrees, and after release it springs back to 0.
				Assert.Equal(360 - 2.5f * 80 / 720 * 90, block.eulerAngles.y, 1);
				Input.QueueFinger(TouchPhase.Ended, new Vector2(380, 500));
				g.Run("wait 0.5");
				Assert.Equal(Vector3.zero, block.eulerAngles);
			}
		}

		[Fact]
		public void ATapSpeedsTheCameraUpUntilTheNextBox()
		{
			using (var g = StartClassic(0))
			{
				g.Run(TapRunway(0), "wait 2.5");
				float z = Camera.main.transform.position.z;
				g.Run("wait 1");
				// At normal speed the camera covers about 4 units per second. After a speed-up tap
				// it covers more than 10 in 0.3 s, and once the next box is reached it drops back
				// to 4.
				Assert.Equal(4f, Camera.main.transform.position.z - z, 1);
				TurnToGoal(g);
				z = Camera.main.transform.position.z;
				g.Run(SpeedUp, "wait 0.3");
				Assert.Contains("[sound] play speedUp volume 1", g.Log);
				Assert.True(Camera.main.transform.position.z - z > 10);
				RunUntil(g, () => Goal().transform.parent.name == "GoalTargetBox2");
				z = Camera.main.transform.position.z;
				g.Run("wait 1");
				Assert.Equal(4f, Camera.main.transform.position.z - z, 1);
			}
		}

		[Fact]
		public void TheRightPoseBreaksTheGlassAndTheNextGoalAppears()
		{
			using (var g = StartClassic(0))
			{
				g.Run(TapRunway(0), "wait 2.5");
				GameObject first = Goal();
				PassBox(g);
				// Passing the box deactivates its glass and spawns a break effect. The next goal
				// takes ClearRotation[1]'s pose, and no hit sound is played.
				Assert.False(GameObject.Find("runway1").transform.Find("GoalTargetBox1/Glass(Clone)").gameObject.activeSelf);
				Assert.NotNull(Game.Find("BreakEffect(Clone)"));
				Assert.Equal("GoalTargetBox2", Goal().transform.parent.name);
				Assert.Equal(Camera.main.GetComponent<Classic.CheckClear>().ClearRotation[1], Goal().transform.eulerAngles);
				Assert.Equal(Classic.GameControl.GameStatus.STAT_GAME, Control.Status);
				Assert.DoesNotContain("[sound] play hit", g.Log);
			}
		}

		[Fact]
		public void TheWrongPoseFailsAndReturnsToTheMapSavingNothing()
		{
			using (var g = StartClassic(0))
			{
				// No swipes are made, so the block meets the first box in the wrong pose and the
				// stage fails.
				g.Run(TapRunway(0), "wait 2.5", SpeedUp);
				RunUntil(g, () => g.Log.Contains("[sound] play hit volume 1"));
				Assert.NotNull(Game.Find("FailEffect(Clone)"));
				Assert.Contains("[sound] fade BGMRhythm to 0", g.Log);
				RunUntil(g, () => Gui.mapFlag);
				// With nextStage 0 the camera returns to the lowest level, y 620. The block, goal
				// and glass are cleared, and no progress or stars are saved.
				Assert.Equal(new Vector3(-460, 620, -500), Camera.main.transform.position);
				Assert.Null(Block());
				Assert.Null(Goal());
				Assert.Null(Game.Find("Glass(Clone)"));
				Assert.True(GameObject.Find("ButtonCanvas").activeSelf);
				Assert.Equal(0, PlayerPrefs.GetInt("nextStage"));
				Assert.Equal(0, PlayerPrefs.GetInt("scoreInStage0"));
				g.Run(TapRunway(0), "wait 2.5");
				Assert.Equal("GoalTargetBox1", Goal().transform.parent.name);
			}
		}

		[Fact]
		public void StageClearSavesScoresCoinsUnlocksRaisesTheFurnaceAndLightsTheNextStage()
		{
			// Only stage 0's time is seeded (40.5), so the total after clearing stage 3 is 40.5
			// plus the new time. EndlessCoin is not seeded and ends at 100 plus the stars won.
			using (var g = StartClassic(3, true, "timeScoreInStage0", "40.5"))
			{
				ClearStage(g, 3);
				int score = PlayerPrefs.GetInt("scoreInStage3");
				float time = PlayerPrefs.GetFloat("timeScoreInStage3");
				Assert.InRange(score, 1, 5);
				Assert.True(time > 0);
				Assert.Equal(40.5f + time, PlayerPrefs.GetFloat("totalTimeScore"), 3);
				Assert.Equal(4, PlayerPrefs.GetInt("nextStage"));
				Assert.Equal(100 + score, PlayerPrefs.GetInt("EndlessCoin"));
				string show = g.Show();
				// Worked number: the shown total is the truncated hundredths of the total time, so
				// 40.5 plus 12.345 shows as 5284.
				Assert.Contains("TotalScore: " + (int)((40.5f + time) * 100), show);
				Assert.Contains("CoinText: " + (100 + score).ToString("D6"), show);
				Assert.Equal(score, g.Log.Split('\n').Count(l => l == "[sound] play score volume 1"));
				Assert.Contains("[sound] play stageAppear volume 1", g.Log);
				Assert.True(GameObject.Find("runway5/GoalTargetBox1").collider.enabled);
				Assert.Contains("[gpgs] achievement YOUR_ACHIEVEMENT_ID_01 progress 100", g.Log);
				Assert.Contains("[flurry] event Clasic_Aries", g.Log);
				// Opening stage 4 (runway5) moves the camera and flame up one level, to y 920 and
				// 450. It also sets BlinkFlag and lights runway5's walls.
				Assert.Equal(920f, Camera.main.transform.position.y, 3);
				Assert.Equal(450f, Position("Flame").y, 3);
				Assert.Equal(1, PlayerPrefs.GetInt("BlinkFlag"));
				Assert.Equal("wallLighting", GameObject.Find("runway5/Wall1/Leftwall").renderer.sharedMaterial.name);
				// The wall whose number equals the stars won stands on the cleared runway4.
				Assert.True(GameObject.Find("runway4/Wall" + score + "/Leftwall").renderer.enabled);
				Assert.DoesNotContain("[exception]", g.Log);
			}
		}

		[Fact]
		public void TheGaugeFadesInRunsDownWithTimeAndMarksTheBestTime()
		{
			using (var g = StartClassic(0, true, "timeScoreInStage0", "40.0"))
			{
				var score = Camera.main.GetComponent<Classic.ScoreControl>();
				Assert.Equal(0f, score.ScoreMaterial.color.a);
				g.Run(TapRunway(0), "wait 2.5");
				// The best-time marker is placed at getScoreBarX of 65 minus the saved 40 seconds.
				Assert.Equal(score.getScoreBarX(65 - 40), score.HiScoreBar.transform.position.x, 3);
				Assert.InRange(score.ScoreMaterial.color.a, 0.1f, 0.9f);
				g.Run("wait 1");
				Assert.Equal(1f, score.ScoreMaterial.color.a);
				TurnToGoal(g);
				// Without a speed-up the time runs on until the bar falls below x 2.1. By then
				// Score5 has partly shrunk while Score1 is still full.
				RunUntil(g, () => score.Bar.transform.position.x < 2.1f);
				Assert.InRange(Game.Find("Score5").transform.localScale.x, 0.5f, 0.8f);
				Assert.Equal(1f, Game.Find("Score1").transform.localScale.x);
				g.Run(SpeedUp);
				RunUntil(g, () => Goal().transform.parent.name == "GoalTargetBox2");
				g.Run(SpeedUp);
				RunUntil(g, () => Gui.mapFlag);
				Assert.Equal(0f, score.ScoreMaterial.color.a);
				// After the stage the gauge is hidden again, the bar is back at x 2.6, and Score5
				// is full size.
				Assert.Equal(2.6f, score.Bar.transform.position.x, 3);
				Assert.Equal(1f, Game.Find("Score5").transform.localScale.x);
			}
		}

		[Fact]
		public void StopButtonPausesResumesAndGoesBackToTheMap()
		{
			using (var g = StartClassic(0))
			{
				g.Run(TapRunway(0), "wait 2.5", StopButton);
				Assert.Equal(0f, Time.timeScale);
				Assert.Contains("gui button [playButton] at", g.Show());
				float z = Camera.main.transform.position.z;
				g.Run("wait 1");
				// While paused, time stands still and the camera does not move.
				Assert.Equal(z, Camera.main.transform.position.z);
				g.Run(PlayButton, "wait 1");
				Assert.Equal(1f, Time.timeScale);
				Assert.True(Camera.main.transform.position.z > z);
				g.Run(StopButton, BackButton);
				Assert.Equal(1f, Time.timeScale);
				RunUntil(g, () => Gui.mapFlag);
				Assert.DoesNotContain("[sound] play hit", g.Log);
				Assert.Null(Game.Find("FailEffect(Clone)"));
				Assert.Null(Block());
				Assert.Equal(0, PlayerPrefs.GetInt("scoreInStage0"));
				// Four taps are expected: stop, play, stop again and back. Backing out counts as
				// neither a hit nor a fail effect.
				Assert.Equal(4, g.Log.Split('\n').Count(l => l == "[sound] play tap volume 1"));
			}
		}

		[Fact]
		public void ConstellationViewOpensAfterFourStagesAndStopsTheBlink()
		{
			using (var g = StartClassic(4, true, "BlinkFlag", "1"))
			{
				Renderer blink = Game.Find("BlinkEffect").renderer;
				var seen = new HashSet<bool>();
				// Over 1.2 s of waits the blink must be seen both on and off, so two distinct
				// values are recorded.
				for (int i = 0; i < 12; i++) { g.Run("wait 0.1"); seen.Add(blink.enabled); }
				Assert.Equal(2, seen.Count);
				g.Run(StopButton, "wait 2");
				Assert.Contains("[sound] play tap volume 1", g.Log);
				// With four stages open, the stop button on the map tilts the camera to the
				// constellation view and clears BlinkFlag. Runway taps are ignored in this view,
				// and a second press returns the camera to (30, 50, 0).
				Assert.Equal(Quaternion.Euler(-150, 50, 0).eulerAngles, Camera.main.transform.eulerAngles);
				Assert.Equal(0, PlayerPrefs.GetInt("BlinkFlag"));
				g.Run("wait 0.5");
				Assert.False(blink.enabled);
				g.Run(TapRunway(4), "wait 1");
				Assert.Equal(Classic.GameControl.GameStatus.STAT_HOME, Control.Status);
				g.Run(StopButton, "wait 2");
				Assert.Equal(new Vector3(30, 50, 0), Camera.main.transform.eulerAngles);
				g.Run(TapRunway(4), "wait 1");
				Assert.Equal(Classic.GameControl.GameStatus.STAT_GAME, Control.Status);
			}
		}

		[Fact]
		public void APostcardOpensFromItsConstellationSharesAndCloses()
		{
			using (var g = StartClassic(8))
			{
				// With nextStage 8 the constellation view shows the first postcard, Post0, at this
				// tap point. Sharing writes Post0.png into g.Data and logs the share text.
				g.Run(StopButton, "wait 2.5", "tap 494 1045");
				Assert.True(GameObject.Find("PostCardCanvas").activeSelf);
				Assert.Equal("Post0", GameObject.Find("PostCardCanvas/Mask/Content").GetComponent<UnityEngine.UI.Image>().sprite.name);
				g.Run("click ShareButton");
				Assert.Contains("[share] Present position : Aries ", g.Log);
				Assert.Contains(" https://play.google.com/store/apps/details?id=com.example.puzzlegame.premium image " + g.Data, g.Log);
				Assert.True(System.IO.File.Exists(System.IO.Path.Combine(g.Data, "Post0.png")));
				g.Run("click CloseButton");
				Assert.Null(GameObject.Find("PostCardCanvas"));
				Assert.True(Gui.picturesFlag);
				g.Run("wait 2.5", "tap 494 1045");
				Assert.True(GameObject.Find("PostCardCanvas").activeSelf);
			}
		}

		[Fact]
		public void ClearingTheLastStageShowsTheEndOfContent()
		{
			// Stage 46 (runway47) is the last stage. Clearing it sets nextStage to 47, spawns
			// ToBeContinued and reports ID_12 exactly once.
			using (var g = StartClassic(46))
			{
				Assert.Null(Game.Find("ToBeContinued(Clone)"));
				ClearStage(g, 46);
				Assert.Equal(47, PlayerPrefs.GetInt("nextStage"));
				Assert.NotNull(Game.Find("ToBeContinued(Clone)"));
				Assert.Equal(1, g.Log.Split('\n').Count(l => l == "[gpgs] achievement YOUR_ACHIEVEMENT_ID_12 progress 100"));
				Assert.Contains("[flurry] event Clasic_Pisces", g.Log);
				Assert.Equal(1, PlayerPrefs.GetInt("BlinkFlag"));
			}
		}

		[Fact]
		public void DebugButtonOpensEveryStage()
		{
			using (var g = StartClassic(-1, false))
			{
				// The debug button sets nextStage to 47 and marks the rotate tutorial done. It
				// opens the last runway's final box and shows ToBeContinued.
				g.Run("click OpenAllStageButton", "wait 2");
				Assert.Equal(47, PlayerPrefs.GetInt("nextStage"));
				Assert.Equal(1, PlayerPrefs.GetInt("RotateTutorial"));
				Assert.True(GameObject.Find("runway47/GoalTargetBox5").collider.enabled);
				Assert.True(GameObject.Find("runway47/CubeWireMergeB").renderer.enabled);
				Assert.NotNull(Game.Find("ToBeContinued(Clone)"));
			}
		}

		[Fact]
		public void ReplayingALevelsLastStageReportsItsAchievementAgain()
		{
			using (var g = StartClassic(10))
			{
				// A single downward flick lowers the map one level, where stage 7 is replayed. Its
				// achievement is reported again, but no flurry event is sent and nextStage stays
				// 10.
				g.Run("swipe 360 300 360 900", "wait 1");
				ClearStage(g, 7);
				Assert.Contains("[gpgs] achievement YOUR_ACHIEVEMENT_ID_02 progress 100", g.Log);
				Assert.DoesNotContain("[flurry] event Clasic_", g.Log);
				Assert.Equal(10, PlayerPrefs.GetInt("nextStage"));
			}
		}

		[Fact]
		public void ButtonsFadeInTheTapSparklesAndTheFingerHides()
		{
			using (var g = new Game())
			{
				// No prefs are seeded here, so the tutorial finger is shown. At 1.5 s the button
				// canvas is still fading in.
				g.Run("click ClassicButton", "wait 1", "wait 0.5");
				Assert.InRange(GameObject.Find("ButtonCanvas").GetComponent<CanvasGroup>().alpha, 0.01f, 0.99f);
				g.Run("wait 2");
				Assert.Equal(1f, GameObject.Find("ButtonCanvas").GetComponent<CanvasGroup>().alpha);
				// A tap away from every runway only spawns a short-lived sparkle. The finger
				// stays, and the status remains home.
				g.Run("tap 100 1100");
				Assert.NotNull(Game.Find("TapEffect(Clone)"));
				Assert.True(Game.Find("Tap").activeSelf);
				g.Run("wait 1");
				Assert.Null(Game.Find("TapEffect(Clone)"));
				Assert.Equal(Classic.GameControl.GameStatus.STAT_HOME, Control.Status);
			}
		}

		// Starts the stage, sets the goal's pose and the block's (as swipes would have), speeds up to
		// the first box; true when it is passed, false when it fails (then the map is back).
		static bool PassesFirstBox(Game g, int stage, Func<Quaternion, Quaternion> block, Vector3? goal = null)
		{
			g.Run(TapRunway(stage), "wait 2.5");
			Assert.Equal(stage, Camera.main.GetComponent<Classic.MapControl>().GetStage());
			if (goal.HasValue)
			{
				// ClearRotation[0] and the goal's angles are set together, so the pose check and
				// the shown goal agree.
				Camera.main.GetComponent<Classic.CheckClear>().ClearRotation[0] = goal.Value;
				Goal().transform.eulerAngles = goal.Value;
			}
			Block().transform.rotation = block(Goal().transform.rotation);
			g.Run(SpeedUp);
			// A failed pose ends the stage, and Goal() becomes null. A pass brings in
			// GoalTargetBox2's goal, and the stop and back buttons then return to the map, so
			// every call ends on the map for the next one.
			RunUntil(g, () => Goal() == null || Goal().transform.parent.name == "GoalTargetBox2");
			bool passed = Goal() != null;
			if (passed) g.Run(StopButton, BackButton);
			RunUntil(g, () => Gui.mapFlag);
			return passed;
		}

		[Fact]
		public void PoseMatchesWithinClearEaseAndByTheSimpleBlocksSymmetries()
		{
			using (var g = StartClassic(4))
			{
				// Object00 looks the same turned a quarter about its own Y axis; Object04 does not.
				Assert.True(PassesFirstBox(g, 0, q => q * Quaternion.Euler(0, 90, 0)));
				Assert.False(PassesFirstBox(g, 4, q => q * Quaternion.Euler(0, 90, 0)));
				// A tilt of 8 degrees passes and 12 fails, so the clear tolerance lies between
				// these two.
				Assert.True(PassesFirstBox(g, 4, q => q * Quaternion.Euler(8, 0, 0)));
				Assert.False(PassesFirstBox(g, 4, q => q * Quaternion.Euler(12, 0, 0)));
				// In the runway's frame (a half turn on stage 3) a block 3 degrees off (0,180,0) is not in
				// the pose of a (0,0,180) goal; on stage 2 (a quarter turn) (0,90,270) is not (0,90,0).
				Assert.False(PassesFirstBox(g, 2, q => Quaternion.Euler(0, 0, 3), new Vector3(0, 180, 180)));
				Assert.False(PassesFirstBox(g, 1, q => Quaternion.Euler(0, 180, 270), new Vector3(0, 180, 0)));
			}
		}

		[Fact]
		public void ReplaysKeepTheBestTimeRecountTheTotalAndOpenNothing()
		{
			using (var g = StartClassic(2, true, "timeScoreInStage0", "64.0", "timeScoreInStage1", "1.0", "totalTimeScore", "999.0"))
			{
				ClearStage(g, 0);
				// Replaying stage 0 keeps its saved 64 and leaves the total at 999. Clearing stage
				// 1 replaces its 1.0 with a larger time and recounts the total as 64 plus that
				// time. Coins grow by each replay's stars, while nextStage and the stage-appear
				// sound stay untouched.
				Assert.Equal(64f, PlayerPrefs.GetFloat("timeScoreInStage0"));
				Assert.Equal(999f, PlayerPrefs.GetFloat("totalTimeScore"));
				int coins = PlayerPrefs.GetInt("EndlessCoin");
				Assert.Equal(100 + PlayerPrefs.GetInt("scoreInStage0"), coins);
				ClearStage(g, 1);
				float time = PlayerPrefs.GetFloat("timeScoreInStage1");
				Assert.True(time > 1);
				Assert.Equal(64f + time, PlayerPrefs.GetFloat("totalTimeScore"), 3);
				Assert.Equal(coins + PlayerPrefs.GetInt("scoreInStage1"), PlayerPrefs.GetInt("EndlessCoin"));
				Assert.Equal(2, PlayerPrefs.GetInt("nextStage"));
				Assert.DoesNotContain("stageAppear", g.Log);
			}
		}

		[Fact]
		public void BackgroundPausesOnlyDuringAStageAndPausedSwipesDoNothing()
		{
			using (var g = StartClassic(0))
			{
				// Pausing on the map leaves timeScale at 1. Pausing during a stage keeps it frozen
				// after resuming, with the pause menu up, and swipes do nothing until Play.
				g.Run("pause on", "pause off");
				Assert.Equal(1f, Time.timeScale);
				g.Run(TapRunway(0), "wait 2.5", "pause on");
				Assert.True(FadeManager.Instance.Paused);
				g.Run("pause off");
				Assert.Equal(0f, Time.timeScale);
				Assert.True(Gui.Pose());
				g.Run(Right);
				Assert.Equal(Vector3.zero, Block().transform.eulerAngles);
				g.Run(PlayButton, Right);
				Assert.Equal(new Vector3(0, 270, 0), Block().transform.eulerAngles);
			}
		}

		[Fact]
		public void ConstellationButtonWaitsForFourStages()
		{
			using (var g = StartClassic(3))
			{
				// With only three stages open, the stop button on the map does nothing: the camera
				// does not tilt, the view does not open, and there is no tap sound.
				g.Run(StopButton, "wait 2");
				Assert.Equal(new Vector3(30, 50, 0), Camera.main.transform.eulerAngles);
				Assert.False(Gui.picturesFlag);
				Assert.DoesNotContain("[sound] play tap", g.Log);
			}
		}
	}
}
