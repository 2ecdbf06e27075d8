/*
 * Drives the multiplayer scene end to end through a Game, from the Title's MultiButton into a
 * room. Other players can be added by `remote` commands. Each test asserts on the log, the shown
 * screen text, PlayerPrefs and live components. The static helpers read Camera.main on every call,
 * so they follow the scene after a reload. Lobby and Start bring a test to the lobby and then to a
 * running race. FlicksToGoal finds the flicks that match the goal pose, PassBox sends them and
 * waits for the box to pass, and ClearAll repeats that while the race runs.
 */
using System.Collections.Generic;
using System.Linq;
using Multiplayer;
using UnityEngine;
using Xunit;

namespace Tests
{
	// Multiplayer (with its Play Games scores and AdMob's hide-all): from the Title through the host, alone
	// in a room or with other players made by the Photon stand-in's `remote` commands.
	public class MultiplayerTests
	{
		// The flicks a player makes on the lower screen, and how each turns the block seen from the runway.
		static readonly string[] Flicks = { "swipe 360 300 360 700", "swipe 360 700 360 300", "swipe 600 400 120 400", "swipe 120 400 600 400" };
		/// <summary>
		/// Each turn pairs with the flick at the same index in Flicks. FlicksToGoal multiplies a
		/// turn on the left of the block's rotation, so the turns act about fixed world axes.
		/// </summary>
		static readonly Quaternion[] Turns = { Quaternion.Euler(90, 0, 0), Quaternion.Euler(-90, 0, 0), Quaternion.Euler(0, 90, 0), Quaternion.Euler(0, -90, 0) };

		/// <summary>
		/// Each property looks its component up on the current main camera on every call, so after
		/// a scene reload it reaches the new objects and not a stale reference.
		/// </summary>
		static GameControl Control { get { return Camera.main.GetComponent<GameControl>(); } }
		static ScoreControl Score { get { return Camera.main.GetComponent<ScoreControl>(); } }
		static int TargetIndex { get { return Camera.main.GetComponent<MapControl>().TargetIndex; } }
		/// <summary>
		/// PassBox and ClearAll stop polling once this turns false, whether the race ended by
		/// clearing every box, by a miss or by a forfeit.
		/// </summary>
		static bool Racing { get { return Control.Status == GameControl.GameStatus.STAT_GAME; } }
		/// <summary>
		/// The local player's name, which the RPC log lines and the result rows are checked
		/// against.
		/// </summary>
		static string Me { get { return PhotonNetwork.playerName; } }

		/// <summary>From the Title into Multiplayer; the player is connected and in a room.</summary>
		static Game Lobby(params string[] atTitle)
		{
			// Commands given here run at the Title before MultiButton. So `remote join A` makes a
			// room that already exists when this player looks for one. The two-second wait lets
			// the connect and join finish before the test asserts.
			return new Game().Run(atTitle).Run("click MultiButton", "wait 2");
		}

		/// <summary>Play: the countdown, then the camera flies to the runway and the race is on.</summary>
		static void Start(Game g)
		{
			// The 5.1 seconds cover the countdown checked in PlayClosesTheRoom (Count 3, then
			// Count 1 two seconds later, then NowTime after five) with a little to spare.
			g.Run("click PlayButton", "wait 5.1");
		}

		static float Alpha(string cube)
		{
			// The lobby tests read 1 here for a colour slot that is shown and 0 for one that is
			// hidden.
			return Game.Find(cube).GetComponent<Renderer>().material.color.a;
		}

