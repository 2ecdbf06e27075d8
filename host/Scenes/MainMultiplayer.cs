// The MainMultiplayer scene: the race of up to five players in one room. The main camera carries the
// game's scripts; the network objects with the SyncController's scene view, the home (shop, lobby,
// countdown), game and results canvases, the lobby cubes, the item effects, and the prefabs the
// scripts load by path (runway pieces, the blocks with their views, the item images).
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Multiplayer;

namespace Host
{
	public static partial class Scenes
	{
		/// <summary>The SyncController's view id, the same on every player's scene: all RPCs go through it.</summary>
		public const int SyncViewId = 1;

		/// <summary>
		/// Builds the race scene in code. The block, runway and effect prefabs are registered
		/// first. Then the main camera gets every game component, and the network objects, lobby
		/// cubes and three canvases are made. Their widgets are handed to those components through
		/// the fields set below.
		/// </summary>
		static void MainMultiplayer()
		{
			// The lane colour names, in one order used twice: for the lobby cubes and for the Move
			// images on the game canvas. LaneColour turns each name into a colour, and "White"
			// falls to its default.
			string[] colours = { "White", "Yellow", "Red", "Blue", "Green" };
			// Registers the prefabs under their Resources paths before any component is added to
			// this scene.
			MultiplayerPrefabs();

			GameObject main = Camera("Main Camera", true, new Vector3(-460, -100, -500), new Vector3(30, 50, 0));
			main.AddComponent<MapControl>();
			main.AddComponent<CoinControl>();
			GameControl game = main.AddComponent<GameControl>();
			game.NORMAL_SPEED = 20;
			game.HIGH_SPEED = 40;
			game.FEVER_SPEED = 24;
			game.PlayerCount = 4;
			game.Players = 4;
			// Each glass prefab is built by Glass, which tints its own material with LaneColour;
			// for example "Red" gives (1, 0, 0).
			game.m_glassPrefab_White = Glass("White");
			game.m_glassPrefab_Yellow = Glass("Yellow");
			game.m_glassPrefab_Red = Glass("Red");
			game.m_glassPrefab_Blue = Glass("Blue");
			game.m_glassPrefab_Green = Glass("Green");
			GameNetHandle net = main.AddComponent<GameNetHandle>();
			// The chained assignment gives all five player-name fields the same starting value.
			net.playerName0 = net.playerName1 = net.playerName2 = net.playerName3 = net.playerName4 = "";
			net.timeLeft = 4;
			// A null path makes the prefab through Engine.Prefab without putting it in
			// Engine.Assets, so these effects are reachable only through the fields they are
			// stored in.
			net.SuccessPrefab = Prefab(null, () => Make("SuccessEffect"));
			net.FailPrefab = Prefab(null, () => Make("FailEffect"));
			net.Item_Meteor = Prefab(null, () => Make("MeteorEffect"));
			net.Item_Skip = Prefab(null, () => Make("SkipEffect"));
			// The MeteorControl item effect below gets the same interval and distance.
			net.skipInterval = 0.5f;
			net.particleMoveDistance = 100;
			main.AddComponent<CheckClear>();
			ScoreControl score = main.AddComponent<ScoreControl>();
			// All five StopCheck flags start true.
			score.StopCheck1 = score.StopCheck2 = score.StopCheck3 = score.StopCheck4 = score.StopCheck5 = true;
			main.AddComponent<ComboControl>();
			Multiplayer.CameraControl cameraControl = main.AddComponent<Multiplayer.CameraControl>();
			main.AddComponent<InputControl>();
			main.AddComponent<EFMystControl>();
			// Combo0 and SpeedUpEffect are children of the camera, so they move with it. The
			// speed-up effect starts inactive, and CameraControl keeps the reference to it.
			Make("Combo0", main.transform).AddComponent<ComboBackControl>();
			cameraControl.m_speedUpEffectGO = Make("SpeedUpEffect", main.transform);
			cameraControl.m_speedUpEffectGO.SetActive(false);

			GameObject network = Make("NetworkController");
			network.AddComponent<NetworkController>();
			// ConnectionController and SyncController are both parented under NetworkController.
			Make("ConnectionController", network.transform).AddComponent<ConnectionController>();
			GameObject sync = Make("SyncController", network.transform);
			PhotonView syncView = sync.AddComponent<PhotonView>();
			// The PhotonView observes the SyncController component; the fixed view id is set next.
			syncView.observed = sync.AddComponent<SyncController>();
			syncView.viewID = SyncViewId;
			Make("NetworkDebug").AddComponent<NetworkDebug>();
			Make("AdMobManager").AddComponent<AdMobManager>();

			// Art builds each cube with its own material named after it, so setting
			// sharedMaterial.color tints only that cube. The lane's RGB is kept and alpha is set
			// to 0; "Blue" gives (0, 0, 1, 0).
			foreach (string colour in colours)
			{
				Color c = LaneColour(colour);
				Art("Cube" + colour).GetComponent<MeshRenderer>().sharedMaterial.color = new Color(c.r, c.g, c.b, 0);
			}
			GameObject myst = Make("EF_Myst");
			// Seven children, cloud0 to cloud6, under EF_Myst.
			for (int i = 0; i < 7; i++) Make("cloud" + i, myst.transform);

			// Home: the shop of items bought with coins, the lobby and the countdown.
			GameObject homeCanvas = Canvas("HomeFrontCanvas");
			HomeFrontCanvasControl home = homeCanvas.AddComponent<HomeFrontCanvasControl>();
			ItemControl items = homeCanvas.AddComponent<ItemControl>();
			// The fade group is tagged HomeFront, and the shop, lobby and countdown widgets are
			// parented under it.
			Transform homeGroup = FadeGroup(homeCanvas, "HomeFront");
			GameObject blink = Panel("BlinkGroup", homeGroup);
			blink.AddComponent<CanvasGroup>();
			blink.AddComponent<Endless.CanvasGroupBlink>();
			blink.AddComponent<CanvasGroupFade>();
			Text("CoinText", blink.transform);
			var homeButtons = new List<Button>();
			// The home loop counts from 1, so index i - 1 picks the 0-based handler: ItemButton1
			// calls OnItem0 and SetBox0 calls OnItemSet0.
			UnityEngine.Events.UnityAction[] buy = { home.OnItem0, home.OnItem1, home.OnItem2 };
			UnityEngine.Events.UnityAction[] unset = { home.OnItemSet0, home.OnItemSet1, home.OnItemSet2 };
			for (int i = 1; i <= 3; i++)
			{
				Image("ItemImage" + i, blink.transform);
				Image("Box" + i, blink.transform);
				Text("Text" + i, blink.transform);
				// Each pass adds ItemButton i and then SetBox i - 1. The item buttons therefore
				// land at indices 0, 2 and 4, and the set boxes at 1, 3 and 5; for example, pass 2
				// puts ItemButton2 at 2 and SetBox1 at 3.
				homeButtons.Add(Button("ItemButton" + i, blink.transform, buy[i - 1]));
				homeButtons.Add(Button("SetBox" + (i - 1), blink.transform, unset[i - 1]));
			}
			// ItemControl takes the item buttons from the even indices filled by the loop.
			items.ItemButton1 = homeButtons[0].gameObject;
			items.ItemButton2 = homeButtons[2].gameObject;
			items.ItemButton3 = homeButtons[4].gameObject;
			items.Premium1 = Button("Premium1", blink.transform, home.OnPremium1).gameObject;
			items.Premium2 = Button("Premium2", blink.transform, home.OnPremium2).gameObject;
			// ItemControl stores GameObjects, so the premium Button components are fetched back to
			// append them after the six from the loop.
			homeButtons.Add(items.Premium1.GetComponent<Button>());
			homeButtons.Add(items.Premium2.GetComponent<Button>());
			homeButtons.Add(Button("TitleBackButton", homeGroup, home.OnTitleBack));
			homeButtons.Add(Button("LeaderBoardTimeButton", homeGroup, home.OnLeaderBoardTime));
			homeButtons.Add(Button("LeaderBoardGPButton", homeGroup, home.OnLeaderBoardGP));
			homeButtons.Add(Button("AchievementButton", homeGroup, home.OnAchievement));
			// The array holds 12 buttons: six from the loop, two premium buttons and the four menu
			// buttons.
			home.homeFrontButtons = homeButtons.ToArray();
			// Index 0 is left null, and the three effects sit at 1 to 3, each returned inactive by
			// ItemEffect. The next lines reach the decrease and meteor effects by indices 2 and 3.
			items.m_itemEffectGO = new GameObject[] { null, ItemEffect<StageSkipControl>("ItemSkip"), ItemEffect<BlockDecreaseControl>("ItemDecrease"), ItemEffect<MeteorControl>("ItemMeteor") };
			BlockDecreaseControl decrease = items.m_itemEffectGO[2].GetComponent<BlockDecreaseControl>();
			decrease.m_shootingEffect = Prefab(null, () => Make("ShootingEffect"));
			decrease.m_oneShotEffect = Prefab(null, () => Make("ShootingOneShot"));
			decrease.shootingPos = new[] { new Vector3(-5, 5, 10), new Vector3(5, 5, 10), new Vector3(0, 8, 10) };
			// The count is taken from the positions array, so here it is 3 and cannot disagree
			// with the array.
			decrease.shootingNum = decrease.shootingPos.Length;
			MeteorControl meteor = items.m_itemEffectGO[3].GetComponent<MeteorControl>();
			meteor.skipInterval = 0.5f;
			meteor.particleMoveDistance = 100;
			meteor.meteorParticlePrefab = Prefab(null, () => Make("MeteorParticle"));

			// The searching text stays visible, while the countdown image and panel are made and
			// then hidden.
			net.SearchingPlayer = Text("SearchingPlayer", homeGroup, "Searching for players...").gameObject;
			net.CountDownImage = Image("CountDownImage", homeGroup).gameObject;
			net.CountDown = Panel("CountDown", homeGroup);
			net.Count = Text("Count", net.CountDown.transform);
			net.CountDownImage.SetActive(false);
			net.CountDown.SetActive(false);
			net.PlayImage = Image("PlayImage", homeGroup).gameObject;
			net.PlayImage_Fade = Image("PlayImage_Fade", homeGroup).gameObject;
			net.PlayButton_Fade = Image("PlayButton_Fade", homeGroup).gameObject;
			// One play button is shared by GameNetHandle and the home control, and a click calls
			// net.G2N_PlayerReadyToPlay.
			net.PlayButton = home.PlayButton = Button("PlayButton", homeGroup, net.G2N_PlayerReadyToPlay).gameObject;
			// All four play objects start inactive.
			foreach (GameObject go in new[] { net.PlayImage, net.PlayImage_Fade, net.PlayButton_Fade, net.PlayButton }) go.SetActive(false);

			// In the race: the items to use, the clock, the rank and each player's progress.
			GameObject gameCanvas = Canvas("GameFrontCanvas");
			GameFrontCanvasControl front = gameCanvas.AddComponent<GameFrontCanvasControl>();
			// The pause panel gets its three buttons and is then deactivated, so they stay hidden
			// with it.
			GameObject pause = Panel("PauseGroup", gameCanvas.transform);
			Button("ResumeButton", pause.transform, front.OnPlayButton);
			Button("RetireButton", pause.transform, front.OnBackButton);
			Button("HomeButton", pause.transform, front.OnHomeButton);
			pause.SetActive(false);
			Panel("FeverStart", gameCanvas.transform).SetActive(false);
			Transform gameGroup = FadeGroup(gameCanvas, "GameFront");
			UnityEngine.Events.UnityAction[] use = { front.OnItemUse0, front.OnItemUse1, front.OnItemUse2 };
			// This loop counts from 0, so ItemSetButton i calls OnItemUse i directly.
			for (int i = 0; i < 3; i++)
			{
				Image("SetBox" + i, gameGroup);
				Button("ItemSetButton" + i, gameGroup, use[i]);
			}
			Button("StopButton", gameGroup, front.OnStopButton);
			Image("LifeImage1", gameGroup);
			Text("NowTime", gameGroup, "00:00,00");
			// The speed label is handed to CameraControl.
			cameraControl.debugSpeedLabel = Text("SpeedLabel", gameGroup);
			// One Move image per lane, in the colours order.
			foreach (string colour in colours) Image("Move" + colour, gameGroup);
			// Five rank labels, one for each possible place.
			front.first = Text("first", gameGroup, "1st").gameObject;
			front.Second = Text("second", gameGroup, "2nd").gameObject;
			front.third = Text("third", gameGroup, "3rd").gameObject;
			front.fourth = Text("fourth", gameGroup, "4th").gameObject;
			front.fifth = Text("fifth", gameGroup, "5th").gameObject;

			// The results board: five rows, the record, the coins won and the points.
			GameObject endCanvas = Canvas("GameEndFrontCanvas");
			GameEndFrontCanvasControl end = endCanvas.AddComponent<GameEndFrontCanvasControl>();
			endCanvas.AddComponent<ADCAdManager>();
			Transform endGroup = FadeGroup(endCanvas, "GameEndFront");
			// The results board has five rows, each with a place number, a name text and a time
			// text.
			score.No1 = Text("No1", endGroup, "1").gameObject;
			score.No2 = Text("No2", endGroup, "2").gameObject;
			score.No3 = Text("No3", endGroup, "3").gameObject;
			score.No4 = Text("No4", endGroup, "4").gameObject;
			score.No5 = Text("No5", endGroup, "5").gameObject;
			score.g_PlayerName1 = Text("PlayerName1", endGroup).gameObject;
			score.g_PlayerTime1 = Text("PlayerTime1", endGroup).gameObject;
			score.g_PlayerName2 = Text("PlayerName2", endGroup).gameObject;
			score.g_PlayerTime2 = Text("PlayerTime2", endGroup).gameObject;
			score.g_PlayerName3 = Text("PlayerName3", endGroup).gameObject;
			score.g_PlayerTime3 = Text("PlayerTime3", endGroup).gameObject;
			score.g_PlayerName4 = Text("PlayerName4", endGroup).gameObject;
			score.g_PlayerTime4 = Text("PlayerTime4", endGroup).gameObject;
			score.g_PlayerName5 = Text("PlayerName5", endGroup).gameObject;
			score.g_PlayerTime5 = Text("PlayerTime5", endGroup).gameObject;
			score.BestTimeImage = Image("BestTimeImage", endGroup).gameObject;
			Text("BestTime", score.BestTimeImage.transform);
			score.NewRECORDImage = Image("NewRECORDImage", endGroup).gameObject;
			Text("NewTime", score.NewRECORDImage.transform);
			// The new-record image and the FAILED text start hidden. The same Failed object is
			// held by both ScoreControl and the end control.
			score.NewRECORDImage.SetActive(false);
			Text("BonusCoin", endGroup, "0");
			Text("GPPOINT", endGroup, "0");
			score.RECORD = Text("RECORD", endGroup, "RECORD").gameObject;
			score.Failed = end.Failed = Text("Failed", endGroup, "FAILED").gameObject;
			score.Failed.SetActive(false);
			Button("AdBtn", endGroup, end.AdBtn);
			Button("NoAdBtn", endGroup, end.Show_Cube);
			Button("PremiumButton", endGroup, end.OnStorePopup);
			end.AdPoint = Text("AdPoint", endGroup, "+50").gameObject;
			end.AdPointEffect = Panel("AdPointEffect", endGroup);
			// The ad point text and its effect start hidden.
			end.AdPoint.SetActive(false);
			end.AdPointEffect.SetActive(false);
			Button("BackButton", endGroup, end.OnBackButton);
			Button("ResultTitleButton", endGroup, end.OnTitleBack);
			Button("ShareButton", endGroup, end.OnShareButton);
			Button("ResultTimeButton", endGroup, end.OnLeaderBoardTime);
			Button("ResultGPButton", endGroup, end.OnLeaderBoardGP);
			Button("ResultAchievementButton", endGroup, end.OnAchievement);
		}

