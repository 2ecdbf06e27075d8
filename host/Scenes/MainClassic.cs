// The MainClassic scene: the main camera carries the ten Classic scripts and their inspector values;
// the map prefabs its MapControl loads (runway, Wall, GoalTargetBox1), the 47 goal blocks, the
// furnace, the button and postcard canvases, the UI camera with the score gauge, the blink effect
// and the tutorial finger. Goal boxes sit on the Ignore Raycast layer, so a tap on the map hits a
// runway's walls.
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	public static partial class Scenes
	{
		/// <summary>
		/// Layer 2 is Unity's built-in Ignore Raycast layer.
		/// </summary>
		const int IgnoreRaycastLayer = 2;
		/// <summary>
		/// Twelve signs in one fixed order. Index i picks the GUI picture, the postcard sprite
		/// "Post" + i and the postcard's name, so the three always describe the same sign.
		/// </summary>
		static readonly string[] Zodiac = { "Aries", "Taurus", "Gemini", "Cancer", "Leo", "Virgo", "Libra", "Scorpius", "Sagittarius", "Capricornus", "Aquarius", "Pisces" };

		static void MainClassic()
		{
			// One material serves two uses: the walls of the map prefabs and
			// StageClearEffect.wallForStartStage. It is made before the prefabs that need it.
			Material wallForStartStage = Material("wallForStartStage");
			ClassicMapPrefabs(wallForStartStage);

			GameObject main = Camera("Main Camera", true, new Vector3(-460, 620, -500), new Vector3(30, 50, 0));
			Make("Camera", main.transform);
			GameObject uiCamera = Camera("UICamera", false, Vector3.zero, Vector3.zero);
			Make("AdMobManager").AddComponent<AdMobManager>();
			Material flameMaterial = Material("Flame");
			// The Flame model is made here, active and with no parent, so that
			// GameObject.Find("Flame") further down finds it.
			Model("Flame", null, flameMaterial);

			GameObject buttons = Canvas("ButtonCanvas");
			buttons.AddComponent<CanvasGroup>();
			CanvasGroupFade fade = buttons.AddComponent<CanvasGroupFade>();
			// The button canvas fades in over 2 seconds when the scene starts.
			fade.m_startWithFadeIn = true;
			fade.m_fadeTime = 2f;
			Text("CoinText", buttons.transform);
			Text total = Text("TotalScore", buttons.transform);

			GameObject blink = Model("BlinkEffect", null, Material("BlinkEffect"));
			blink.AddComponent<Classic.BlinkEffect>();

			Classic.GameControl game = main.AddComponent<Classic.GameControl>();
			game.glassPrefab = Prefab(null, () => Model("Glass", null, Material("Glass")));
			game.blinkEffect = blink;
			game.m_totalScoreGO = total.gameObject;
			game.upperButtons = new[] { Button("OpenAllStageButton", buttons.transform, game.OpenAllStageForDebug) };

			Classic.MapControl map = main.AddComponent<Classic.MapControl>();
			map.goalPrefabs = new GameObject[47];
			// Each stage index gets a zero-padded name and its own cube count. Stage 7 gives
			// "Object07" with 2 + 7 % 5 = 4 cubes.
			for (int i = 0; i < map.goalPrefabs.Length; i++) map.goalPrefabs[i] = Block("Object" + i.ToString("00"), i);

			Classic.GUIControl gui = main.AddComponent<Classic.GUIControl>();
			gui.shareButton = Texture("shareButton");
			gui.stopButton = Texture("stopButton");
			gui.playButton = Texture("playButton");
			gui.backButton = Texture("backButton");
			gui.buttonShadow = Texture("buttonShadow");
			gui.stopBox = Texture("stopBox");
			gui.cube = Texture("cube");
			gui.pictures = new Texture[Zodiac.Length];
			for (int i = 0; i < Zodiac.Length; i++) gui.pictures[i] = Texture(Zodiac[i]);

			Classic.CheckClear check = main.AddComponent<Classic.CheckClear>();
			// Five entries, all left at Vector3.zero.
			check.ClearRotation = new Vector3[5];
			main.AddComponent<Classic.CameraControl>();
			main.AddComponent<Classic.InputControl>().tapEffectPrefab = TapEffectPrefab();

			// The score gauge in front of the UI camera, at world x = 0 as ScoreControl expects.
			Material scoreMaterial = Material("Score");
			Transform gauge = Make("ScoreGauge", uiCamera.transform).transform;
			// The gauge sits 8 up and 20 ahead of the UI camera, which stands at the origin.
			gauge.localPosition = new Vector3(0, 8, 20);
			GameObject[] stars = new GameObject[5];
			for (int i = 0; i < stars.Length; i++)
			{
				stars[i] = Model("Score" + (i + 1), gauge, scoreMaterial);
				// i - 2 puts the five stars at local x -2, -1, 0, 1 and 2, centred on the gauge.
				stars[i].transform.localPosition = new Vector3(i - 2, 0, 0);
			}
			Classic.ScoreControl score = main.AddComponent<Classic.ScoreControl>();
			score.Scores = stars;
			// Five ascending values, one for each star in Scores.
			score.ScoreTimes = new[] { 15f, 25f, 35f, 45f, 65f };
			score.ScoreMaterial = scoreMaterial;
			score.Bar = Model("Bar", gauge, scoreMaterial);
			// The two bars sit at +2.6 and -2.6, just past the star row, whose ends are at ±2.
			score.Bar.transform.localPosition = new Vector3(2.6f, 0, 0);
			score.HiScoreBar = Model("HiScoreBar", gauge, scoreMaterial);
			score.HiScoreBar.transform.localPosition = new Vector3(-2.6f, 0, 0);

			main.AddComponent<Classic.CoinControl>();

			Classic.StageClearEffect clear = main.AddComponent<Classic.StageClearEffect>();
			clear.effectPrefab = Prefab(null, () => Model("StageClearEffect", null, Material("StageClearEffect")));
			clear.scoreEffectPrefab = Prefab(null, () => Model("ScoreEffect", null, Material("ScoreEffect")));
			clear.shootingStarPrefab = Prefab(null, () => Model("ShootingStar", null, Material("ShootingStar")));
			// The same five star objects are shared with ScoreControl.Scores.
			clear.scores = stars;
			clear.wallLighting = Material("wallLighting");
			clear.wallDefault = Material("wallDefault");
			clear.wallForStartStage = wallForStartStage;
			clear.runwayFlameMaterial = Material("runwayFlame");
			clear.flameMaterial = flameMaterial;
			clear.flame = GameObject.Find("Flame");
			clear.ToBeContinued = Prefab(null, () => {
				GameObject end = Model("ToBeContinued", null, Material("ToBeContinued"));
				// Every build of this prefab places the object at this fixed world position.
				end.transform.position = new Vector3(150, 3450, 0);
				return end;
			});

			TutorialFinger finger = main.AddComponent<TutorialFinger>();
			finger.Tap = Model("Tap", main.transform, Material("Finger"));
			finger.Tap.AddComponent<Animation>();
			finger.Flick = Model("Flick", main.transform, Material("Finger"));
			finger.Flick.AddComponent<Animation>();
			finger.GoalTarget = Model("GoalTarget", null, Material("Frame"));
			finger.GoalTarget.AddComponent<Animation>();
			// GoalTarget and Target start inactive. Tap and Flick hang under the main camera and
			// start active.
			finger.GoalTarget.SetActive(false);
			finger.Target = Model("Target", null, Material("Frame"));
			finger.Target.AddComponent<Animation>();
			finger.Target.SetActive(false);

			GameObject postCards = Canvas("PostCardCanvas");
			Endless.PostCardCanvasControl postCard = postCards.AddComponent<Endless.PostCardCanvasControl>();
			postCard.shareImages = new Endless.PostCardCanvasControl.shareImage[Zodiac.Length];
			for (int i = 0; i < Zodiac.Length; i++)
			{
				Sprite image = Sprite("Post" + i);
				// Each sprite is also stored in Engine.Assets under "Image/PostN". MainEndress
				// passes this same key to Resources.Load.
				Engine.Assets["Image/Post" + i] = image;
				postCard.shareImages[i] = new Endless.PostCardCanvasControl.shareImage { image = image, taurusName = Zodiac[i] };
			}
			Image("Content", Panel("Mask", postCards.transform).transform);
			Button("ShareButton", postCards.transform, postCard.OnShareButton);
			Button("CloseButton", postCards.transform, gui.HidePostCard);
		}

		/// <summary>The prefabs MapControl.CreateMap loads: closed until the stage opens (renderers and colliders off).</summary>
		static void ClassicMapPrefabs(Material wallMaterial)
		{
			Prefab("Prefabs/Map/runway", () => {
				GameObject runway = Make("runway");
				foreach (string name in new[] { "CubeWireMergeA", "CubeWireMergeB" })
					Model(name, runway.transform, Material(name)).renderer.enabled = false;
				return runway;
			});
			Prefab("Prefabs/Map/Wall", () => {
				GameObject wall = Make("Wall");
				// Each side is 2 thick and centred at ±9, so its inner edge sits at 8. That leaves
				// a 16 by 16 opening, the same size as the goal box trigger below.
				WallSide("Leftwall", wall.transform, new Vector3(-9, 0, 0), new Vector3(2, 20, 2), wallMaterial);
				WallSide("Rightwall", wall.transform, new Vector3(9, 0, 0), new Vector3(2, 20, 2), wallMaterial);
				WallSide("Underwall", wall.transform, new Vector3(0, -9, 0), new Vector3(16, 2, 2), wallMaterial);
				WallSide("Upperwall", wall.transform, new Vector3(0, 9, 0), new Vector3(16, 2, 2), wallMaterial);
				return wall;
			});
			Prefab("Prefabs/Map/GoalTargetBox1", () => {
				GameObject box = Make("GoalTargetBox");
				box.layer = IgnoreRaycastLayer;
				BoxCollider trigger = box.AddComponent<BoxCollider>();
				// The 16 by 16 trigger starts disabled, like the walls' colliders.
				trigger.size = new Vector3(16, 16, 2);
				trigger.isTrigger = true;
				trigger.enabled = false;
				BreakTarget target = box.AddComponent<BreakTarget>();
				target.m_breakEffectPrefab = Model("BreakEffect", null, Material("BreakEffect"));
				target.m_failEffectPrefab = Model("FailEffect", null, Material("FailEffect"));
				return box;
			});
		}

		static void WallSide(string name, Transform wall, Vector3 position, Vector3 size, Material material)
		{
			GameObject side = Model(name, wall, material);
			side.transform.localPosition = position;
			side.transform.localScale = size;
			// Both the collider and the renderer start off, so the side can neither be hit nor
			// seen.
			side.AddComponent<BoxCollider>().enabled = false;
			side.renderer.enabled = false;
		}

		/// <summary>A goal block: a few unit cubes (no colliders) under one root, a different count per stage.</summary>
		static GameObject Block(string name, int stage)
		{
			return Prefab(null, () => {
				GameObject block = Make(name);
				Vector3[] cubes = { new Vector3(0, 0, 0), new Vector3(1, 0, 0), new Vector3(0, 1, 0), new Vector3(0, 0, 1), new Vector3(-1, 0, 0), new Vector3(0, 2, 0) };
				// The count 2 + stage % 5 runs from 2 to 6, so it never goes past the six offsets.
				// Stage 12 gives 4 cubes, placed at the first four offsets.
				for (int i = 0; i < 2 + stage % 5; i++)
					Model("Cube", block.transform, Material(name)).transform.localPosition = cubes[i];
				return block;
			});
		}

		static Texture Texture(string name)
		{
			// Each call makes a new 1 by 1 texture; only its name tells one from another.
			return new Texture2D(1, 1) { name = name };
		}
	}
}
