// The start program's level loader and prefab registry: the part of Unity's scene files and prefabs that the game's
// code looks up by name. No art, and no positions beyond those the code reads.
using System;
using UnityEngine;

public static class Levels
{
	// The car tokens whose prefabs BoResourceManager.AutoLoad asks for.
	static readonly string[] CARS = { "EWCAR01", "EWCAR02", "EWCAR03", "SAPCAR01", "SAPCAR02" };
	static readonly string[] CAR_PREFABS = { "play", "pc", "LOD_1_normal", "LOD_1_hyper", "LOD_2_normal" };
	static readonly string[] TWO_WINGED = { "EWCAR01", "EWCAR02" };

	public static void Install()
	{
		Player.LevelLoader = Load;
		// A level's name: a track level as TrackList names it (Application.loadedLevelName), the others as ESceneID does.
		Player.LevelName = level => level > 20 ? DataMng.GetTrackList().GetTrackInfo(level - 20).LevelName : ((ESceneID)level).ToString().Substring("EScene_".Length);
	}

	// After level 0 has woken (DataMng.Init has read the tables): the part prefabs named by the item table (CarItem/<CAR>/<item name>, with the rear wheel and right wing twins).
	public static void RegisterParts()
	{
		foreach (object o in DataMng.GetItemMng().GetAllItemList().GetValueCollection())
		{
			ItemMng.ItemData item = o as ItemMng.ItemData;
			int cut = item.Name.IndexOf('_');
			if (item.ItemType != (byte)ItemMng.ITEMTYPE.IT_CAR_PART || cut < 0)
				continue;
			string car = item.Name.Substring(0, cut);
			foreach (string name in new string[] { item.Name, item.Name.Replace("front", "rear"), item.Name.Replace("_L", "_R") })
			{
				GameObject part = Painted(Make(name, typeof(MeshRenderer)));
				Child(part, car + "_tire", typeof(MeshRenderer));
				Player.RegisterPrefab("CarItem/" + car + "/" + name, part);
			}
		}
	}

	// The car prefabs; built while a level loads, so that no Awake runs on a prefab.
	static void RegisterCars()
	{
		foreach (string car in CARS)
		{
			GameObject prefab = Car(car);
			foreach (string kind in CAR_PREFABS)
				Player.RegisterPrefab("Car/" + car + "/" + car + "CarPrefab_" + kind, kind.StartsWith("LOD") ? Lod(car, kind == "LOD_1_normal") : prefab);
		}
	}

	// The track harness (start argument `track N`): track N's level also holds "GameStarter", as a test scene that runs
	// without level 0 (ClientMain never runs, so ClientMain.PLAYMODE stays PLAY_NONE, GameStarter's PLAY_MODE.GAME_MODE).
	// The part prefabs come from the item table, read here as no ClientMain reads it first.
	static bool GameStarterTrack;

	public static void StartTrack(int track)
	{
		DataMng.Init();
		RegisterParts();
		GameStarterTrack = true;
		Application.LoadLevel(20 + track);
	}

	// GameStarter with the inspector values of such a scene: the AI test mode (the player's car driven by the AI, laps
	// counted and reported) with the AI cars on; the AI cars are cars the resource manager loads (its SGCAR02 default isn't).
	static void TrackGameStarter()
	{
		RegisterCars();
		GameStarter starter = (GameStarter)Make("GameStarter", typeof(GameStarter)).GetComponent(typeof(GameStarter));
		starter.m_AI_TestMode = true;
		starter.m_AIEnable = true;
		for (int i = 0; i < starter.m_AICarType.Length; ++i)
			starter.m_AICarType[i] = EnumCarGameObjectType.CAR_GO_TYPE_EWCAR01;
	}

	// The AI car checker (start argument `checker`): the Sample's checker scene, the only level of its build, holds
	// BoAICarChecker alone; its Start builds the car of every row of the AI list from the car and part prefabs.
	static bool CheckerLevel;

	public static void StartChecker()
	{
		DataMng.Init();
		RegisterParts();
		CheckerLevel = true;
		Application.LoadLevel(0);
	}

