// The game's four scenes, built in code with the objects, names, tags and fields that the scripts look up
// (Unity would load them from scene files). Screen positions are in GUI units, about 40 wide.
using System.Collections.Generic;
using UnityEngine;
using VoxelBusters.NativePlugins;

public static class Scenes
{
	/// <summary>
	/// Engine.Load calls the builder stored under a scene's name, so these names are what a scene
	/// switch must ask for.
	/// </summary>
	public static void Register()
	{
		Engine.scenes["menu"] = Menu;
		Engine.scenes["levelselection"] = LevelSelection;
		Engine.scenes["carselection"] = CarSelection;
		Engine.scenes["gameplay"] = Gameplay;
	}

	/// <summary>
	/// Each builder runs while Engine.loading is set, so AddComponent wakes no script; Awake and
	/// OnEnable come after the builder returns, so the fields filled below are in place when the
	/// scripts wake.
	/// </summary>
	static void Menu()
	{
		List<ObserverCollider> buttons = new List<ObserverCollider>();
		GameObject camera = MakeCamera("Main Camera", "MainCamera");
		// Made before Store, which finds this object by name.
		Sound("sndButtonClick");
		GameObject gui = Make("GUI");
		string[] names = { "btnPlay", "btnStore", "btnGameCenter", "btnMoreGames", "btnInfo", "btnSettings", "btnSound" };
		ObserverCollider sound = null;
		// Seven buttons from x = -12 to 12 in steps of 4; the loop leaves sound on the last one,
		// btnSound (i = 6, x = 12).
		for (int i = 0; i < names.Length; i++)
			sound = Button(buttons, names[i], gui, -12 + i * 4, -4);
		Material soundOn = new Material("soundOn");
		sound.gameObject.AddComponent<Renderer>().material = soundOn;
		GameObject info = Popup("popupInfo");
		Text("txtInfo", info, "Drive the truck to the finish line.\nGold tyres buy levels and trucks.");
		Button(buttons, "btnPopupInfoBack", info, 0, -4);
		// The controls popup adds its buttons to the same list, so allColliders holds them too.
		GameObject controls = ControlsPopup(buttons);

		menu script = camera.AddComponent<menu>();
		script.allColliders = buttons.ToArray();
		script.soundOn = soundOn;
		script.soundOff = new Material("soundOff");
		script.popupInfo = info;
		script.popupControls = controls;
		script.popupLoading = Loading();
		script.allBtns = gui;
		Store("menu", gui, null, null);
	}

	static void LevelSelection()
	{
		List<ObserverCollider> buttons = new List<ObserverCollider>();
		GameObject camera = MakeCamera("Main Camera", "MainCamera");
		GameObject gui = SelectionGUI(buttons, out TextMesh totalTyres);
		GameObject[] pages = new GameObject[CommonFunctions.totalLevelPages];
		GameObject[] levels = new GameObject[CommonFunctions.totalLevels];
		// Rounds the division up: 6 levels on 2 pages give (6 + 1) / 2 = 3 per page.
		int perPage = (levels.Length + pages.Length - 1) / pages.Length;
		for (int p = 0; p < pages.Length; p++)
			pages[p] = Make("page" + p, gui, p * 28, 0);
		for (int i = 0; i < levels.Length; i++)
		{
			// Buttons are centred on their page, 6 units apart: with 3 per page, i % 3 = 0, 1, 2
			// gives x = -6, 0, 6; the 2f keeps the half step for an even count.
			levels[i] = Button(buttons, i.ToString(), pages[i / perPage], (i % perPage - (perPage - 1) / 2f) * 6, 0).gameObject;
			levels[i].tag = "level";
			Make("lock", levels[i]).AddComponent<Renderer>().material = new Material("lock");
			Text("unlock", levels[i], "Level " + (i + 1));
		}
		GameObject rate = Popup("popupRateApp");
		Text("txtRate", rate, "Do you like the game? Rate it!");
		Button(buttons, "btnRateApp", rate, -3, -4);
		Button(buttons, "btnRateAppBack", rate, 3, -4);

		levelselection script = camera.AddComponent<levelselection>();
		script.allColliders = buttons.ToArray();
		script.levels = levels;
		script.levelPages = pages;
		script.popupLoading = Loading();
		script.popupRateApp = rate;
		Store("level", gui, null, totalTyres);
	}