		/// <summary>The fewest flicks that turn the block into the pose of the current goal.</summary>
		static string[] FlicksToGoal()
		{
			// This is a breadth-first search. Paths leave the queue in order of length, so the
			// first pose within 5 degrees of the goal is reached by the fewest flicks. The
			// 5-degree tolerance absorbs float drift from repeated multiplication. If the block is
			// already in the goal pose, the starting entry matches at once and the result is
			// empty.
			Quaternion goal = Quaternion.Euler(Camera.main.GetComponent<CheckClear>().GetClearRotation());
			var paths = new Queue<KeyValuePair<Quaternion, int[]>>();
			paths.Enqueue(new KeyValuePair<Quaternion, int[]>(Control.RotateTarget.transform.rotation, new int[0]));
			while (true)
			{
				var p = paths.Dequeue();
				// Example: if the goal is the start pose turned by Turns[2], the depth-one path
				// [2] matches first and the result is { Flicks[2] }.
				if (Quaternion.Angle(p.Key, goal) < 5) return p.Value.Select(i => Flicks[i]).ToArray();
				// Each child applies Turns[i] on the left of the current pose and copies the path
				// with index i appended. No pose is marked as seen, so every level queues four
				// children per entry.
				for (int i = 0; i < 4; i++) paths.Enqueue(new KeyValuePair<Quaternion, int[]>(Turns[i] * p.Key, p.Value.Concat(new[] { i }).ToArray()));
			}
		}

		/// <summary>Turns the block to the goal's pose (or away from it) and runs on until it passes the box.</summary>
		static void PassBox(Game g, bool match = true)
		{
			// Remembers the current target, so the loop below can tell when the block has moved on
			// to the next box.
			int index = TargetIndex;
			string[] flicks = FlicksToGoal();
			// With match false the block is kept off the goal. If it already sits in the goal pose
			// (no flicks needed), one flick turns it away. Otherwise nothing is sent and it stays
			// off. Example: when two flicks would be needed, match false sends none.
			g.Run(match ? flicks : flicks.Length == 0 ? new[] { Flicks[0] } : new string[0]);
			// Polls in steps of 10 frames, at most 60 steps (600 frames), until TargetIndex
			// advances or the race ends.
			for (int n = 0; n < 60 && TargetIndex == index && Racing; n++) g.Run("frames 10");
		}

		static void ClearAll(Game g)
		{
			// Passes at most twelve boxes, one for each goal value that Play sends. A race that
			// ends early stops the loop through Racing.
			for (int i = 0; i < 12 && Racing; i++) PassBox(g);
		}

		[Fact]
		public void BootConnectsAndShowsCoinsItemsAndPlay()
		{
			using (var g = Lobby())
			{
				Assert.Contains("[photon] message queue running", g.Log);
				Assert.Matches(@"\[photon\] connected to master as ID\d{4}", g.Log);
				string show = g.Show();
				// A fresh profile shows 100 coins, padded to six digits. Text1 to Text3 show 20,
				// 30 and 100, and ItemButton1 later takes exactly 20.
				Assert.Contains("CoinText: 000100", show);
				Assert.Contains("Text1: 20", show);
				Assert.Contains("Text2: 30", show);
				Assert.Contains("Text3: 100", show);
				Assert.Contains("SearchingPlayer: Searching for players...", show);
				Assert.Contains("[PlayButton]", show);
				Assert.DoesNotContain("[exception]", g.Log);
			}
		}

