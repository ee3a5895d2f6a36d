/*
 * Builds the three scenes in code. Register hands Engine one builder per scene name. Each builder
 * creates objects through Make, Add and AddButton, sets the fields the game scripts read, and
 * wires button and toggle listeners to script methods. Objects passed to Engine.MakePrefab act as
 * templates that scripts receive through fields. MainMenu and Gameplay each build their own
 * GameData with the same two missions of three levels, so mission and level indices saved in
 * PlayerPrefs by the menu resolve the same way in play.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.UI.Extensions;
using lansaLor.Ads;
using lansaLor.Dialogues;
using lansaLor.Loading;
using Greyman;

/// <summary>
/// The game's three scenes in build order, built as the editor would deserialize them: objects,
/// components and the inspector values the scripts read. Art is blank; texts are placeholders.
/// </summary>
public static class Scenes
{
	public static void Register ()
	{
		Engine.AddScene ("Boot", BuildBoot);
		Engine.AddScene ("MainMenu", BuildMainMenu);
		Engine.AddScene ("Gameplay", BuildGameplay);
	}

	/// <summary>
	/// Creates the object with the given component types. If parent is non-null, the object is
	/// parented with worldPositionStays false, so its local position, rotation and scale are kept
	/// as they are and not adjusted to keep its world placement.
	/// </summary>
	static GameObject Make (string name, GameObject parent, params Type[] components)
	{
		GameObject go = new GameObject (name, components);
		if (parent)
		{
			go.transform.SetParent (parent.transform, false);
		}
		return go;
	}

	/// <summary>
	/// Each added component gets its own new object, named for its role.
	/// </summary>
	static T Add<T> (string name, GameObject parent) where T : Component
	{
		return Make (name, parent).AddComponent<T> ();
	}

	/// <summary>
	/// Each button gets an Image as its graphic, and the listener is added the way an inspector
	/// OnClick entry would be.
	/// </summary>
	static Button AddButton (string name, GameObject parent, UnityAction onClick)
	{
		Button button = Make (name, parent, typeof(Image)).AddComponent<Button> ();
		button.onClick.AddListener (onClick);
		return button;
	}

	/// <summary>
	/// The clips carry only a name and no sample data.
	/// </summary>
	static AudioClip Clip (string name)
	{
		return new AudioClip { name = name };
	}

	static void BuildBoot ()
	{
		AdsManager ads = Add<AdsManager> ("AdsManager", null);
		ads.platform = PlatformType.Android;
		ads.showDialogueBox = true;
		// This chained assignment turns on every network, analytics and purchases together.
		// Switching one off means splitting this line.
		ads.admobAds = ads.unityAds = ads.chartboostAds = ads.fireBaseAnalytics = ads.InappPurchases = true;
		ads.AdmobBannerID = "banner-unit";
		ads.AdmobInterstetialID = "interstitial-unit";
		ads.UnityAds_ID = "1000000";
		ads.UnityTestAds = true;
		ads.AppID = "chartboost-app";
		ads.AppSignature = "chartboost-signature";
		ads.AnalyticsID = "analytics-id";
		ads.Description = "Try this game!";
		ads.ShareTexture = new Texture2D (64, 64, TextureFormat.RGB24, false);

		// The dialog is built like a scene object, then passed to MakePrefab and stored in
		// dialogueBoxPrefab as AdsManager's dialog template.
		DialogueBox dialog = Add<DialogueBox> ("Dialog", null);
		dialog.titleTxt = Add<Text> ("Title", dialog.gameObject);
		dialog.descTxt = Add<Text> ("Description", dialog.gameObject);
		dialog.acceptBtn = AddButton ("Accept", dialog.gameObject, () => { });
		Engine.MakePrefab (dialog.gameObject);
		ads.dialogueBoxPrefab = dialog.gameObject;

		LoadingScreen loading = Add<LoadingScreen> ("Loading", null);
		loading.pecentage = Add<Text> ("Percentage", loading.gameObject);
		loading.loadingBar = Add<Image> ("LoadingBar", loading.gameObject);
		// fillAmount runs from 0 to 1, so the bar starts empty.
		loading.loadingBar.fillAmount = 0f;
		Engine.MakePrefab (loading.gameObject);
		ads.loadingPrefab = loading.gameObject;

		// InitializingAds gets its own root canvas, separate from the canvas each later scene
		// builds.
		Add<InitializingAds> ("InitializingAds", null).CanvasObjRef = Make ("Canvas", null, typeof(RectTransform));
		// These set the prices the billing inventory returns for the two product ids. AddProduct
		// overwrites an id's entry, so adding the same id again leaves one product.
		AndroidInAppPurchaseManager.Client.Inventory.AddProduct ("coins_1000", "$0.99");
		AndroidInAppPurchaseManager.Client.Inventory.AddProduct ("remove_ads", "$1.99");
	}

	static void AddGameData ()
	{
		// Both MainMenu and Gameplay call this, so each of those scenes holds a GameData for
		// GameData.Instance to find.
		GameData data = Add<GameData> ("GameData", null);
		data.missions = new GameData.Mission[2];
		string[] names = { "Sniper", "Assault" };
		for (int m = 0; m < 2; m++)
		{
			// The mission names also make the PlayerPrefs key TotalLevels_<name> that GameManager
			// reads and writes. Renaming a mission therefore starts its unlock count again from 0.
			data.missions[m] = new GameData.Mission { name = names[m], description = names[m] + " mission", levels = new GameData.Level[3] };
			for (int l = 0; l < 3; l++)
			{
				// Level l pays 100*(l+1), so the rewards are 100, 200 and 300. The objectives
				// count from 1 while l counts from 0; level index 2 reads "Kill the targets 3".
				data.missions[m].levels[l] = new GameData.Level { objective = "Kill the targets " + (l + 1), reward = 100 * (l + 1) };
			}
		}
	}

	static void BuildMainMenu ()
	{
		AddGameData ();
		GameObject canvas = Make ("Canvas", null, typeof(RectTransform));
		UIManager ui = Add<UIManager> ("UIManager", null);
		ui.canvasObjRef = canvas;
		ui.typingSpeed = 0.05f;
		ui.typingSound = Clip ("typing");
		ui.AudioManager = ui.gameObject.AddComponent<AudioSource> ();
		List<CanvasGroup> menus = new List<CanvasGroup> ();
		// The list order sets the indices in ui.Menues. The code below takes index 2 as level
		// selection and index 6 as the store, so reordering this list moves those parents.
		foreach (string menu in new[] { "MainMenu", "MissionSelection", "LevelSelection", "Settings", "ExitMenu", "MoreGames", "Store" })
		{
			menus.Add (Add<CanvasGroup> (menu, canvas));
		}
		ui.Menues = menus.ToArray ();
		GameObject levels = menus[2].gameObject;
		ui.DescriptionTxt = Add<Text> ("DescriptionTxt", levels);
		ui.LevelTxt = Add<Text> ("LevelTxt", levels);
		ui.RewardTxt = Add<Text> ("RewardTxt", levels);
		ui.ObjectiveTxt = Add<Text> ("ObjectiveTxt", levels);
		ui.MissionTitleTxt = Add<Text> ("MissionTitleTxt", levels);
		ui.MissionDescriptionTxt = Add<Text> ("MissionDescriptionTxt", levels);
		ui.GameStartPanel = Make ("GameStartPanel", levels);
		ui.Locked = new Sprite ();
		ui.Unlocked = new Sprite ();
		// The submenus follow the mission order in AddGameData: Sniper first, Assault second.
		ui.Submenues = new[] { Add<CanvasGroup> ("SniperLevels", levels), Add<CanvasGroup> ("AssaultLevels", levels) };
		ui.SniperLevelParent = ui.Submenues[0].gameObject;
		ui.FPSLevelParent = ui.Submenues[1].gameObject;
		for (int i = 0; i < 3; i++)
		{
			// This copies i for the lambdas. Capturing i itself would give every button the loop's
			// final value, 3.
			int level = i;
			AddButton ("SniperLevel" + (i + 1), ui.SniperLevelParent, () => ui.SelectLevel (level));
			// Both rows pass the same 0-based index, so the buttons alone do not say which mission
			// is meant.
			AddButton ("AssaultLevel" + (i + 1), ui.FPSLevelParent, () => ui.SelectLevel (level));
		}
		// Method groups convert to UnityAction here, the same as an inspector entry naming
		// PlayGame or Back.
		AddButton ("Play", levels, ui.PlayGame);
		AddButton ("Back", canvas, ui.Back);

		// The store controller sits inside the Store menu. Its three submenu names are the strings
		// OpenSubmenu compares with gameObject.name, and Categories is also its starting
		// currentSubmenu.
		StoreUIManager store = Add<StoreUIManager> ("StoreUIManager", menus[6].gameObject);
		store.Submenues = new[] { Add<CanvasGroup> ("Categories", store.gameObject), Add<CanvasGroup> ("Cash", store.gameObject), Add<CanvasGroup> ("Weapons", store.gameObject) };
		store.CashTxt = Add<Text> ("CashTxt", store.gameObject);
		// AdsCalling shares the menu canvas rather than making its own.
		Add<AdsCalling> ("AdsCalling", null).CanvasObjRef = canvas;
		VideoTasks video = Add<VideoTasks> ("VideoTasks", menus[6].gameObject);
		video.watchVideoObj = video.gameObject;
		// The button calls WatchVideo on the same component, so "click WatchVideo" from the
		// console reaches it.
		video.watchBtn = AddButton ("WatchVideo", video.gameObject, video.WatchVideo);
		video.rewardTxt = Add<Text> ("RewardVideoTxt", video.gameObject);
	}

	static void BuildGameplay ()
	{
		AddGameData ();
		// A totalTarget of 2 equals the two soldiers below. GameManager completes the level on the
		// kill that brings its count to 2, if the game is still Playing.
		GameManager manager = Add<GameManager> ("GameManager", null);
		manager.totalTarget = 2;
		GameObject player = Make ("Player", null);
		player.tag = "Player";
		// FPSPlayer sets the game state to Failed once its health reaches 0.
		player.AddComponent<FPSPlayer> ();
		player.AddComponent<Collider> ();
		Add<OffScreenIndicator> ("OffScreenIndicator", null);
		GameObject canvas = Make ("Canvas", null, typeof(RectTransform));
		// HitAnalyser writes into HitTxt, a sibling under the same canvas.
		Add<HitAnalyser> ("HitAnalyser", canvas).HitTxt = Add<Text> ("HitTxt", canvas);

		GameObject bullet = Make ("BulletEffect", null);
		// The bullet effect is an empty template that both soldiers receive through BulletEffect.
		Engine.MakePrefab (bullet);
		// The corpse template carries the death clips, an AudioSource, and two Rigidbody children,
		// Torso and Head.
		TerroristDead corpse = Add<TerroristDead> ("DeadBody", null);
		corpse.gameObject.AddComponent<AudioSource> ();
		corpse.DeadSounds = new[] { Clip ("death1"), Clip ("death2") };
		Add<Rigidbody> ("Torso", corpse.gameObject);
		Add<Rigidbody> ("Head", corpse.gameObject);
		Engine.MakePrefab (corpse.gameObject);
		// One Material instance goes into both soldiers' BodyMat, so a change made through one
		// soldier's field shows on the other.
		Material body = new Material ();
		for (int i = 0; i < 2; i++)
		{
			TerroristAI soldier = Add<TerroristAI> ("Soldier" + (i + 1), null);
			// With i=0 the soldier stands at (-5,0,12); with i=1 it stands at (5,0,12).
			soldier.transform.position = new Vector3 (10f * i - 5f, 0f, 12f);
			soldier.agent = soldier.gameObject.AddComponent<NavMeshAgent> ();
			soldier.animator = soldier.gameObject.AddComponent<Animator> ();
			soldier.gameObject.AddComponent<AudioSource> ();
			soldier.model = Make ("Model", soldier.gameObject);
			soldier.gunModel = Make ("Gun", soldier.model);
			soldier.muzzle = Make ("Muzzle", soldier.gunModel);
			// The muzzle is placed in world space, 1.5 up and 0.6 toward -z from its soldier:
			// (-5,1.5,11.4) for the first soldier.
			soldier.muzzle.transform.position = soldier.transform.position + new Vector3 (0f, 1.5f, -0.6f);
			soldier.BulletEffect = bullet;
			soldier.DeadBody = corpse.gameObject;
			soldier.FireSound = Clip ("fire");
			soldier.AlertDialogues = new[] { Clip ("alert") };
			soldier.canChangeDress = true;
			soldier.BodyMat = body;
			soldier.Uniforms = new Texture[] { new Texture2D (8, 8, TextureFormat.RGB24, false) };
			// Each waypoint parent is a root object. Point1 sits at the soldier's start and Point2
			// six units along +z, for example (-5,0,12) and (-5,0,18).
			soldier.wayPoints = Make ("Waypoints" + (i + 1), null).transform;
			Make ("Point1", soldier.wayPoints.gameObject).transform.position = soldier.transform.position;
			Make ("Point2", soldier.wayPoints.gameObject).transform.position = soldier.transform.position + new Vector3 (0f, 0f, 6f);
			// The first soldier is WALKER with WAYPOINTS and RagdollDeaTh on. The second is IDLE
			// with FOLLOWER and RagdollDeaTh off.
			soldier._StartBehave = i == 0 ? TerroristAI.StartBehave.WALKER : TerroristAI.StartBehave.IDLE;
			soldier._AlertBehave = i == 0 ? TerroristAI.AlertBehave.WAYPOINTS : TerroristAI.AlertBehave.FOLLOWER;
			soldier.RagdollDeaTh = i == 0;
		}

		ObjectiveMeta meta = Add<ObjectiveMeta> ("ObjectiveMeta", canvas);
		meta.titleObj = Make ("ObjectiveTitle", canvas);
		meta.MainObj = Make ("ObjectivePanel", canvas);
		meta._parentObj = Make ("ObjectiveItems", meta.MainObj);
		meta.toggleObj = Add<Toggle> ("ObjectiveToggle", canvas);
		// This wires the toggle the way an inspector OnValueChanged entry would.
		meta.toggleObj.onValueChanged.AddListener (meta.OnMyValueChanged);
		// The objective item template has its own RectTransform and Image. Its Frame starts at
		// scale zero, so it has no visible size until something scales it.
		ObjectiveItem item = Make ("ObjectiveItem", null, typeof(RectTransform), typeof(Image)).AddComponent<ObjectiveItem> ();
		// Yellow here means full red, full green and no blue.
		item.myColor = new Color (1f, 1f, 0f);
		item.mainObj = Make ("Frame", item.gameObject);
		item.mainObj.transform.localScale = Vector3.zero;
		item.textObjective = Add<Text> ("ObjectiveTxt", item.gameObject);
		Engine.MakePrefab (item.gameObject);
		meta.objectiveItemPrefab = item.gameObject;
		Add<Accordion> ("Accordion", canvas).transition = Accordion.Transition.Tween;
	}
}