	static void CarSelection()
	{
		List<ObserverCollider> buttons = new List<ObserverCollider>();
		// Named camGUI but tagged MainCamera; it is the only camera in this scene.
		GameObject camera = MakeCamera("camGUI", "MainCamera");
		GameObject gui = SelectionGUI(buttons, out TextMesh totalTyres);
		Button(buttons, "btnGO", gui, 0, -6);
		// Three display objects without physics; the gameplay scene builds the driven trucks.
		GameObject[] cars = new GameObject[3];
		for (int i = 0; i < cars.Length; i++)
		{
			cars[i] = Make("truck" + i);
			cars[i].AddComponent<Renderer>().material = new Material("truck" + i);
		}
		GameObject lockScenario = Make("lockscenario", null, 0, 3);
		Text("unlockvalue", lockScenario, "");
		Button(buttons, "btnLock", lockScenario).gameObject.AddComponent<Renderer>().material = new Material("lock");

		carselection script = camera.AddComponent<carselection>();
		script.allColliders = buttons.ToArray();
		script.cars = cars;
		script.popupLoading = Loading();
		Store("car", gui, lockScenario, totalTyres);
	}

	static void Gameplay()
	{
		List<ObserverCollider> buttons = new List<ObserverCollider>();
		// The scripts sit on this camera, which is tagged MainCamera; the second camera stays
		// Untagged, so only one camera carries the tag.
		GameObject camera = MakeCamera("scriptObject", "MainCamera");
		camera.AddComponent<SmoothFollow>();
		MakeCamera("camGUI", "Untagged");
		Sound("sndCar");
		Sound("sndButtonClick");
		Sound("sndTyreCollect");
		Material light = new Material("btnLight");
		GameObject gui = Make("GUI");
		Text("dispTyre", Make("cntTyre", gui, -12, 6), "0");
		Text("dispTime", gui, "00:00", 0, 8);
		Text("dispLevel", gui, "", 14, 6);
		Button(buttons, "btnPause", gui, -16, 8);
		Button(buttons, "btnReset", gui, 16, 8);
		// The four control buttons each get a Graphic child, and all four share the one light
		// Material instance.
		foreach (string name in new[] { "btnLeft", "btnRight", "btnAccelerate", "btnBreak" })
			Make("Graphic", Button(buttons, name, gui).gameObject).AddComponent<Renderer>().material = light;
		GameObject pause = Popup("popupPause");
		Text("txtPause", pause, "Paused");
		string[] names = { "btnPauseBack", "btnPauseControls", "btnPauseHome", "btnPauseLevels" };
		for (int i = 0; i < names.Length; i++)
			Button(buttons, names[i], pause, -6 + i * 4, -4);
		GameObject controls = ControlsPopup(buttons);
		GameObject failed = Popup("popuplevelfailed");
		Text("txtFailed", failed, "Level Failed");
		names = new[] { "btnLFHome", "btnLFReset", "btnLFLevels" };
		for (int i = 0; i < names.Length; i++)
			Button(buttons, names[i], failed, -4 + i * 4, -4);
		GameObject cleared = Popup("popuplevelcleared");
		names = new[] { "lblScore", "lblTotalScore", "lblTyres", "lblTotalTyres", "lblTime" };
		for (int i = 0; i < names.Length; i++)
			Text(names[i], cleared, "", 0, 6 - i * 2);
		Button(buttons, "btnLCDone", cleared, 3, -6);
		Button(buttons, "btnLCRestart", cleared, -3, -6);
		// One track per level and three trucks, all built inactive.
		GameObject[] tracks = new GameObject[CommonFunctions.totalLevels];
		for (int i = 0; i < tracks.Length; i++)
			tracks[i] = Track(i);
		GameObject[] cars = new GameObject[3];
		for (int i = 0; i < cars.Length; i++)
			cars[i] = Truck(i);

		gameplay script = camera.AddComponent<gameplay>();
		script.cars = cars;
		script.tracks = tracks;
		script.allColliders = buttons.ToArray();
		script.matBtnLight = light;
		script.matBtnDark = new Material("btnDark");
		script.popupPause = pause;
		script.popupControls = controls;
		script.popupLoading = Loading();
		script.popupLevelFailed = failed;
		script.popupLevelCleared = cleared;
		script.allBtns = gui;
		script.matSkyBox = new[] { new Material("skyDay"), new Material("skyDusk") };
	}