		[Fact]
		public void AloneCreatesARoomOrJoinsTheOpenOneTakingTheFirstFreeColour()
		{
			using (var g = Lobby())
			{
				// Alone, the player finds no room, so it creates Room1 and sets its starting
				// properties: colour 0, record 10 and clear time -1.
				Assert.Contains("[photon] no open room to join", g.Log);
				Assert.Contains("[photon] room Room1 created", g.Log);
				ExitGames.Client.Photon.Hashtable props = PhotonNetwork.player.customProperties;
				Assert.Equal(0, props[NetworkController.key_playerColor]);
				Assert.Equal(10, props[NetworkController.key_playerRecord]);
				Assert.Equal(-1f, props[NetworkController.key_playerClearTime]);
				// After the wait, the white cube for colour 0 is shown and the unused yellow cube
				// stays hidden.
				g.Run("wait 3");
				Assert.Equal(1f, Alpha("CubeWhite"));
				Assert.Equal(0f, Alpha("CubeYellow"));
			}
			// A opened a room before this player came: this player joins it and takes the next colour.
			using (var g = Lobby("remote join A"))
			{
				// The later player is second and gets colour 1. The yellow cube, the player's own
				// race colour and the glass in the first box all follow from it.
				Assert.Contains("[photon] " + Me + " joined room Room1 as player 2 of 2", g.Log);
				Assert.Equal(1, PhotonNetwork.player.customProperties[NetworkController.key_playerColor]);
				Assert.Equal(new[] { Me, "A" }, NetworkController.Instance.NetPlayers.Select(p => p.name));
				g.Run("wait 3");
				Assert.Equal(1f, Alpha("CubeYellow"));
				Start(g);
				Assert.Equal(NetworkController.NETWORK_PLAYERCOLOR.NETWORK_PLAYER_YELLOW, Camera.main.GetComponent<GameNetHandle>().playerColor0);
				Assert.Equal("GlassYellow(Clone)", Game.Find("GoalTargetBox1").transform.GetChild(0).name);
				// Passing the first box hides this player's yellow glass in it, while the other
				// player's white glass stays.
				PassBox(g);
				Assert.False(Game.Find("GoalTargetBox1").transform.Find("GlassYellow(Clone)").gameObject.activeSelf);
				Assert.True(Game.Find("GoalTargetBox1").transform.Find("GlassWhite(Clone)").gameObject.activeSelf);
			}
		}

		[Fact]
		public void AnotherPlayerJoinsAndLeavesTheLobby()
		{
			using (var g = Lobby())
			{
				// Joins are taken in order, so B becomes player 2 with colour 1 and C takes the
				// next colour, shown by the red cube.
				g.Run("remote join B", "remote join C", "wait 3");
				Assert.Contains("B joined as player 2, colour 1", g.Log);
				Assert.Equal(3, NetworkController.Instance.NetPlayersNum);
				Assert.Equal(1f, Alpha("CubeYellow"));
				Assert.Equal(1f, Alpha("CubeRed"));
				// A player who leaves has only their own cube hidden; the other cubes stay as they
				// were.
				g.Run("remote leave C", "wait 3.5");
				Assert.Equal(0f, Alpha("CubeRed"));
				Assert.Equal(1f, Alpha("CubeYellow"));
				g.Run("remote leave B", "wait 3");
				Assert.Equal(1, NetworkController.Instance.NetPlayersNum);
				Assert.Equal(0f, Alpha("CubeYellow"));
				Assert.Equal(1f, Alpha("CubeWhite"));
			}
		}

		[Fact]
		public void ConnectionFailureShowsNetworkNotReachableAndOkReloads()
		{
			// `remote fail` at the Title makes the connection fail, so Play opens the error dialog
			// and no race starts.
			using (var g = Lobby("remote fail"))
			{
				Assert.Contains("[photon] connection failed: the server is not reachable", g.Log);
				g.Run("click PlayButton");
				Assert.Contains("dialog: Error: Network is not reachable. [OK]", g.Show());
				g.Run("answer ok", "wait 1");
				// OK reloads the scene, so the MainMultiplayer line appears twice, and the second
				// load connects and joins Room1.
				Assert.Equal(2, g.Log.Split('\n').Count(l => l == "[scene] MainMultiplayer"));
				Assert.Contains("joined room Room1", g.Log);
			}
		}

