// The Title scene: the menu canvases, the settings overlay, the persistent objects and the services.
using UnityEngine;
using UnityEngine.UI;

namespace Host
{
	public static partial class Scenes
	{
		/// <summary>
		/// Builds the title scene. The tagged main camera gets Title.CameraControl, and a second,
		/// untagged camera holds the logo.
		/// </summary>
		static void Title()
		{
			GameObject main = Camera("Main Camera", true, new Vector3(-460, 620, -500), new Vector3(30, 50, 0));
			main.AddComponent<Title.CameraControl>();
			GameObject uiCamera = Camera("UICamera", false, Vector3.zero, Vector3.zero);
			Art("TitleLogo", uiCamera.transform);

			// The persistent objects are made before the ad and analytics services.
			Persistent();
			GameObject admob = Make("AdMobManager");
			admob.AddComponent<AdMobManager>();
			admob.AddComponent<AdmobTitleCheckFirst>();
			// The FlurryManager is only registered as a prefab under its path; AddFlurryManager is
			// the one placed in the scene.
			Prefab("Prefabs/FlurryManager", () => Make("FlurryManager").AddComponent<FlurryManager>().gameObject);
			Make("AddFlurryManager").AddComponent<AddFlurryManager>();
			Make("UnityAds").AddComponent<UnityAds>();
			Make("TapEffectControl").AddComponent<TapEffectControl>().tapEffectPrefab = TapEffectPrefab();

			Image("TitleBack", Canvas("TitleBackCanvas").transform);

			GameObject front = Canvas("TitleFrontCanvas");
			Title.FrontCanvasControl menu = front.AddComponent<Title.FrontCanvasControl>();
			Button("ClassicButton", front.transform, menu.OnStartClassic);
			Button("PlusButton", front.transform, menu.OnStartEndress);
			Button("MultiButton", front.transform, menu.OnStartMultiplayer);
			Button("QuitButton", front.transform, menu.ShowGameEndConfirmDialog);

			GameObject setting = Canvas("SettingCanvas");
			Title.SettingCanvasContorol settings = setting.AddComponent<Title.SettingCanvasContorol>();
			Button("SettingButton", setting.transform, settings.OnSetting);
			// This button sits on the front canvas but calls the settings control's OnStorePopup,
			// the same handler as StoreButton.
			Button("PremiumButton", front.transform, settings.OnStorePopup);
			// The settings buttons are parented under one panel that has a CanvasGroup.
			Transform page = Panel("CanvasGroup", setting.transform).transform;
			page.gameObject.AddComponent<CanvasGroup>();
			Button("CreditButton", page, settings.OnCredit);
			Button("PrivacyPolicyButton", page, settings.OnPrivacyPolicy);
			Button("StoreButton", page, settings.OnStorePopup);
			Button("CommercialCodeButton", page, settings.OnCommercialCode);
			Button("Logout", page, settings.OnLogout);
			GameObject scroll = Panel("ScrollView", setting.transform);
			Text("CreditText", scroll.transform, "Credits");
			// The credits view starts hidden.
			scroll.SetActive(false);
		}
	}
}