	// A straight road with gold tyres along it and the finish line; the road goes on 10 m past the line.
	static GameObject Track(int level)
	{
		// Level 0 gives 60 m: the ground is centred at z = 30 and is 80 m deep, so it runs from
		// -10 to 70, covering 10 m behind the start as well.
		float length = 60 + level * 20;
		GameObject track = Make("track" + level);
		GameObject ground = Make("ground", track, 0, -0.5f, length / 2);
		ground.AddComponent<BoxCollider>().size = new Vector3(8, 1, length + 20);
		ground.AddComponent<Renderer>().material = new Material("road");
		// A tyre every 15 m short of the line: level 0 gets tyres at 15, 30 and 45, and level 5
		// (160 m) gets ten.
		for (float z = 15; z < length; z += 15)
		{
			GameObject tyre = Make("goldtyre", track, 0, 1, z);
			tyre.AddComponent<BoxCollider>().isTrigger = true;
			tyre.AddComponent<Renderer>().material = new Material("gold");
			RotateObject rotate = tyre.AddComponent<RotateObject>();
			rotate.rotationSpeed = 90;
			rotate.rotaionAxis = "Y";
		}
		GameObject finish = Make("finishline", track, 0, 1, length);
		finish.tag = "finishline";
		finish.AddComponent<BoxCollider>().size = new Vector3(8, 2, 1);
		finish.AddComponent<Renderer>().material = new Material("finish");
		// SetActive during loading only changes the flag; no OnDisable is sent.
		track.SetActive(false);
		return track;
	}

	// A body with four wheels; the wheels' rays reach the road below the body.
	static GameObject Truck(int number)
	{
		// The body starts 0.8 m up; with its box centred 0.3 m higher and 1 m tall, its bottom is
		// at 0.6 m, above the ground's top at 0.
		GameObject truck = Make("truck" + number, null, 0, 0.8f, 0);
		truck.AddComponent<Rigidbody>().mass = 40;
		BoxCollider body = truck.AddComponent<BoxCollider>();
		body.center = new Vector3(0, 0.3f, 0);
		body.size = new Vector3(2, 1, 4);
		truck.AddComponent<Renderer>().material = new Material("truck" + number);
		Car car = truck.AddComponent<Car>();
		car.wheelFL = Wheel(truck, "wheelFL", -1, 1.5f);
		car.wheelFR = Wheel(truck, "wheelFR", 1, 1.5f);
		car.wheelBL = Wheel(truck, "wheelBL", -1, -1.5f);
		car.wheelBR = Wheel(truck, "wheelBR", 1, -1.5f);
		truck.SetActive(false);
		return truck;
	}

	static Transform Wheel(GameObject truck, string name, float x, float z)
	{
		// The wheel sits 0.3 m below the body's origin, so it is 0.5 m above the road at the start
		// height; its Graphic child has no components.
		GameObject wheel = Make(name, truck, x, -0.3f, z);
		wheel.AddComponent<Wheel>();
		Make("Graphic", wheel);
		return wheel.transform;
	}