		[Fact]
		public void PlayClosesTheRoomCountsDownAndSetsTwelveGoals()
		{
			using (var g = Lobby())
			{
				g.Run("click PlayButton");
				Assert.Contains("[photon] room Room1 closed", g.Log);
				// Play closes the room and sends twelve single-digit goal values with AllBuffered,
				// so players who join later also receive them.
				Assert.Matches(@"rpc RPC_InitGameWithSettings\(\[\d(,\d){11}\]\) to AllBuffered", g.Log);
				// The countdown shows 3, then 1 two seconds later. After five seconds NowTime is
				// shown and the network state is playing.
				Assert.Contains("Count: 3", g.Show());
				g.Run("wait 2");
				Assert.Contains("Count: 1", g.Show());
				g.Run("wait 3");
				// The event name depends on the room: Multi_Play_1 here alone, Multi_Play_2 below
				// with B in the room.
				Assert.Contains("[flurry] event Multi_Play_1", g.Log);
				Assert.Contains("NowTime: ", g.Show());
				Assert.Equal(NetworkController.NETWORK_STATS.NETWORK_PLAYING, NetworkController.Instance.State);
			}
			// Another player presses Play: everyone races to the goals that player sent.
			using (var g = Lobby())
			{
				// B's countdown and settings arrive as RPCs, not from a local Play. The list sets
				// the goal poses, and the first box's pose is checked below.
				g.Run("remote join B", "remote rpc B 1 RPC_StartCountDown", "remote rpc B 1 RPC_InitGameWithSettings 4,5,0,1,2,3,4,5,0,1,2,3", "wait 5");
				// The goal model is the child of the first box that carries a ClearEffect.
				Transform goal = Game.Find("GoalTargetBox1").transform.Cast<Transform>().First(t => t.GetComponent<ClearEffect>() != null);
				Assert.True(Quaternion.Angle(Quaternion.Euler(0, 90, 90), goal.rotation) < 1);
				Assert.Contains("[flurry] event Multi_Play_2", g.Log);
			}
		}

		[Fact]
		public void RaceClearsOwnTargetsWhileTheOtherPlayersCubeMovesItsRank()
		{
			using (var g = Lobby())
			{
				// B announces its block: the value 5 picks Object5, which is tagged Yellow for
				// colour 1 and placed in B's lane at x 11.
				g.Run("remote join B", "click PlayButton", "remote rpc B 1 RPC_NotifyOthersCreateNewRotateTarget B 5 0,0,-200 2001");
				g.Run("wait 5.1");
				GameObject other = GameObject.FindWithTag("Yellow");
				Assert.Equal("Object5(Clone)", other.name);
				Assert.Equal(11f, other.transform.position.x);
				Assert.Contains("first: 1st", g.Show());
				PassBox(g);
				Assert.Contains("rpc RPC_PlayerClearTarget(" + Me + ", 1) to Others", g.Log);
				Assert.Equal(1, Control.ClearCount);

				// Moving B forward by 200 puts it ahead, which drops this player to second.
				g.Run("remote move B 200", "wait 1");
				Assert.Equal(2, Score.Rank);
				Assert.Contains("second: 2nd", g.Show());
				// Only output after this point is checked, so the success sound must come from B's
				// clear and not from this player's earlier one.
				int n = g.Player.Output.Count;
				g.Run("remote rpc B 1 RPC_PlayerClearTarget B 1");
				Assert.Contains("[sound] play success volume 1", g.Since(n));
				// The effect for B's clear appears in B's lane at x 11.
				Assert.Equal(new Vector3(11, 0, -72), Game.Find("SuccessEffect(Clone)").transform.position);
			}
		}

		[Fact]
		public void ItemsBoughtBeforeTheRaceAreUsedInIt()
		{
			using (var g = Lobby())
			{
				// ItemButton1 takes 20 of the 100 coins, and the balance is saved as 80 by the
				// time the race starts.
				g.Run("click ItemButton1");
				Assert.Contains("CoinText: 000080", g.Show());
				Start(g);
				Assert.Equal(80, PlayerPrefs.GetInt("EndlessCoin"));
				// A tap on an empty box uses nothing and leaves the bought item usable.
				g.Run("click ItemSetButton1", "click ItemSetButton0");
				Assert.Contains("[sound] play endlessSkip volume 1", g.Log);
				Assert.Contains("rpc RPC_PlayerUseItem(" + Me + ", 0) to Others", g.Log);
				Assert.Equal(1, TargetIndex);
				Assert.Equal(0, Control.ClearCount);
				Assert.Contains("[ItemSetButton0] (not interactable)", g.Show());
			}
		}

