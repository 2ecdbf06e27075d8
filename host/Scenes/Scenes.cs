// The scenes and prefabs are not in the project: each builder here makes, in code, the plainest object
// tree the scripts of its scene look up, with the inspector values they read. Art is a blank placeholder.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Host
{
	public static partial class Scenes
	{
		/// <summary>Every sound name the game plays; SoundManager gets a clip for each.</summary>
		public static readonly string[] Sounds = {
			"opening", "BGM", "BGMRhythm", "endlessBGM", "endlessBGMRhythm", "endlessFeverBGM", "button", "tap",
			"rotate", "hit", "speedUp", "score", "stageAppear", "success", "endlessBakuhatsu", "endlessClock",
			"endlessMeteor", "endlessShooting", "endlessSkip" };

		public static void Register()
		{
			Engine.Scenes["Title"] = Title;
			Engine.Scenes["MainMultiplayer"] = MainMultiplayer;
			Player.RemoteHandler = Remote.Handle;
			Engine.Scenes["MainEndress"] = MainEndress;
			Engine.Scenes["MainClassic"] = MainClassic;
		}

		public static GameObject Make(string name, Transform parent = null, string tag = null)
		{
			GameObject go = new GameObject(name);
			if (parent != null) go.transform.SetParent(parent, false);
			if (tag != null) go.tag = tag;
			return go;
		}

		public static GameObject Canvas(string name, Transform parent = null, string tag = null)
		{
			GameObject go = Make(name, parent, tag);
			go.AddComponent<RectTransform>();
			go.AddComponent<Canvas>();
			return go;
		}

		public static GameObject Panel(string name, Transform parent)
		{
			GameObject go = Make(name, parent);
			go.AddComponent<RectTransform>();
			return go;
		}

		public static Button Button(string name, Transform parent, UnityAction onClick)
		{
			GameObject go = Panel(name, parent);
			go.AddComponent<Image>().sprite = Sprite(name);
			Button b = go.AddComponent<Button>();
			if (onClick != null) b.onClick.AddListener(onClick);
			return b;
		}

		public static Text Text(string name, Transform parent, string text = "")
		{
			Text t = Panel(name, parent).AddComponent<Text>();
			t.text = text;
			return t;
		}

		public static Image Image(string name, Transform parent)
		{
			Image i = Panel(name, parent).AddComponent<Image>();
			i.sprite = Sprite(name);
			return i;
		}

		/// <summary>A blank placeholder for a model: a box collider and a renderer with a plain material.</summary>
		public static GameObject Art(string name, Transform parent = null)
		{
			GameObject go = Model(name, parent);
			go.AddComponent<BoxCollider>();
			return go;
		}

		/// <summary>A blank model that a ray or a trigger must not hit: a mesh and a renderer, no collider.</summary>
		public static GameObject Model(string name, Transform parent = null, Material material = null)
		{
			GameObject go = Make(name, parent);
			go.AddComponent<MeshFilter>().mesh = new Mesh();
			go.AddComponent<MeshRenderer>().sharedMaterial = material ?? Material(name);
			return go;
		}

		public static Material Material(string name)
		{
			return new Material(Shader.Find("Diffuse")) { name = name, mainTexture = new Texture2D(1, 1) { name = name } };
		}

		public static Sprite Sprite(string name)
		{
			return new Sprite(new Texture2D(1, 1) { name = name });
		}

		/// <summary>A camera object; the main one is tagged MainCamera.</summary>
		public static GameObject Camera(string name, bool main, Vector3 position, Vector3 euler)
		{
			GameObject go = Make(name, null, main ? "MainCamera" : null);
			go.AddComponent<Camera>();
			go.transform.position = position;
			go.transform.eulerAngles = euler;
			return go;
		}

		/// <summary>Makes a prefab and registers it for Resources.Load under path (when one is given).</summary>
		public static GameObject Prefab(string path, Func<GameObject> build)
		{
			GameObject go = Engine.Prefab(build);
			if (path != null) Engine.Assets[path] = go;
			return go;
		}

		/// <summary>The objects kept across scenes, made by the Title (each extra copy removes itself).</summary>
		static void Persistent()
		{
			Make("Util").AddComponent<Util>();
			Make("IDManager").AddComponent<IDManager>();
			Make("SoundManager").AddComponent<SoundManager>().m_clips = Sounds.Select(s => new AudioClip { name = s }).ToArray();
			Make("FadeManager").AddComponent<FadeManager>();
			Make("AdmobContainer").AddComponent<AdmobContainer>();
		}

		/// <summary>The sparkle spawned where the player taps: a mesh-particle emitter of blank sparks.</summary>
		static GameObject TapEffectPrefab()
		{
			return Prefab(null, () => {
				GameObject spark = Art("Spark");
				ES_EffectUtility fx = spark.AddComponent<ES_EffectUtility>();
				fx.hasMat = true;
				fx.useAlphaWink = true;
				fx.lifeTime = 0.5f;
				GameObject effect = Make("TapEffect");
				effect.AddComponent<EF_modelEmitter>().efUnit = new[] { new EffectUnit {
					meshMod = spark, loopNum = 4, interval = 0.05f, speed = 20,
					emitFieldRange = new Vector3(5, 5, 0), rotRange = Range(Vector3.zero, new Vector3(0, 0, 360)),
					rotSpeedRange = Range(Vector3.zero, Vector3.zero), scaleSpeedRange = Range(Vector3.zero, Vector3.zero),
					particleLife = Range(new Vector3(0.1f, 0.2f, 0.1f), new Vector3(0.1f, 0.3f, 0.1f)),
					sclRange = Range(new Vector3(10, 10, 10), new Vector3(20, 20, 20)) } };
				return effect;
			});
		}

		static EffectUnit.MinMaxVector3 Range(Vector3 min, Vector3 max) { return new EffectUnit.MinMaxVector3(min, max); }
	}
}
