// The start: stands in for the game's Unity level files. Builds each level's objects in code, only
// those that the scripts look up or need, with blank placeholder materials and clips where the art was.
using UnityEngine;
using UnityEngine.UI;
using Settings = GetSettingNumber.SettingsElements;

/// <summary>
/// Engine.LoadLevel destroys the root objects that are neither kept nor destroyed, then calls
/// Build, which Program.Boot handed to Engine.Reset, so each builder starts from the objects that
/// survived the last load.
/// </summary>
static class Levels
{
	/// <summary>
	/// level is an index as text or a name: Application.LoadLevel(2) arrives here as "2", and "load
	/// BasicExample" passes the name itself. An unknown name only logs, so no new objects are made.
	/// </summary>
	internal static void Build(string level)
	{
		switch (level)
		{
			case "0":
				MainMenu();
				break;
			case "1":
				Arena();
				break;
			case "2":
				WinnerScreen();
				break;
			case "BasicExample":
				GameObject.CreatePrimitive(PrimitiveType.Cube).AddComponent<BasicExample.BasicExample>();
				break;
			case "KeyboardAndMouseExample":
				GameObject.CreatePrimitive(PrimitiveType.Cube).AddComponent<KeyboardAndMouseExample.CubeController>();
				break;
			case "InterfaceMovement":
				Buttons();
				break;
			case "GrunkTest":
				GameObject grunk = Make("Grunk");
				grunk.AddComponent<Animation>();
				grunk.AddComponent<CharacterController>();
				grunk.AddComponent<GrunkControlTest>();
				break;
			default:
				Debug.Log("No level " + level);
				break;
		}
	}

	/// <summary>
	/// The parent is set before localPosition, so the offset is relative to the parent, or to the
	/// world when parent is null. For example, the Gun sits 0.4, 1.5 and 0.5 from the player's
	/// origin.
	/// </summary>
	static GameObject Make(string name, Transform parent = null, string tag = "Untagged", Vector3 localPosition = default)
	{
		GameObject go = new GameObject(name) { tag = tag };
		go.transform.parent = parent;
		go.transform.localPosition = localPosition;
		go.transform.localRotation = Quaternion.identity;
		return go;
	}

	static Text Label(string name, Transform parent, string text = "")
	{
		Text label = Make(name, parent).AddComponent<Text>();
		label.text = text;
		return label;
	}

	static AudioClip Clip(string name, float seconds)
	{
		// Mono at 44100 Hz with seconds × 44100 samples: 0.4 s gives 17640 samples, which
		// AudioClip.Create divides back into a length of 0.4. An AudioSource's isPlaying goes by
		// this length.
		return AudioClip.Create(name, (int)(seconds * 44100), 1, 44100, false);
	}