		[Fact]
		public void ClearingAllTwelveTargetsEndsTheRaceWithANewRecord()
		{
			using (var g = Lobby())
			{
				Start(g);
				ClearAll(g);
				Assert.Contains("rpc RPC_PlayerClearTarget(" + Me + ", 12) to Others", g.Log);
				// Clearing the twelfth target sends both the last clear and the game clear to the
				// other players.
				Assert.Contains("rpc RPC_PlayerClearGame(" + Me + ") to Others", g.Log);
				g.Run("wait 4");
				string show = g.Show();
				Assert.Contains("PlayerName1: " + Me, show);
				Assert.Matches(@"PlayerTime1: 00:\d\d,\d\d", show);
				// With no earlier best time saved, this finish shows the new-record image and the
				// saved PlayerTimeKey.
				Assert.True(Game.Find("NewRECORDImage").activeSelf);
				Assert.Contains("NewTime: " + PlayerPrefs.GetString("PlayerTimeKey"), show);
				// A finish alone in the room adds 5 coins to the starting 100, and m_FirstGameKey
				// is set to 1.
				Assert.Equal(105, PlayerPrefs.GetInt("EndlessCoin"));
				Assert.Equal(1, PlayerPrefs.GetInt("m_FirstGameKey"));
				Assert.DoesNotContain("[exception]", g.Log);
			}
		}

		[Fact]
		public void BackgroundDuringTheRaceForfeitsIt()
		{
			using (var g = Lobby())
			{
				Start(g);
				// Pausing alone leaves the race running. Resuming ends it with the failure board
				// and no record.
				g.Run("pause on");
				Assert.True(Racing);
				g.Run("pause off", "wait 3");
				Assert.Equal(GameControl.GameStatus.STAT_GAMEEND, Control.Status);
				string show = g.Show();
				Assert.Contains("Failed: FAILED", show);
				Assert.DoesNotContain("RECORD: RECORD", show);
				// The forfeit still writes this player into the first ranking row, and unlike a
				// miss it sends no fail RPC.
				Assert.Equal(Me, PlayerPrefs.GetString("RankNameKey"));
				Assert.DoesNotContain("RPC_PlayerFailAtTarget", g.Log);
			}
		}

		[Fact]
		public void ResultsBoardRecordsCoinsPointsAndTheAdReward()
		{
			using (var g = new Game())
			{
				// These are set before the scene loads, so the results start from 40 GP points and
				// this ad counter.
				PlayerPrefs.SetInt("AdBtnCountKey", 4);
				PlayerPrefs.SetInt("GPPOINTKey", 40);
				g.Run("click MultiButton", "wait 2", "remote join B");
				Start(g);
				ClearAll(g);
				// This player finishes first; B's game clear arrives later and fills the second
				// row.
				g.Run("wait 3", "remote rpc B 1 RPC_PlayerClearGame B", "wait 1");
				string show = g.Show();
				Assert.Contains("PlayerName1: " + Me, show);
				Assert.Contains("PlayerName2: B", show);
				Assert.Matches(@"PlayerTime2: 00:\d\d,\d\d", show);
				Assert.DoesNotContain("PlayerName3", show);
				// First place of two earns 10 coins and 10 GP points: 100 becomes 110 and 40
				// becomes 50.
				Assert.Equal(110, PlayerPrefs.GetInt("EndlessCoin"));
				Assert.Equal(50, PlayerPrefs.GetInt("GPPOINTKey"));
				Assert.Contains("GPPOINT: 50", show);

				// A video skipped or failed pays nothing and the button stays.
				Object.FindObjectOfType<GameEndFrontCanvasControl>().OnVideoFinished(false, "V4VCZone3", 0);
				Assert.Equal(110, PlayerPrefs.GetInt("EndlessCoin"));
				// A shown video pays 50 coins (110 becomes 160), shows AdPoint and removes
				// NoAdBtn.
				g.Run("click NoAdBtn");
				Assert.Contains("[adcolony] video V4VCZone3 shown", g.Log);
				Assert.Equal(160, PlayerPrefs.GetInt("EndlessCoin"));
				Assert.True(Game.Find("AdPoint").activeSelf);
				Assert.DoesNotContain("[NoAdBtn]", g.Show());
			}
		}