	// The store's popups, shared by the menu, level and car scenes.
	static void Store(string storeScene, GameObject gui, GameObject goLock, TextMesh totalTyres)
	{
		// A list of the store's own: these buttons go to the store script, not to the scene
		// script's allColliders.
		List<ObserverCollider> buttons = new List<ObserverCollider>();
		Store store = Make("storescript").AddComponent<Store>();
		store.storeScene = storeScene;
		store.goGUI = gui;
		store.goLock = goLock;
		store.tmTotaltyres = totalTyres;
		// GameObject.Find sees only active objects, so the caller must already have made
		// sndButtonClick; each caller does.
		store.auButton = GameObject.Find("sndButtonClick").GetComponent<AudioSource>();
		store.popupStore = Popup("popupStore");
		string[] packs = { "btnPack100", "btnPack350", "btnPack700", "btnPack1000", "btnPack1500" };
		// The five packs take the first five billing products in order, so fewer than five
		// products throws IndexOutOfRangeException.
		BillingProduct[] products = NPSettings.Billing.Products;
		for (int i = 0; i < packs.Length; i++)
			Button(buttons, packs[i], store.popupStore, -12 + i * 6, 0).gameObject.AddComponent<TextMesh>().text = products[i].Name + " " + products[i].LocalizedPrice;
		Button(buttons, "btnStoreBack", store.popupStore, -12, 8);
		store.popupStoreMessage = Popup("popupStoreMessage");
		store.tmStoreMsg = Text("txtStoreMessage", store.popupStoreMessage, "");
		store.btnStoreMessageDone = Button(buttons, "btnStoreMessageDone", store.popupStoreMessage, 0, -4).gameObject;
		store.popupUnlock = Popup("popupUnlock");
		store.tmUnlockMessage = Text("txtUnlockMessage", store.popupUnlock, "");
		Button(buttons, "btnUnlockDone", store.popupUnlock, 3, -4);
		Button(buttons, "btnUnlockBack", store.popupUnlock, -3, -4);
		store.allColliders = buttons.ToArray();
	}

	// The level and car selections' GUI: the tyres won, Back, Prev and Next.
	static GameObject SelectionGUI(List<ObserverCollider> buttons, out TextMesh totalTyres)
	{
		Sound("sndButtonClick");
		GameObject gui = Make("GUI");
		totalTyres = Text("totaltyres", gui, "0", 10, 8);
		Button(buttons, "btnBack", gui, -12, 8);
		Button(buttons, "btnPrev", gui, -11, 0);
		Button(buttons, "btnNext", gui, 11, 0);
		return gui;
	}

	static GameObject ControlsPopup(List<ObserverCollider> buttons)
	{
		GameObject controls = Popup("popupControls");
		Text("txtControls", controls, "1, 2: buttons  3, 4: tilt");
		// i = 1 to 4 places the buttons at x = -6, -2, 2 and 6.
		for (int i = 1; i <= 4; i++)
			Button(buttons, "btnControls" + i, controls, -10 + i * 4, 0);
		Button(buttons, "btnPopupControlsBack", controls, 0, -4);
		return controls;
	}

	static GameObject Loading()
	{
		GameObject loading = Make("popupLoading");
		Text("txtLoading", loading, "Loading...");
		loading.SetActive(false);
		return loading;
	}

	// Popups open by growing from zero height.
	static GameObject Popup(string name)
	{
		GameObject popup = Make(name, null, 0, 0, -5);
		// A y scale of 0 flattens the popup and its children until something scales it up.
		popup.transform.localScale = new Vector3(1, 0, 1);
		popup.SetActive(false);
		return popup;
	}

	static GameObject Make(string name, GameObject parent = null, float x = 0, float y = 0, float z = 0)
	{
		GameObject obj = new GameObject(name);
		// The parent is set before the local position, so x, y and z are relative to the parent.
		obj.transform.parent = parent == null ? null : parent.transform;
		obj.transform.localPosition = new Vector3(x, y, z);
		return obj;
	}

	static ObserverCollider Button(List<ObserverCollider> buttons, string name, GameObject parent, float x = 0, float y = 0)
	{
		// Buttons stand 2 units in front of their parent; the BoxCollider is what Player's click
		// command looks for.
		GameObject button = Make(name, parent, x, y, -2);
		button.AddComponent<BoxCollider>();
		buttons.Add(button.AddComponent<ObserverCollider>());
		return buttons[buttons.Count - 1];
	}

	static TextMesh Text(string name, GameObject parent, string text, float x = 0, float y = 0)
	{
		TextMesh mesh = Make(name, parent, x, y, -2).AddComponent<TextMesh>();
		mesh.text = text;
		return mesh;
	}

	static GameObject MakeCamera(string name, string tag)
	{
		GameObject camera = Make(name);
		camera.tag = tag;
		camera.AddComponent<Camera>();
		return camera;
	}

	static void Sound(string name)
	{
		Make(name).AddComponent<AudioSource>();
	}
}