	static void Load(int level)
	{
		switch (level)
		{
			case 0:
				RegisterCars();
				if (CheckerLevel)
				{
					Make("BoAICarChecker", typeof(BoAICarChecker));
					break;
				}
				Make("ClientMain", typeof(ClientMain), typeof(MngGUI), typeof(LocalNetMng));
				UnityEngine.Object.DontDestroyOnLoad(Make("LocalGame"));
				break;
			case 1: Make("LogoGUI", typeof(LogoGUI)); break;
			case 2: Make("HomeStarter", typeof(HomeStarter)); Make("HomeGUI", typeof(HomeGUI)); Make("Carpoint"); break;
			case 3: Make("MatchPlayGUI", typeof(MatchPlayGUI)); break;
			case 4:
				Make("GarageStarter", typeof(GarageStarter));
				Make("GarageGUI", typeof(GarageGUI), typeof(TechTreeGUI));
				Make("Carpoint");
				Camera("Main Camera");
				// The part views GarageGUI turns on by name, and the camera each rotating piece animates ("Take 001").
				GameObject views = Make("Part_Camera", typeof(Camera));
				foreach (string view in new string[] { "back", "front", "side", "wheel" })
					Child(views, "Camera_" + view, typeof(Camera));
				for (int i = 1; i <= 3; ++i)
					((Animation)Child(Make("garage_01_f_rotate_all_0" + i), "Camera", typeof(Animation)).GetComponent(typeof(Animation))).AddClip(new AnimationClip(), "Take 001");
				break;
			case 5: Make("WaitGUI", typeof(WaitGUI)); break;
			case 6: Make("ReadyStarter", typeof(ReadyStarter)); Make("ReadyGUI", typeof(ReadyGUI)); Make("SelectTrackGUI", typeof(SelectTrackGUI)); Make("Carpoint"); break;
			case 7: Make("LoadingGUI", typeof(LoadingGUI)); Make("ScreenEffect", typeof(TextureScreenEffect)); break;
			case 10:
				Make("ShopStarter", typeof(ShopStarter));
				Camera("Car Camera");
				Child(Child(Make("Ani Object"), "Shop_cylinder_all_L", typeof(Animation)), "car_position");
				break;
			case 11: Make("CareerStarter", typeof(CareerStarter)); Make("CareerGUI", typeof(CareerGUI)); Make("Carpoint"); break;
			case 12: Make("Starter", typeof(NewUserStarter)); Make("NewUserGUI", typeof(NewUserGUI)); Make("Carpoint"); break;
			case 13: Make("QuickRaceGUI", typeof(QuickRaceGUI)); break;
			case 14: Make("TimeAttackStarter", typeof(TimeAttackStarter)); Make("TimeAttackGUI", typeof(TimeAttackGUI)); Make("Carpoint"); break;
			case 15: Make("AchievementGUI", typeof(AchievementGUI)); break;
			case 16: Make("OptionGUI", typeof(OptionGUI)); break;
			case 17: Make("ProfileGUI", typeof(ProfileGUI)); break;
			case 18: Make("ProRaceGUI", typeof(ProRaceGUI)); break;
			case 19: Make("PremiumGUI", typeof(PremiumGUI)); break;
			default:
				if (level > 20)
					Track();
				if (level > 20 && GameStarterTrack)
					TrackGameStarter();
				break;
		}
	}

	const float RADIUS = 120f;