		[Fact]
		public void ResultsOpenLeaderboardsAchievementsAndShareTheTime()
		{
			using (var g = Lobby())
			{
				Start(g);
				ClearAll(g);
				// The result buttons open the time and GP leaderboards and the achievements. Share
				// posts the saved time with g.Data as the image.
				g.Run("wait 4", "click ResultTimeButton", "click ResultGPButton", "click ResultAchievementButton", "click ShareButton");
				Assert.Contains("[gpgs] show leaderboard YOUR_LEADERBOARD_ID_02", g.Log);
				Assert.Contains("[gpgs] show leaderboard YOUR_LEADERBOARD_ID_03", g.Log);
				Assert.Contains("[gpgs] show achievements", g.Log);
				Assert.Contains("[share] Time : " + PlayerPrefs.GetString("PlayerTimeKey") + " #CubicTourPlus  https://play.google.com/store/apps/details?id=com.example.puzzlegame.premium image " + g.Data, g.Log);
			}
		}

		[Fact]
		public void RetryStartsANewRoomAndTitleLeavesTheGame()
		{
			using (var g = Lobby())
			{
				Start(g);
				// The forfeit ends the race quickly. BackButton then disconnects and joins again,
				// creating Room2 because Play had closed Room1.
				g.Run("pause on", "pause off", "wait 3", "click BackButton", "wait 2");
				Assert.Contains("[photon] disconnected", g.Log);
				Assert.Contains("[photon] room Room2 created", g.Log);
				Assert.Contains("[PlayButton]", g.Show());
				g.Run("click TitleBackButton", "wait 1");
				Assert.Equal("Title", Engine.SceneName);
				// TitleBackButton disconnects a second time, so two disconnect lines appear in
				// all.
				Assert.Equal(2, g.Log.Split('\n').Count(l => l == "[photon] disconnected"));
			}
			using (var g = Lobby())
			{
				Start(g);
				g.Run("pause on", "pause off", "wait 3", "click ResultTitleButton", "wait 1");
				Assert.Equal("Title", Engine.SceneName);
				// A race ended by forfeit and left through ResultTitleButton leaves AdBtnCountKey
				// at 2.
				Assert.Equal(2, PlayerPrefs.GetInt("AdBtnCountKey"));
			}
		}

		[Fact]
		public void AMissEndsTheRaceWithTheFailureBoardAndOneCoin()
		{
			using (var g = Lobby())
			{
				Start(g);
				// Reaching the first box in the wrong pose is a miss: the hit sound plays, the
				// fail RPC names target 1, and the failure board follows the wait.
				PassBox(g, false);
				Assert.Contains("[sound] play hit volume 1", g.Log);
				Assert.Contains("rpc RPC_PlayerFailAtTarget(" + Me + ", 1) to Others", g.Log);
				g.Run("wait 3");
				Assert.Contains("Failed: FAILED", g.Show());
				// A miss adds one coin and one GP point, saves no best time, and reports a score
				// only to the GP leaderboard.
				Assert.Equal(101, PlayerPrefs.GetInt("EndlessCoin"));
				Assert.Equal(1, PlayerPrefs.GetInt("GPPOINTKey"));
				Assert.False(PlayerPrefs.HasKey("m_BestTimeKey"));
				Assert.Contains("[gpgs] score 1 to leaderboard YOUR_LEADERBOARD_ID_03", g.Log);
				Assert.DoesNotContain("leaderboard YOUR_LEADERBOARD_ID_02", g.Log);
			}
		}

