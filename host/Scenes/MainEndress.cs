// The Endless ("Plus") scene: the camera with the run's controllers, the home, game, result and
// postcard canvases, the zodiac signs, the constellation backs, the item effects, and the prefabs the
// scripts load by path (the runway, walls, goal boxes, blocks, item icons).
using System.Linq;
using Endless;
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	public static partial class Scenes
	{
		/// <summary>Stars of each sign's constellation: the combo count that starts the fever for that sign.</summary>
		public static readonly int[] EndlessSignStars = { 4, 6, 8, 5, 9, 11, 7, 10, 9, 8, 10, 9 };
		/// <summary>
		/// Same order as EndlessSignStars and EndlessSignPrices, so index n describes the same sign
		/// in all three.
		/// </summary>
		static readonly string[] EndlessSigns = { "Aries", "Taurus", "Gemini", "Cancer", "Leo", "Virgo", "Libra", "Scorpius", "Sagittarius", "Capricornus", "Aquarius", "Pisces" };
		/// <summary>
		/// Prices by sign index. They are copied into BuyButtonControl.Price below.
		/// </summary>
		static readonly int[] EndlessSignPrices = { 20, 50, 100, 150, 300, 500, 800, 1000, 1300, 1500, 2000, 2500 };
		/// <summary>
		/// Block numbers that get no GoalTargets prefab; EndlessPrefabs skips them.
		/// </summary>
		static readonly int[] EndlessUnusedBlocks = { 1, 4, 8, 11, 12, 16, 24, 27, 32, 37 };

		static void MainEndress()
		{
			// The prefabs and the shared spark are made first, because the effects and item
			// controls below take them as arguments.
			EndlessPrefabs();
			GameObject spark = EndlessSpark("Spark");

			// The camera carries the run: map, pose check, camera moves, input, score, combo, coins.
			GameObject cam = Camera("Main Camera", true, new Vector3(-460, 619, -500), new Vector3(29.8f, 50, 0));
			// A loop count of -1 makes the emitter run without end. Passing false to SetParent
			// makes the local position (0, 0, 10) mean 10 units in front of the camera. It stays
			// inactive until turned on.
			GameObject smash = EndlessEmitter("EF_Smash", -1, spark, false);
			smash.transform.SetParent(cam.transform, false);
			smash.transform.localPosition = new Vector3(0, 0, 10);
			smash.SetActive(false);
			GameObject tap = Make("Tap", cam.transform);
			tap.AddComponent<Animation>();
			GameObject flick = Make("Flick", cam.transform);
			flick.AddComponent<Animation>();
			GameObject goalFinger = Make("GoalTarget");
			goalFinger.AddComponent<Animation>();
			goalFinger.SetActive(false);
			GameObject targetFinger = Make("Target");
			targetFinger.AddComponent<Animation>();
			targetFinger.SetActive(false);

			ComboBackControl[] comboBacks = new ComboBackControl[12];
			for (int n = 0; n < 12; n++)
			{
				GameObject back = Make("ComboBack" + n, cam.transform);
				back.transform.localPosition = new Vector3(0, 0, 60);
				// Each back gets as many Star images as its sign has stars: back 0 gets Star1 to
				// Star4, back 5 gets Star1 to Star11.
				for (int s = 1; s <= EndlessSignStars[n]; s++)
				{
					Image star = Image("Star" + s, back.transform);
					star.gameObject.AddComponent<StarEffect>();
				}
				Model("BackImage", back.transform);
				Model("BackStarImage", back.transform);
				GameObject single = Make("SingleStar", back.transform, "SingleStarRotate");
				// The sprite starts at alpha 0, so it is invisible until something fades it in.
				single.AddComponent<SpriteRenderer>().color = new Color(1, 1, 1, 0);
				single.AddComponent<SpriteFade>();
				single.AddComponent<RotateStar>();
				comboBacks[n] = back.AddComponent<ComboBackControl>();
				// All twelve backs start inactive; ComboControl gets them in sign order.
				back.SetActive(false);
			}

			GameObject glass = Prefab(null, () => Model("Glass"));
			// The fever tail emits without end and faces the camera.
			GameObject tail = EndlessEffect("EF_FeverTail", -1, EndlessSpark("TailSpark"), true);

			cam.AddComponent<MapControl>().m_feverTailEffectPrefab = tail;
			cam.AddComponent<CheckClear>();
			CameraControl cameraControl = cam.AddComponent<CameraControl>();
			cameraControl.m_speedUpEffectGO = smash;
			cam.AddComponent<InputControl>();
			cam.AddComponent<ArrivalControl>();
			cam.AddComponent<ComboControl>().m_comboBackControl = comboBacks;
			cam.AddComponent<CoinControl>();
			cam.AddComponent<ScoreControl>();
			cam.AddComponent<EFMystControl>();
			cam.AddComponent<ZodiacImageControl>();
			TutorialFinger finger = cam.AddComponent<TutorialFinger>();
			finger.Tap = tap;
			finger.Flick = flick;
			finger.GoalTarget = goalFinger;
			finger.Target = targetFinger;
			GameControl game = cam.AddComponent<GameControl>();
			game.CAMERA_SPEED_UP = new float[] { 2, 3, 4, 5 };
			game.m_glassPrefab = glass;

			Make("AdMobManager").AddComponent<AdMobManager>();
			Make("RayCasterForZodiacImage").AddComponent<RayCasterForZodiacImages>();
			GameObject myst = Make("EF_Myst");
			// The myst effect holds seven clouds, cloud0 to cloud6.
			for (int i = 0; i < 7; i++) Make("cloud" + i, myst.transform);
			Art("CenterCube").transform.position = new Vector3(0, 0, -200);

			// The twelve signs around the home view: a tap on one opens it.
			for (int n = 0; n < 12; n++)
			{
				GameObject sign = Art("ZodiacSign" + (n + 1));
				sign.tag = "RotateZodiac";
				// The signs form a grid of 4 columns and 3 rows, 150 units in front of the camera.
				// n % 4 picks x from -36, -12, 12, 36, and n / 4 picks y from 24, 0, -24. Sign 5
				// lands at (-12, 0).
				sign.transform.position = cam.transform.position + cam.transform.rotation * new Vector3(-36 + 24 * (n % 4), 24 - 24 * (n / 4), 150);
				sign.transform.localScale = new Vector3(16, 16, 1);
				// zodiacNum starts at 0, while the object name starts at 1.
				sign.AddComponent<ZodiacButton>().zodiacNum = n;
			}

			GameObject gameFrontCanvas = Canvas("GameFrontCanvas");
			GameFrontCanvasControl gameFront = gameFrontCanvas.AddComponent<GameFrontCanvasControl>();
			GameObject homeFrontCanvas = Canvas("HomeFrontCanvas");
			HomeFrontCanvasControl homeFront = homeFrontCanvas.AddComponent<HomeFrontCanvasControl>();
			ItemControl items = homeFrontCanvas.AddComponent<ItemControl>();
			homeFrontCanvas.AddComponent<ZodiacBuyControl>();
			homeFrontCanvas.AddComponent<ADCAdManager>();
			GameObject gameEndCanvas = Canvas("GameEndFrontCanvas");
			GameEndFrontCanvasControl gameEnd = gameEndCanvas.AddComponent<GameEndFrontCanvasControl>();
			// The home canvas and the result canvas each get their own ADCAdManager.
			gameEndCanvas.AddComponent<ADCAdManager>();

			// Home: coins, the free item picks, the extra life, play.
			Transform home = EndlessGroup("FadeGroup", homeFrontCanvas.transform, "HomeFront");
			Transform blink = Panel("BlinkGroup", home).transform;
			blink.gameObject.AddComponent<CanvasGroup>();
			blink.gameObject.AddComponent<CanvasGroupBlink>();
			Text("CoinText", blink);
			// Slots 1 to 4 are filled; slot 0 stays null and is never passed on.
			GameObject[] priceTexts = new GameObject[5];
			for (int i = 1; i <= 4; i++)
			{
				Image("ItemImage" + i, blink);
				Image("Box" + i, blink);
				priceTexts[i] = Text("Text" + i, blink).gameObject;
			}
			// The buttons count from ItemButton0, while the images count from ItemImage1.
			Button("ItemButton0", blink, homeFront.OnItem0);
			Button("ItemButton1", blink, homeFront.OnItem1);
			Button("ItemButton2", blink, homeFront.OnItem2);
			Button("ItemButton3", blink, homeFront.OnItem3);
			Button("SetBox0", blink, homeFront.OnItemSet0);
			Button("SetBox1", blink, homeFront.OnItemSet1);
			Button("SetBox2", blink, homeFront.OnItemSet2);
			Image("ItemImage5", blink);
			Button("ItemButton4", blink, homeFront.OnItem4);
			Button("MoviePlay", blink, homeFront.Show_Life);
			GameObject lifeScaleUp = Image("LifeScaleUp", home).gameObject;
			// LifeScaleUp starts inactive.
			lifeScaleUp.SetActive(false);
			Button play = Button("PlayButton", home, homeFront.OnPlayGame);
			play.tag = "PlayButton";
			// PlayButton comes first, followed by title, leaderboard and achievement.
			homeFront.homeFrontButtons = new[] {
				play,
				Button("TitleBackButton", home, homeFront.OnTitleBack),
				Button("LeaderBoardButton", home, homeFront.OnLeaderBoard),
				Button("AchievementButton", home, homeFront.OnAchievement) };
			homeFront.LifeScaleUp = lifeScaleUp;
			items.Text1 = priceTexts[1];
			items.Text2 = priceTexts[2];
			items.Text3 = priceTexts[3];
			items.Text4 = priceTexts[4];

			// The home back: the sign dialog, where a sign is bought and its postcard opened.
			Transform homeBack = EndlessGroup("FadeGroup", Canvas("HomeBackCanvas").transform, "HomeBack");
			Image("HomeBackImage", homeBack).gameObject.AddComponent<RotateImage>();
			FadeGroupBackControl signs = homeBack.gameObject.AddComponent<FadeGroupBackControl>();
			GameObject dialog = Panel("ZodiacDialog", homeBack);
			Image("ImageStar", dialog.transform);
			Text("BuyText", dialog.transform);
			Button("BuyButton", dialog.transform, signs.OnClickImage);
			Button("ZodiacBackButton", dialog.transform, signs.OnClickBack);
			BuyButtonControl buy = dialog.AddComponent<BuyButtonControl>();
			// One star sprite per sign, in EndlessSigns order; each sprite is named after its sign
			// plus "Star".
			buy.StarImagees = EndlessSigns.Select(s => Sprite(s + "Star")).ToArray();
			buy.Price = EndlessSignPrices.ToArray();
			// The sign dialog starts hidden.
			dialog.SetActive(false);

			GameObject zodiacImages = Canvas("ZodiacImageCanvas");
			// Entry n calls OnZoomImage(n + 1), and the matching image's BlinkImage gets
			// ZODIAC_NUMBER n.
			UnityEngine.Events.UnityAction[] zoom = { signs.OnZoomImage1, signs.OnZoomImage2, signs.OnZoomImage3, signs.OnZoomImage4,
				signs.OnZoomImage5, signs.OnZoomImage6, signs.OnZoomImage7, signs.OnZoomImage8, signs.OnZoomImage9, signs.OnZoomImage10,
				signs.OnZoomImage11, signs.OnZoomImage12 };
			for (int n = 0; n < 12; n++)
			{
				Button image = Button("ZodiacImage" + (n + 1), zodiacImages.transform, zoom[n]);
				image.gameObject.AddComponent<BlinkImage>().ZODIAC_NUMBER = n;
			}

			// The run: score, best, lives, item boxes, pause; the postcard view over it.
			Transform run = EndlessGroup("FadeGroup", gameFrontCanvas.transform, "GameFront");
			Text("ScoreText", run).gameObject.AddComponent<Animator>();
			Text("BestScoreText", run);
			Image("BounusImage", run).gameObject.AddComponent<Animator>();
			Text("ClearCountText", run);
			Image("ClearProgressBar", run).gameObject.AddComponent<ClearProgressBar>();
			cameraControl.debugSpeedLabel = Text("SpeedLabel", run);
			// For a count of k lives there are images k_1 to k_k. Counts 1 to 4 make 1 + 2 + 3 + 4
			// = 10 images.
			foreach (string life in new[] { "1_1", "2_1", "2_2", "3_1", "3_2", "3_3", "4_1", "4_2", "4_3", "4_4" })
				Image("LifeImage" + life, run);
			for (int i = 0; i < 3; i++) Image("SetBox" + i, run);
			Button("ItemSetButton0", run, gameFront.OnItemUse0);
			Button("ItemSetButton1", run, gameFront.OnItemUse1);
			Button("ItemSetButton2", run, gameFront.OnItemUse2);
			Button("StopButton", run, gameFront.OnStopButton);
			Button("FButton", run, gameFront.OnFButton);
			// The pause panel starts hidden.
			GameObject pause = Panel("PauseGroup", gameFrontCanvas.transform);
			Button("ResumeButton", pause.transform, gameFront.OnPlayButton);
			Button("RetireButton", pause.transform, gameFront.OnBackButton);
			Button("HomeButton", pause.transform, gameFront.OnHomeButton);
			pause.SetActive(false);
			Image("FeverStart", gameFrontCanvas.transform).gameObject.SetActive(false);
			GameObject postCardButton = Panel("PostCardButton", gameFrontCanvas.transform);
			Button("PostCardViewButton", postCardButton.transform, gameFront.OnPostCardCanvas);
			Button("PostCardBackButton", postCardButton.transform, gameFront.OnPostCardBackButton);
			postCardButton.SetActive(false);
			// The button is made with no handler. Its listener then goes to a sharepostcard
			// component added to the same object.
			Button shareShot = Button("PostCardShareButton", gameFrontCanvas.transform, null);
			shareShot.onClick.AddListener(shareShot.gameObject.AddComponent<sharepostcard>().OnShareButton);
			shareShot.gameObject.SetActive(false);
			GameObject names = Panel("PostCardName", gameFrontCanvas.transform);
			// Name0 to Name11 all start hidden, as does their panel.
			for (int n = 0; n < 12; n++) Image("Name" + n, names.transform).gameObject.SetActive(false);
			names.AddComponent<PostCardNameControl>();
			names.SetActive(false);
			GameObject postCard = Panel("PostCardCanvas", gameFrontCanvas.transform);
			Image("Content", Panel("Mask", postCard.transform).transform);
			PostCardCanvasControl card = postCard.AddComponent<PostCardCanvasControl>();
			// The sprites are looked up at build time under "Image/Post" + n, and every entry gets
			// a y position of 0.
			card.shareImages = Enumerable.Range(0, 12).Select(n => new PostCardCanvasControl.shareImage {
				image = Resources.Load<Sprite>("Image/Post" + n), imageYPosition = 0, taurusName = EndlessSigns[n] }).ToArray();
			Button("PostCardShareImageButton", postCard.transform, card.OnShareButton);
			Button("PostCardCloseButton", postCard.transform, gameFront.OffPostCardCanvas);
			postCard.SetActive(false);
			// Index 0 is null, and indices 1 to 4 hold stage skip, time stop, block decrease and
			// meteor. The lines below read entries 2, 3 and 4 back by those indices.
			items.m_itemEffectGO = new[] { null, EndlessItem<StageSkipControl>("ItemStageSkip", gameFrontCanvas.transform).gameObject,
				EndlessItem<TimeStopControl>("ItemTimeStop", gameFrontCanvas.transform).gameObject,
				EndlessItem<BlockDecreaseControl>("ItemBlockDecrease", gameFrontCanvas.transform).gameObject,
				EndlessItem<MeteorControl>("ItemMeteor", gameFrontCanvas.transform).gameObject };
			items.m_itemEffectGO[2].GetComponent<TimeStopControl>().m_stopTime = 5f;
			BlockDecreaseControl decrease = items.m_itemEffectGO[3].GetComponent<BlockDecreaseControl>();
			decrease.m_shootingEffect = Prefab(null, () => Model("ShootingBall"));
			decrease.m_oneShotEffect = EndlessEffect("EF_OneShot", 6, spark);
			// shootingNum matches the three start positions given on the next line.
			decrease.shootingNum = 3;
			decrease.shootingPos = new[] { new Vector3(-6, 4, -4), new Vector3(0, 6, -4), new Vector3(6, 4, -4) };
			MeteorControl meteor = items.m_itemEffectGO[4].GetComponent<MeteorControl>();
			meteor.skipInterval = 0.9f;
			meteor.particleMoveDistance = 60f;
			// The meteor sparks use the 2 by 2 UV sheet.
			meteor.meteorParticlePrefab = EndlessEffect("EF_Meteor", -1, EndlessSpark("MeteorSpark", true));

			// The result: score counted up with the bonus, best, the ad bonus, share, back home.
			Transform result = EndlessGroup("FadeGroup", gameEndCanvas.transform, "GameEndFront");
			Text("ScoreText", result);
			Text("BestScoreText", result);
			Text("CoinText", result);
			Image("BestScoreLabel", result);
			Image("NewBestScoreLabel", result);
			Button("AdBtn", result, gameEnd.AdBtn);
			Button("NoAdBtn", result, gameEnd.Show_Score);
			Button("PremiumButton", result, gameEnd.OnStorePopup);
			Button("ResultBackButton", result, gameEnd.OnBackButton);
			Button("ResultShareButton", result, gameEnd.OnShareButton);
			Button("ResultTitleButton", result, gameEnd.OnTitleBack);
			Button("ResultLeaderBoardButton", result, gameEnd.OnLeaderBoard);
			Button("ResultAchievementButton", result, gameEnd.OnAchievement);
			gameEnd.AdPoint = Text("AdPoint", result, "+50").gameObject;
			gameEnd.AdPointEffect = Image("AdPointEffect", result).gameObject;
			// The "+50" point and its effect start hidden.
			gameEnd.AdPoint.SetActive(false);
			gameEnd.AdPointEffect.SetActive(false);
		}

		// The prefabs the Endless scripts load by path: the runway, its walls and goal boxes, the
		// blocks (ObjectNN, a row of cubes with one on top; Object00 is the single home cube), the item icons.
		static void EndlessPrefabs()
		{
			Prefab("Prefabs/Map/runwayEndress", () => {
				GameObject runway = Make("runwayEndress");
				// The floor sits 20 units below the runway's root.
				Model("Floor", runway.transform).transform.localPosition = new Vector3(0, -20, 0);
				return runway;
			});
			Prefab("Prefabs/Map/Wall", () => {
				GameObject wall = Make("Wall");
				// Each side is 4 thick and centred at ±12, so its inner edge sits at 10. That
				// leaves a 20 by 20 opening.
				EndlessWall("Leftwall", wall, new Vector3(-12, 0, 0), new Vector3(4, 28, 1));
				EndlessWall("Rightwall", wall, new Vector3(12, 0, 0), new Vector3(4, 28, 1));
				EndlessWall("Underwall", wall, new Vector3(0, -12, 0), new Vector3(20, 4, 1));
				EndlessWall("Upperwall", wall, new Vector3(0, 12, 0), new Vector3(20, 4, 1));
				return wall;
			});
			// The two effects are built once, outside the box builder, so every goal box built
			// from the prefab points to the same pair. EF_Break emits 8 sparks and EF_Fail 4.
			GameObject breakEffect = EndlessEffect("EF_Break", 8, EndlessSpark("GlassSpark"));
			GameObject failEffect = EndlessEffect("EF_Fail", 4, EndlessSpark("FailSpark"));
			Prefab("Prefabs/Map/GoalTargetBox1", () => {
				GameObject box = Make("GoalTargetBox1");
				BoxCollider trigger = box.AddComponent<BoxCollider>();
				// Unlike the Classic box, this trigger starts enabled and stays on the default
				// layer.
				trigger.size = new Vector3(16, 16, 1);
				trigger.isTrigger = true;
				BreakTarget target = box.AddComponent<BreakTarget>();
				target.m_breakEffectPrefab = breakEffect;
				target.m_failEffectPrefab = failEffect;
				return box;
			});
			// Object00 is a single cube.
			Prefab("Prefabs/GoalTargets/Object00", () => EndlessBlock("Object00", 1));
			for (int n = 0; n <= 46; n++)
			{
				if (EndlessUnusedBlocks.Contains(n)) continue;
				// The loop variable is copied, so each lambda keeps its own n; a lambda capturing
				// n directly would see its value after the loop. The paths are not zero-padded, so
				// n = 0 registers "Object0" beside "Object00".
				int size = n;
				// Each block has 2 + n / 6 cubes: n = 0 gives 2, n = 45 gives 9.
				Prefab("Prefabs/GoalTargets/Object" + n, () => EndlessBlock("Object" + size, 2 + size / 6));
			}
			for (int i = 1; i <= 4; i++)
			{
				// A new name variable is declared on each pass, so each builder makes its own
				// ItemImage.
				string name = "ItemImage" + i;
				Prefab("Prefabs/Items/" + name, () => Image(name, null).gameObject);
			}
		}

		static GameObject EndlessBlock(string name, int cubes)
		{
			GameObject block = Make(name);
			for (int i = 0; i < cubes; i++)
				Model("Cube", block.transform).transform.localPosition = i == cubes - 1 && i > 0 ? new Vector3(0, 1, 0) : new Vector3(i, 0, 0);
			return block;
		}

		static void EndlessWall(string name, GameObject wall, Vector3 position, Vector3 scale)
		{
			Transform t = Art(name, wall.transform).transform;
			t.localPosition = position;
			t.localScale = scale;
			// The collider starts disabled.
			t.GetComponent<BoxCollider>().enabled = false;
		}

		static Transform EndlessGroup(string name, Transform parent, string tag)
		{
			GameObject group = Panel(name, parent);
			group.tag = tag;
			group.AddComponent<CanvasGroup>();
			// Each group is a panel carrying the given tag, with a CanvasGroup and a
			// CanvasGroupFade.
			group.AddComponent<CanvasGroupFade>();
			return group.transform;
		}

		static T EndlessItem<T>(string name, Transform parent) where T : ItemEffectControl
		{
			GameObject go = Make(name, parent);
			T effect = go.AddComponent<T>();
			// Each item effect starts inactive.
			go.SetActive(false);
			return effect;
		}

		/// <summary>A spark of an effect: a blinking model; with uvSheet it shows one tile of a 2 x 2 UV sheet.</summary>
		static GameObject EndlessSpark(string name, bool uvSheet = false)
		{
			return Prefab(null, () => {
				GameObject spark = Model(name);
				ES_EffectUtility fx = spark.AddComponent<ES_EffectUtility>();
				fx.hasMat = true;
				fx.useAlphaWink = true;
				fx.winkSpeed = 360;
				fx.lifeTime = 0.5f;
				if (uvSheet)
				{
					// Four UV corners that span the whole texture. EF_DefineMeshUV is added after
					// them.
					spark.GetComponent<MeshFilter>().mesh = new Mesh { uv = new[] { new Vector2(0, 0), new Vector2(1, 0), new Vector2(0, 1), new Vector2(1, 1) } };
					spark.AddComponent<EF_DefineMeshUV>();
				}
				return spark;
			});
		}

		static GameObject EndlessEffect(string name, int loops, GameObject spark, bool billboard = false)
		{
			// Builds the same emitter as EndlessEmitter, but as a prefab; the spark smash object
			// above uses EndlessEmitter directly as a scene object instead.
			return Prefab(null, () => EndlessEmitter(name, loops, spark, billboard));
		}

		/// <summary>A mesh-particle emitter of sparks: `loops` sparks a tenth of a second apart, or without end (-1).</summary>
		static GameObject EndlessEmitter(string name, int loops, GameObject spark, bool billboard)
		{
			GameObject effect = Make(name);
			// One unit, with sparks 0.1 s apart. With loops = 8, the first and last sparks are 0.7
			// s apart, and -1 keeps emitting.
			effect.AddComponent<EF_modelEmitter>().efUnit = new[] { new EffectUnit {
				meshMod = spark, loopNum = loops, interval = 0.1f, speed = 10, useZoff = true, zoffset = 1,
				useBillBoard = billboard, tile_U = 2, tile_V = 2,
				emitFieldRange = new Vector3(2, 2, 2), rotRange = Range(Vector3.zero, new Vector3(0, 0, 360)),
				rotSpeedRange = Range(Vector3.zero, new Vector3(0, 0, 180)), scaleSpeedRange = Range(Vector3.zero, Vector3.zero),
				particleLife = Range(new Vector3(0.1f, 0.2f, 0.1f), new Vector3(0.1f, 0.3f, 0.1f)),
				sclRange = Range(Vector3.one, new Vector3(2, 2, 2)) } };
			return effect;
		}
	}
}