	static void MainMenu()
	{
		// PlayerManager finds this object by the Variables tag and reads RoundLimit from it, so
		// the tag has to match.
		GameObject variables = Make("Variables", null, "Variables");
		variables.AddComponent<ConstantVariables>();
		variables.AddComponent<DontDestoryScirpt>();

		GameObject gui = Make("GuiController", null, "GuiController");
		SoundManager sound = gui.AddComponent<SoundManager>();
		sound.footSteps = Clip("FootSteps", 0.4f);
		sound.gunShot = Clip("GunShot", 0.5f);
		sound.hurtSound = Clip("Hurt", 0.5f);
		sound.machineGunSound = Clip("MachineGun", 0.5f);
		sound.laserSound = Clip("Laser", 0.5f);
		sound.backgroundMusic = Clip("S31-Going Deep", 180);
		sound.mainMenuMusic = Clip("Spacearray", 180);
		sound.throwSound = Clip("Throw", 0.5f);
		sound.rocketSound = Clip("Rocket", 1);
		sound.guitarSound = Clip("Guitar", 2);
		sound.explode = Clip("Explode", 1.5f);
		gui.AddComponent<DontDestoryScirpt>();
		GameObject soundController = Make("SoundController", gui.transform);
		// There are three sources, but only the first gets a clip here. It starts the menu music
		// at once, which counts as playing for 180 seconds of game time.
		AudioSource music = soundController.AddComponent<AudioSource>();
		soundController.AddComponent<AudioSource>();
		soundController.AddComponent<AudioSource>();
		music.clip = sound.mainMenuMusic;
		music.Play();

		// The MainCamera tag lets Camera.main return this camera while its object is active.
		GameObject camera = Make("Main Camera", null, "MainCamera", new Vector3(169, -40, 160));
		camera.AddComponent<Camera>();
		camera.AddComponent<FollowOrbit>();
		GameObject canvas = Make("Canvas", camera.transform);
		canvas.AddComponent<Canvas>();
		canvas.AddComponent<CanvasController>();

		GameObject menu = Make("Menu");
		MenuRotator rotator = menu.AddComponent<MenuRotator>();
		rotator.speed = 180;
		rotator.MainMenuPanel = Panel("MainMenuPanel", menu);
		// Each setting listed becomes one label, so MainMenuPanel and CreditsPanel get none.
		rotator.OptionsPanel = Panel("OptionsPanel", menu, Settings.Music, Settings.Sound);
		rotator.CreditsPanel = Panel("CreditsPanel", menu);
		rotator.PlaySettingsPanel = Panel("PlaySettingsPanel", menu, Settings.Width, Settings.Height, Settings.BuildingThresh, Settings.HeightScale, Settings.Rounds, Settings.Bots);
		Make("ExitButton", rotator.MainMenuPanel.transform).AddComponent<ExitButtonScript>();
		// Panel leaves every panel inactive, so only the main menu and its ExitButton take part in
		// frames until MenuRotator switches panels.
		rotator.MainMenuPanel.SetActive(true);
	}

	/// <summary>
	/// An inactive menu panel with a label per setting it shows.
	/// </summary>
	static GameObject Panel(string name, GameObject menu, params Settings[] settings)
	{
		GameObject panel = Make(name, menu.transform);
		panel.SetActive(false);
		foreach (Settings setting in settings)
		{
			// The label is named after the enum value, for example MusicLabel, and element chooses
			// which setting GetSettingNumber shows.
			GetSettingNumber number = Label(setting + "Label", panel.transform).gameObject.AddComponent<GetSettingNumber>();
			number.element = setting;
		}
		return panel;
	}

	static void Arena()
	{
		// Templates that the scripts copy, kept inactive under one object so that the copies are active.
		GameObject templates = Make("Templates");
		// Engine.Run calls only on objects that are active in the hierarchy, so the templates
		// never Start or Update. The player copy is active because Clone copies the Player object
		// itself, whose activeSelf is true, as a root.
		templates.SetActive(false);
		GameObject crate = GameObject.CreatePrimitive(PrimitiveType.Cube);
		crate.name = "Crate";
		crate.transform.parent = templates.transform;
		GameObject ragdoll = Make("Ragdoll", templates.transform);
		ragdoll.AddComponent<RagdollFlop>();
		Make("Body", Make("Hips", ragdoll.transform).transform, "Untagged", new Vector3(0, 1, 0)).AddComponent<Rigidbody>();
		GameObject impact = Make("BulletImpact", templates.transform);

		// Xbox360ControllerLook.Awake takes the first Camera among the children, so PlayerCamera
		// must stay the player's only camera.
		GameObject player = Make("Player", templates.transform, "Player1");
		player.AddComponent<CharacterController>().center = new Vector3(0, 1, 0);
		player.AddComponent<Xbox360ControllerLook>();
		GameObject gun = Make("Gun", player.transform, "Untagged", new Vector3(0.4f, 1.5f, 0.5f));
		// The gun shoots along its -Z, the player's forward.
		gun.transform.localEulerAngles = new Vector3(0, 180, 0);
		Xbox360Shoot shoot = gun.AddComponent<Xbox360Shoot>();
		// Clone remaps only the references inside the copied hierarchy, so every player copy keeps
		// pointing at these shared ragdoll and impact templates.
		shoot.ragDoll = ragdoll;
		shoot.bulletImpact = impact;
		GameObject camera = Make("PlayerCamera", player.transform, "MainCamera", new Vector3(0, 3, -4));
		camera.AddComponent<Camera>();
		GameObject reticle = Make("Reticle", camera.transform);
		reticle.AddComponent<AimingRecticleScript>();
		// Respawn reaches the reticle through GetReticule and sets it to MACHINEGUN, which
		// activates it.
		camera.AddComponent<GetReticule>().reticule = reticle;
		Make("Marker", player.transform, "Untagged", new Vector3(0, 2.5f, 0)).AddComponent<CameraFacingBillboard>();

		Make("Flash", null, "Flash");
		Make("Trail", null, "Trail").AddComponent<LineRenderer>();

		GameObject ground = Make("Ground", null, "Ground");
		ground.AddComponent<MeshFilter>();
		ground.AddComponent<MeshCollider>();
		// Engine.Run calls scripts in the order they were added, so TerrainGeneration starts
		// before PlayerManager. PlayerManager then finds it with GetComponent and calls Generate.
		TerrainGeneration terrain = ground.AddComponent<TerrainGeneration>();
		terrain.crate = crate;
		terrain.borderMaterial = new Material();
		terrain.buildingMaterials = new[] { new Material(), new Material() };
		// PlayerManager instantiates this inactive template once per attached pad.
		ground.AddComponent<MultiplayerBasicExample.PlayerManager>().playerPrefab = player;
	}