		[Fact]
		public void TheAwardFollowsTheRankAtTheFinish()
		{
			// Two players: 10 coins in front, 3 behind; the GP points grow by the same award.
			foreach (var race in new[] { new { ahead = "-200", coins = 110 }, new { ahead = "5000", coins = 103 } })
				using (var g = Lobby("remote join B"))
				{
					// B's block starts at z -200. Moving it by -200 keeps it behind at the finish;
					// moving it by 5000 puts it in front.
					g.Run("click PlayButton", "remote rpc B 1 RPC_NotifyOthersCreateNewRotateTarget B 2 0,0,-200 1001", "wait 5.1", "remote move B " + race.ahead);
					ClearAll(g);
					g.Run("wait 4");
					Assert.Equal(race.coins, PlayerPrefs.GetInt("EndlessCoin"));
					Assert.Equal(race.coins - 100, PlayerPrefs.GetInt("GPPOINTKey"));
				}
		}

		[Fact]
		public void RowsFollowTheFinishOrderAndFailuresTakeTheBottomRows()
		{
			// B finishes first: B takes row 1 and this player row 2.
			using (var g = Lobby())
			{
				g.Run("remote join B");
				Start(g);
				// B's game clear arrives before this player finishes, so B takes the first row and
				// this player's name and time go to the second.
				g.Run("remote rpc B 1 RPC_PlayerClearGame B");
				ClearAll(g);
				g.Run("wait 4");
				Assert.Equal("B", PlayerPrefs.GetString("RankNameKey"));
				Assert.Equal(Me, PlayerPrefs.GetString("RankNameKey2"));
				Assert.Equal(PlayerPrefs.GetString("PlayerTimeKey"), PlayerPrefs.GetString("RankTimeKey2"));
			}
			// B fails at its third target: the bottom row, without a time, and a miss shown in its lane.
			using (var g = Lobby())
			{
				g.Run("remote join B");
				Start(g);
				// B fails at its third target, so it drops to the bottom row (second of two) with
				// a dashed time, and the miss effect sits in B's lane at x 11.
				g.Run("remote rpc B 1 RPC_PlayerFailAtTarget B 3", "wait 1");
				Assert.Equal("B", PlayerPrefs.GetString("RankNameKey2"));
				Assert.Equal("--:--,--", PlayerPrefs.GetString("RankTimeKey2"));
				Assert.Equal(new Vector3(11, 0, 24), Game.Find("FailEffect(Clone)").transform.position);
				ClearAll(g);
				g.Run("wait 4");
				// Finishing later still places this player above the failed B, in the first row.
				Assert.Equal(Me, PlayerPrefs.GetString("RankNameKey"));
				Assert.Contains("PlayerName2: B", g.Show());
			}
			// C, the third player, fails: the miss shows in C's lane, across from B's.
			using (var g = Lobby())
			{
				g.Run("remote join B", "remote join C");
				Start(g);
				g.Run("remote rpc C 1 RPC_PlayerFailAtTarget C 3", "wait 1");
				// C's lane is at x -11, across from B's lane at x 11.
				Assert.Equal(new Vector3(-11, 0, 24), Game.Find("FailEffect(Clone)").transform.position);
			}
		}

		[Fact]
		public void BestTimeIsKeptWhenTheRaceIsSlower()
		{
			using (var g = new Game())
			{
				// A best time of 10.5 seconds and a finished first game are saved beforehand. This
				// race is slower, so the best time, the shown 00:10,50 and the hidden record image
				// stay unchanged.
				PlayerPrefs.SetFloat("m_BestTimeKey", 10.5f);
				PlayerPrefs.SetInt("m_FirstGameKey", 1);
				g.Run("click MultiButton", "wait 2");
				Start(g);
				ClearAll(g);
				g.Run("wait 4");
				Assert.Contains("BestTime: 00:10,50", g.Show());
				Assert.False(Game.Find("NewRECORDImage").activeSelf);
				Assert.Equal(10.5f, PlayerPrefs.GetFloat("m_BestTimeKey"));
			}
		}