		/// <summary>
		/// Makes a panel under the canvas, tags it with the given tag, and adds a CanvasGroup and a
		/// CanvasGroupFade. It returns the panel's transform so callers can parent their widgets
		/// under it.
		/// </summary>
		static Transform FadeGroup(GameObject canvas, string tag)
		{
			GameObject group = Panel("FadeGroup", canvas.transform);
			group.tag = tag;
			group.AddComponent<CanvasGroup>();
			group.AddComponent<CanvasGroupFade>();
			return group.transform;
		}

		/// <summary>
		/// Makes a root object carrying a T component and returns it inactive.
		/// </summary>
		static GameObject ItemEffect<T>(string name) where T : Component
		{
			GameObject go = Make(name);
			go.AddComponent<T>();
			go.SetActive(false);
			return go;
		}

		/// <summary>
		/// Returns a prefab with no Resources path. Its build makes an Art object named "Glass"
		/// plus the colour and tints that object's own material with the lane colour.
		/// </summary>
		static GameObject Glass(string colour)
		{
			return Prefab(null, () => {
				GameObject glass = Art("Glass" + colour);
				glass.GetComponent<MeshRenderer>().sharedMaterial.color = LaneColour(colour);
				return glass;
			});
		}

		/// <summary>
		/// Any name not listed, "White" included, gets Color.white. The three-argument Color
		/// constructor gives alpha 1.
		/// </summary>
		static Color LaneColour(string colour)
		{
			switch (colour)
			{
				case "Yellow": return new Color(1, 1, 0);
				case "Red": return new Color(1, 0, 0);
				case "Blue": return new Color(0, 0, 1);
				case "Green": return new Color(0, 1, 0);
				default: return Color.white;
			}
		}