	static void WinnerScreen()
	{
		GameObject grunk = Make("Grunk");
		grunk.AddComponent<Animation>();
		GrunkController controller = grunk.AddComponent<GrunkController>();
		GameObject winner = Make("WinnerCanvas");
		controller.winnerScreen = winner.AddComponent<Canvas>();
		controller.playerName = Label("WinnerName", winner.transform).gameObject;
		controller.playerKills = Label("WinnerKills", winner.transform).gameObject;
		GameObject board = Make("StatCanvas");
		controller.allScreen = board.AddComponent<Canvas>();
		// The stat board starts hidden, and Program.Visible reports no text under a disabled
		// canvas.
		controller.allScreen.enabled = false;
		// Slot 1 starts inactive and the others disabled, until the stat board fills them.
		controller.player1 = Label("StatPlayer1", board.transform);
		controller.player1.gameObject.SetActive(false);
		controller.player2 = Label("StatPlayer2", board.transform);
		controller.player3 = Label("StatPlayer3", board.transform);
		controller.player4 = Label("StatPlayer4", board.transform);
		controller.player2.enabled = controller.player3.enabled = controller.player4.enabled = false;

		GameObject camera = Make("Camera", null, "MainCamera", new Vector3(0, 2, -8));
		camera.AddComponent<Camera>();
		camera.AddComponent<GrunkStateCameraMove>();
	}

	/// <summary>
	/// Four buttons in a square, the focus marker and the manager that moves the focus.
	/// </summary>
	static void Buttons()
	{
		GameObject buttons = Make("Buttons");
		InterfaceMovement.ButtonManager manager = buttons.AddComponent<InterfaceMovement.ButtonManager>();
		InterfaceMovement.Button[] grid = new InterfaceMovement.Button[4];
		for (int i = 0; i < 4; i++)
		{
			GameObject button = GameObject.CreatePrimitive(PrimitiveType.Cube);
			button.name = "Button" + (i + 1);
			button.transform.parent = buttons.transform;
			// The buttons are laid out row by row two units apart: i=0 is at (0,0), 1 at (2,0), 2
			// at (0,-2) and 3 at (2,-2).
			button.transform.position = new Vector3(i % 2 * 2, -(i / 2) * 2, 0);
			grid[i] = button.AddComponent<InterfaceMovement.Button>();
		}
		for (int i = 0; i < 2; i++)
		{
			// With i=0, buttons 0 and 1 link sideways and 0 and 2 link vertically. With i=1,
			// buttons 2 and 3 link sideways and 1 and 3 link vertically. Links that would lead off
			// the square stay null.
			grid[2 * i].right = grid[2 * i + 1];
			grid[2 * i + 1].left = grid[2 * i];
			grid[i].down = grid[i + 2];
			grid[i + 2].up = grid[i];
		}
		// The focus starts on the top-left button.
		manager.focusedButton = grid[0];
		Make("Focus", buttons.transform).AddComponent<InterfaceMovement.ButtonFocus>();
	}
}