		[Fact]
		public void OtherPlayersItemsShowInTheirLane()
		{
			using (var g = Lobby())
			{
				g.Run("remote join B");
				Start(g);
				// Only output after this point counts, so the skip sound must come from B's item
				// 0.
				int n = g.Player.Output.Count;
				g.Run("remote rpc B 1 RPC_PlayerUseItem B 0", "remote rpc B 1 RPC_PlayerUseItem B 2", "remote rpc B 1 RPC_PlayerUseItem B 1");
				Assert.Contains("[sound] play endlessSkip volume 1", g.Since(n));
				// B's skip appears in B's lane. The particles for item 2 sit under the main
				// camera, and item 1 creates no ShootingEffect.
				Assert.Equal(new Vector3(11, 0, -72), Game.Find("SkipEffect(Clone)").transform.position);
				Assert.Equal("Main Camera", Game.Find("ItemMeteorParticle").transform.parent.name);
				Assert.Null(Game.Find("ShootingEffect(Clone)"));
			}
		}

		[Fact]
		public void OwnItemsMeteorClearsThreeTargetsAndDecreaseShrinksTheBlock()
		{
			using (var g = new Game())
			{
				// With 500 coins, the purchases and the box setting leave 370, which is 500 less
				// 130.
				PlayerPrefs.SetInt("EndlessCoin", 500);
				g.Run("click MultiButton", "wait 2", "click ItemButton3", "click ItemButton2", "click SetBox1", "click ItemButton2");
				Assert.Contains("CoinText: 000370", g.Show());
				Start(g);
				// Item 2 clears three targets at once and is sent to the others. BlockLevel reads
				// 2 before the next item is used.
				g.Run("click ItemSetButton0", "wait 2");
				Assert.Equal(3, Control.ClearCount);
				Assert.Contains("rpc RPC_PlayerUseItem(" + Me + ", 2) to Others", g.Log);
				Assert.Equal(2, Control.BlockLevel);
				// Item 1 brings BlockLevel down to 0 and swaps the block for Object00.
				g.Run("click ItemSetButton1", "wait 1");
				Assert.Contains("rpc RPC_PlayerUseItem(" + Me + ", 1) to Others", g.Log);
				Assert.Equal(0, Control.BlockLevel);
				Assert.Equal("Object00(Clone)", Control.RotateTarget.name);
			}
		}

		[Fact]
		public void LeaderboardsFromHomeAndScoresReportedAfterTheRace()
		{
			using (var g = Lobby())
			{
				// These home-screen buttons open the same boards and achievements as the result
				// screen.
				g.Run("click LeaderBoardTimeButton", "click LeaderBoardGPButton", "click AchievementButton");
				Assert.Contains("[gpgs] show leaderboard YOUR_LEADERBOARD_ID_02", g.Log);
				Assert.Contains("[gpgs] show leaderboard YOUR_LEADERBOARD_ID_03", g.Log);
				Assert.Contains("[gpgs] show achievements", g.Log);
				Start(g);
				ClearAll(g);
				g.Run("wait 4");
				// After a solo finish, the GP board gets 5 points (the same award added as coins)
				// and the time board gets a five-digit score beginning with 2.
				Assert.Contains("[gpgs] score 5 to leaderboard YOUR_LEADERBOARD_ID_03", g.Log);
				Assert.Matches(@"\[gpgs\] score 2\d{4} to leaderboard YOUR_LEADERBOARD_ID_02", g.Log);
			}
		}

		[Fact]
		public void AdMobBannersAreAllHiddenWhenMultiplayerStarts()
		{
			using (var g = new Game())
			{
				// A banner is shown at the Title first, so entering Multiplayer has one to hide.
				Object.FindObjectOfType<AdMobManager>().ShowBannerAd();
				g.Run("click MultiButton", "wait 2");
				Assert.Contains("[admob] banner ADMOB_BANNER_ID_PLACEHOLDER hidden", g.Log);
			}
		}
	}
}