		/// <summary>The prefabs the multiplayer scripts load by path.</summary>
		static void MultiplayerPrefabs()
		{
			// The blocks: Object00 (level 0) and the shapes MapControl picks for each block level.
			var ids = new List<int> { 0 };
			// Inclusive id ranges. Together with 0 they give 37 ids: 0, 2–3, 5–7, 9–10, 13–15,
			// 17–23, 25–26, 28–31, 33–36 and 38–46.
			int[][] levels = { new[] { 2, 3 }, new[] { 5, 7 }, new[] { 9, 10 }, new[] { 13, 15 }, new[] { 17, 23 },
				new[] { 25, 26 }, new[] { 28, 31 }, new[] { 33, 36 }, new[] { 38, 46 } };
			foreach (int[] range in levels)
				for (int id = range[0]; id <= range[1]; id++) ids.Add(id);
			// Id 0 is named "Object00". Each block gets 1 + id % 4 cubes, always 1 to 4; for
			// example, id 7 gives 4 and id 9 gives 2.
			foreach (int id in ids) MultiplayerBlock(id == 0 ? "Object00" : "Object" + id, 1 + id % 4);
			// "Object0" is registered besides "Object00", as a one-cube block.
			MultiplayerBlock("Object0", 1);

			Prefab("Prefabs/Effects/kirakira_002_locus/kirakira_002_locus", () => Make("kirakira_002_locus"));
			Prefab("Prefabs/Map/runwayEndress", () => Make("runwayEndress"));
			Prefab("Prefabs/Map/Wall", () => Art("Wall"));
			Prefab("Prefabs/Map/CubeWireMerge_Re", () => Make("CubeWireMerge_Re"));
			Prefab("Prefabs/Map/CubeWireMerge_Re_long", () => Make("CubeWireMerge_Re_long"));
			// The break and miss effects are made once, unregistered, and shared by the goal box.
			GameObject breakEffect = Prefab(null, () => Make("GlassBreakEffect"));
			GameObject failEffect = Prefab(null, () => Make("MissEffect"));
			Prefab("Prefabs/Map/GoalTargetBox1", () => {
				GameObject box = Make("GoalTargetBox1");
				BoxCollider collider = box.AddComponent<BoxCollider>();
				collider.isTrigger = true;
				// The trigger is 10 by 10 by 2 and starts disabled, so BreakTarget's
				// OnTriggerEnter cannot fire until it is enabled.
				collider.size = new Vector3(10, 10, 2);
				collider.enabled = false;
				// BreakTarget's CheckClear delegate is not set here, and OnTriggerEnter returns
				// early while it is null.
				BreakTarget target = box.AddComponent<BreakTarget>();
				target.m_breakEffectPrefab = breakEffect;
				target.m_failEffectPrefab = failEffect;
				return box;
			});
			for (int i = 1; i <= 3; i++)
			{
				// The name is declared inside the loop body, so each build lambda captures its own
				// value, "ItemImageM1" to "ItemImageM3".
				string name = "ItemImageM" + i;
				// A null parent makes the image a root object.
				Prefab("Prefabs/Items/" + name, () => Image(name, null).gameObject);
			}
		}

		/// <summary>A block: cubes in an L, and the view that sends its state with CubeSyncView.</summary>
		static void MultiplayerBlock(string name, int cubes)
		{
			// Offsets for up to four cubes in an L. The cubes count must stay at 4 or less, or
			// at[i] is out of range; the callers pass 1 to 4.
			Vector3[] at = { Vector3.zero, new Vector3(1, 0, 0), new Vector3(1, 1, 0), new Vector3(1, 1, 1) };
			Prefab("Prefabs/GoalTargetsMulti/" + name, () => {
				GameObject block = Make(name);
				// Each block gets a PhotonView that observes its CubeSyncView.
				block.AddComponent<PhotonView>().observed = block.AddComponent<CubeSyncView>();
				// With 3 cubes, for example, they sit at (0,0,0), (1,0,0) and (1,1,0).
				for (int i = 0; i < cubes; i++) Art("Cube", block.transform).transform.localPosition = at[i];
				return block;
			});
		}
	}
}