	// A track level: a closed ring of waypoints (radius 120), four start points on it, and the objects the race looks up.
	static void Track()
	{
		const int POINTS = 24;
		GameObject path = Make("waypoint_00");
		for (int i = 0; i < POINTS; ++i)
			Child(path, string.Format("wp{0:00}", i), typeof(MeshRenderer)).transform.position = Ring(360f * i / POINTS);
		// The grid stands on the path's first stretch, after its first point (the origin), facing along it, pole position
		// ahead: a lap is counted when a car comes round from the last stretch to the first (PathWay.DecideLapCount).
		Vector3 ahead = path.transform.Find("wp01").position.normalized;
		for (int i = 0; i < 4; ++i)
		{
			GameObject start = Make("StartPoint" + i, typeof(MeshRenderer));
			start.transform.position = ahead * (12f - 3f * i) + Vector3.Cross(Vector3.up, ahead) * ((i % 2) * 2f - 1f);
			start.transform.rotation = Quaternion.LookRotation(ahead);
		}
		Make("deadzone");
		Make("Counter", typeof(Counter));
		// The race's HUD; the harness level, as the editor's test scene, holds what GameStarter and its cars use.
		if (!GameStarterTrack)
			Make("PlayGUI", typeof(PlayGUI));
		ItemManager items = (ItemManager)Make("ItemManager", typeof(ItemManager)).GetComponent(typeof(ItemManager));
		items.pickUpPrefab = Effect("PickUp");
		items.shieldPrefab = Effect("Shield");
		items.blackShockPrefab = Effect("BlackShock");
		items.empShockPrefab = Effect("EMPShock");
		// A cube of each kind the race handles. On the ring, where the AI drive through them: the green one before the
		// grid, the magnetic field and the shield where a car circling wide (the player's, steered by a tilt of -0.12
		// from the start) crosses the ring each lap, the ice and take cubes. The black one stands on that circle away
		// from the ring, a second after the shield: the AI would steer around it by a physics query (OverlapSphere) that
		// finds nothing here.
		Cube(ItemType.GreenCube, OnRing(10f));
		Cube(ItemType.MagneticField, OnRing(17.5f));
		Cube(ItemType.IceCube, OnRing(90f));
		Cube(ItemType.TakeCube, OnRing(150f));
		Cube(ItemType.Shield, OnRing(209f));
		Cube(ItemType.BlackCube, new Vector3(-104f, 0f, -245f));
		if (ClientMain.PLAYMODE == _PlayMode_.PLAY_CAREER && PlayMng.GetGameMode() == _GameMode_.MODE_TUTORIAL)
			Tutorial(items);
		// The minimap camera looks down on the ring: MiniMap.GetMiniMapCoord projects the cars through it.
		GameObject map = Child(Make("MiniMapObject"), "MiniMap", typeof(Camera), typeof(MiniMap));
		map.transform.position = new Vector3(0f, 2f * RADIUS, -RADIUS);
		map.transform.rotation = Quaternion.Euler(90f, 0f, 0f);
		GameObject view = Camera("Main Camera");
		view.AddComponent(typeof(AudioListener));
		view.AddComponent(typeof(CameraFade));
		view.AddComponent(typeof(BspTree));
		// The scene's own effects: the frame rate readout, a billboard that turns with the main camera, a flip-book and a
		// scrolling texture on a blank texture of a size.
		Make("DisplayFPSObj", typeof(GUIText), typeof(DisplayFps));
		Make("BillBoard", typeof(AxisAlignedBillBoard));
		((PhotoTexUVAni)Textured("PhotoTexUVAni", 256, 256).AddComponent(typeof(PhotoTexUVAni))).PieceCountX = 4;
		ScrollingTexUVAni scroll = (ScrollingTexUVAni)Textured("ScrollingTexUVAni", 256, 64).AddComponent(typeof(ScrollingTexUVAni));
		scroll.PieceTexelWidth = 64;
		scroll.PieceTexelHeight = 64;
	}

	// A model's renderer with a material, as a Unity prefab's mesh has one (no art).
	static GameObject Painted(GameObject go)
	{
		((Renderer)go.GetComponent(typeof(Renderer))).sharedMaterial = new Material(Shader.Find("Diffuse"));
		return go;
	}

	static GameObject Textured(string name, int width, int height)
	{
		GameObject go = Painted(Make(name, typeof(MeshRenderer)));
		go.renderer.sharedMaterial.mainTexture = new Texture2D(width, height);
		return go;
	}

	// A point of the ring's path (the straight stretches between its points, 15 degrees apart) at an angle along it.
	static Vector3 OnRing(float degrees)
	{
		int i = (int)(degrees / 15f);
		return Vector3.Lerp(Ring(15f * i), Ring(15f * (i + 1)), degrees / 15f - i);
	}
	static Vector3 Ring(float degrees)
	{
		float a = degrees * Mathf.Deg2Rad;
		return new Vector3(RADIUS * Mathf.Sin(a), 0f, RADIUS * Mathf.Cos(a) - RADIUS);
	}

	// An item cube: EnergyCube with a trigger box.
	static GameObject Cube(ItemType type, Vector3 position)
	{
		GameObject cube = Make(type.ToString(), typeof(EnergyCube));
		((EnergyCube)cube.GetComponent(typeof(EnergyCube))).itemType = type;
		Trigger(cube, new Vector3(4f, 4f, 4f)).transform.position = position;
		return cube;
	}

	static GameObject Trigger(GameObject go, Vector3 size)
	{
		BoxCollider box = (BoxCollider)go.AddComponent(typeof(BoxCollider));
		box.isTrigger = true;
		box.size = size;
		return go;
	}

	// An effect prefab of the ItemManager: a plain object, no art.
	static Transform Effect(string name)
	{
		GameObject prefab = new GameObject(name);
		Player.RegisterPrefab("Effect/" + name, prefab);
		return prefab.transform;
	}

	// The career's tutorial stage on its track: a trigger for each step of the tutorial's pages after the first two
	// (which open at the start), two a lap, each across the ring from its centre outwards, at a quarter and three
	// quarters of the lap; and the tutorial cube, which step 5 turns on, before the shield cube where the wide circle
	// crosses the ring.
	static void Tutorial(ItemManager items)
	{
		for (int step = (int)TutorialStep.TutorialStep_3; step <= (int)TutorialStep.TutorialStep_8; ++step)
		{
			GameObject gate = Trigger(Make("Tutorial" + (step + 1), typeof(Tutorial)), new Vector3(400f, 20f, 4f));
			gate.transform.position = new Vector3(step % 2 == 0 ? 200f : -200f, 0f, -RADIUS);
			Tutorial trigger = (Tutorial)gate.GetComponent(typeof(Tutorial));
			trigger.m_eStep = (TutorialStep)step;
			trigger.m_CheckedLap = (step - (int)TutorialStep.TutorialStep_3) / 2;
		}
		items.tutorialCube = Cube(ItemType.GreenCube, OnRing(209f) + new Vector3(5f, 0f, 3f)).transform;
	}

	// A car prefab: what the race and show-room code dereferences, no art.
	static GameObject Car(string car)
	{
		// The car's box, tagged as the other cars' CarCollider looks for it, and CarCollider's trigger box on a child.
		GameObject root = Make(car, typeof(Rigidbody), typeof(BoxCollider));
		root.tag = "Player";
		((BoxCollider)root.GetComponent(typeof(BoxCollider))).size = new Vector3(1.6f, 1f, 3.6f);
		GameObject body = Child(root, "Body");
		GameObject model = Child(body, "Model", typeof(Animation));
		Painted(Child(model, car + "_body", typeof(MeshRenderer)));
		foreach (string item in new string[] { "front", "back", "side", "tire" })
			Child(body, "Item_" + item);
		// The wing items where GetPartsHierarchyPath names them: a left and a right one on the body meshes of the cars
		// that BoResourceManager.GetWingCount counts as two-winged, one on the body of the others.
		Transform[] wings;
		if (Array.IndexOf(TWO_WINGED, car) >= 0)
			wings = new Transform[] {
				Child(Painted(Child(model, car + "_body02", typeof(MeshRenderer))), "Item_wing_L").transform,
				Child(Painted(Child(model, car + "_body03", typeof(MeshRenderer))), "Item_wing_R").transform };
		else
			wings = new Transform[] { Child(body, "Item_wing").transform };
		Child(root, "blob shadow projector", typeof(Projector));
		Trigger(Child(root, "Collider"), new Vector3(1.6f, 1f, 3.6f)).AddComponent(typeof(CarCollider));
		string[] graphics = { "FLWheel", "FRWheel", "BLWheel", "BRWheel" };
		Vector3[] places = { new Vector3(-0.8f, 0f, 1.3f), new Vector3(0.8f, 0f, 1.3f), new Vector3(-0.8f, 0f, -1.3f), new Vector3(0.8f, 0f, -1.3f) };
		Transform[] wheels = new Transform[4];
		for (int i = 0; i < 4; ++i)
		{
			GameObject graphic = Child(root, graphics[i]);
			graphic.transform.localPosition = places[i];
			Child(graphic, car + "_tire", typeof(MeshRenderer));
			GameObject wheel = Child(root, "wheel" + graphics[i].Substring(0, 2), typeof(BOWheel));
			wheel.transform.localPosition = places[i];
			((BOWheel)wheel.GetComponent(typeof(BOWheel))).graphic = graphic.transform;
			wheels[i] = wheel.transform;
		}
		((BODummyCar)root.AddComponent(typeof(BODummyCar))).WingItemArray = wings;
		BOCar bo = (BOCar)root.AddComponent(typeof(BOCar));
		bo.wheelFL = wheels[0];
		bo.wheelFR = wheels[1];
		bo.wheelBL = wheels[2];
		bo.wheelBR = wheels[3];
		root.AddComponent(typeof(BOCarCamera));
		return root;
	}

	// A lower detail mesh of a car (BoUserCar hangs them under the car, switched by distance): the body model only, and on
	// the first level the normal booster flames that BoUserCar looks for.
	static GameObject Lod(string car, bool boosters)
	{
		GameObject root = Make(car + "_lod");
		Painted(Child(Child(Child(root, "Body"), "Model"), car + "_body", typeof(MeshRenderer)));
		for (int i = 0; boosters && i < 2; ++i)
			Child(root, "booster_lod", typeof(MeshRenderer));
		return root;
	}

	static GameObject Camera(string name)
	{
		GameObject go = Make(name, typeof(UnityEngine.Camera));
		go.tag = "MainCamera";
		return go;
	}

	static GameObject Make(string name, params Type[] components)
	{
		GameObject go = new GameObject(name);
		foreach (Type t in components)
			go.AddComponent(t);
		return go;
	}

	static GameObject Child(GameObject parent, string name, params Type[] components)
	{
		GameObject go = Make(name, components);
		go.transform.parent = parent.transform;
		return go;
	}
}
