/*
 * Builds each scene's GameObjects as it loads, naming and nesting them so the game's scripts find
 * them by name or path, and filling their public fields. Register hooks OnSceneLoaded, which picks
 * a builder by scene name. The builders share small helpers that make plain, button, label and
 * checkbox objects. During a match, Click, StandingMask and Roll drive play: Roll sends the ball
 * the collision and trigger messages of one roll and tips the chosen pins. Paths such as
 * "HomeMenu/VSSelect/Watch Button" and Roll's lookups under "Lane" and "Pins" rely on these exact
 * names and parents.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using AnimationOrTween;

/// <summary>
/// The engine's part: builds each scene's named objects with the fields the inspector would fill,
/// and stands in for the physics of a roll.
/// </summary>
public static class Scenes
{
	// Head pin nearest the bowler; rows go on toward -z.
	public const float HeadPinZ = -18.3f;
	/// <summary>
	/// Distance between neighbouring pins; PinPosition uses it both for the sideways offset within
	/// a row and for the depth between rows.
	/// </summary>
	public const float PinSpacing = 0.3048f;

	/// <summary>
	/// BuildGameMatch gives each of these a BoxCollider under "Lane"; Roll looks up five of them by
	/// name, so renaming one breaks the roll.
	/// </summary>
	static readonly string[] laneColliders = {
		"Goal_collision", "ReplayArea_collision", "PinsArea_collision", "Spin_collision", "Lane_collision", "Garter_collision"
	};
	/// <summary>
	/// Made as empty children of the gauge Panel; only "ball" receives components, after the loop.
	/// </summary>
	static readonly string[] gaugeParts = {
		"SpinLine", "ball", "Mask Texture", "Mask From", "Mask To", "Curve From", "Curve To", "Spin From", "Spin To", "CurveLine"
	};

	/// <summary>
	/// Builds each scene as it loads (safe to call again).
	/// </summary>
	public static void Register ()
	{
		// Removing first keeps repeated Register calls from adding the handler twice, which would
		// build every object twice per load.
		SceneManager.sceneLoaded -= OnSceneLoaded;
		SceneManager.sceneLoaded += OnSceneLoaded;
	}

	static void OnSceneLoaded (Scene scene, LoadSceneMode mode)
	{
		// Any other scene name, such as GameResult, gets nothing built.
		switch (scene.name) {
		case "Title":
			BuildTitle ();
			break;
		case "HomeMenu":
			BuildHomeMenu ();
			break;
		case "GameMatch":
			BuildGameMatch ();
			break;
		}
	}

	public static GameObject Make (string name, Transform parent, string tag = null)
	{
		GameObject gameObject = new GameObject (name);
		if (parent != null) {
			// With worldPositionStays false, the child takes its local values under the parent
			// instead of being adjusted to keep its world placement.
			gameObject.transform.SetParent (parent, false);
		}
		if (tag != null) {
			// Unity throws when the tag is not defined in the project's tag list, so every tag
			// passed here must exist.
			gameObject.tag = tag;
		}
		return gameObject;
	}

	/// <summary>
	/// A clickable NGUI button: ButtonSuport sends its clicks on to the "UI Root" / "Scene Root" above.
	/// </summary>
	public static GameObject Button (string name, Transform parent)
	{
		GameObject button = Make (name, parent);
		button.AddComponent<ButtonSuport> ();
		// Click reads this collider's enabled flag, so a button without it could not be clicked.
		button.AddComponent<BoxCollider> ();
		button.AddComponent<UIButtonSound> ();
		return button;
	}

	/// <summary>
	/// A click as the engine delivers it: OnClick on the button found by path, if its collider is
	/// enabled (a touch hits nothing else).
	/// </summary>
	public static void Click (string path)
	{
		GameObject button = GameObject.Find (path);
		// GameObject.Find returns only active objects, so a button on a hidden screen cannot be
		// found until a previous click shows that screen.
		if (button.GetComponent<Collider> ().enabled) {
			// SendMessage calls OnClick on every component of the button that defines it.
			button.SendMessage ("OnClick");
		}
	}

	public static UILabel Label (string name, Transform parent)
	{
		return Make (name, parent).AddComponent<UILabel> ();
	}

	static UICheckbox Checkbox (string name, Transform parent)
	{
		return Button (name, parent).AddComponent<UICheckbox> ();
	}

	// A screen of the home menu; HomeMenu shows the one of its tab.
	static GameObject MakeScreen (string name, Transform parent)
	{
		// Tagged "UI Root" so the buttons built below it report to this screen, and left inactive
		// so only the tab HomeMenu shows is visible.
		GameObject screen = Make (name, parent, "UI Root");
		screen.SetActive (false);
		return screen;
	}

	public static Title BuildTitle ()
	{
		GameObject root = Make ("Title", null, "Scene Root");
		Title title = root.AddComponent<Title> ();
		root.AddComponent<AudioSource> ();
		GameObject ui = Make ("UI", root.transform);
		ui.AddComponent<UIRoot> ();
		title.touchLabel = Label ("Touch Label", ui.transform);
		title.touchLabel.gameObject.AddComponent<AudioSource> ();
		title.touchLabel.gameObject.AddComponent<TweenColor> ();

		// "Main Camera" carries the MainCamera tag, which Camera.main looks up, and
		// GlobalScript.IsTouchAdArea matches a hit on the collider named "AdArea".
		Make ("Camera", Make ("UI Root (2D)", null).transform).AddComponent<Camera> ();
		Make ("Main Camera", null, "MainCamera").AddComponent<Camera> ();
		Make ("AdArea", null).AddComponent<BoxCollider> ();
		return title;
	}

	public static HomeMenu BuildHomeMenu ()
	{
		GameObject root = Make ("HomeMenu", null, "Scene Root");
		HomeMenu homeMenu = root.AddComponent<HomeMenu> ();

		// Tabs and their highlights.
		GameObject bottom = Make ("Bottom Menu", root.transform);
		BottomMenu bottomMenu = bottom.AddComponent<BottomMenu> ();
		// Each tab gets a highlight object in its own field.
		bottomMenu.p1ActiveButton = Make ("P1 Active", bottom.transform);
		bottomMenu.vsActiveButton = Make ("VS Active", bottom.transform);
		bottomMenu.missionActiveButton = Make ("Mission Active", bottom.transform);
		bottomMenu.charactorActiveButton = Make ("Charactor Active", bottom.transform);
		bottomMenu.shopActiveButton = Make ("Shop Active", bottom.transform);
		bottomMenu.otherActiveButton = Make ("Other Active", bottom.transform);
		// Button names are the tab plus " Button", which gives paths such as "HomeMenu/Bottom
		// Menu/VS Button" for Click.
		foreach (string tab in new string[] { "P1", "VS", "Mission", "Charactor", "Shop", "Other" }) {
			Button (tab + " Button", bottom.transform);
		}
		homeMenu.bottomMenu = bottomMenu;

		GameObject p1Select = MakeScreen ("P1Select", root.transform);
		p1Select.AddComponent<P1SelectMenu> ().homeMenu = homeMenu;
		Button ("Decide Button", p1Select.transform);
		Button ("Back Button", p1Select.transform);
		homeMenu.p1SelectObject = p1Select;

		GameObject vsSelect = MakeScreen ("VSSelect", root.transform);
		VSSelectMenu vsSelectMenu = vsSelect.AddComponent<VSSelectMenu> ();
		vsSelectMenu.homeMenu = homeMenu;
		// Program clicks P1Select's Decide button after Watch, so this screen's menu keeps a
		// reference to P1Select.
		vsSelectMenu.P1SelectObject = p1Select;
		Button ("vsAI Button", vsSelect.transform);
		Button ("Watch Button", vsSelect.transform);
		Button ("Back Button", vsSelect.transform);
		homeMenu.vsSelectObject = vsSelect;

		GameObject stageSelect = MakeScreen ("StageSelect", root.transform);
		StageSelectMenu stageSelectMenu = stageSelect.AddComponent<StageSelectMenu> ();
		stageSelectMenu.homeMenu = homeMenu;
		GameObject stagePanel = Make ("Stage Panel", stageSelect.transform);
		stageSelectMenu.mainPanel = stagePanel.AddComponent<UIPanel> ();
		// NGUI reads clipRange as centre x, centre y, width and height, so this clips to a 640 by
		// 400 area around the panel's origin.
		stageSelectMenu.mainPanel.clipRange = new Vector4 (0, 0, 640, 400);
		stagePanel.AddComponent<SpringPanel> ().enabled = false;
		stageSelectMenu.scrollBar = Make ("Scroll Bar", stageSelect.transform).AddComponent<UIScrollBar> ();
		// The arrow buttons are kept in fields as well as built, so StageSelectMenu can reach them
		// directly.
		stageSelectMenu.leftButtonObject = Button ("Left Button", stageSelect.transform);
		stageSelectMenu.rightButtonObject = Button ("Right Button", stageSelect.transform);
		Button ("Decide Button", stageSelect.transform);
		Button ("Back Button", stageSelect.transform);
		homeMenu.stageSelectObject = stageSelect;

		homeMenu.shopObject = BuildShop (homeMenu, root.transform);
		return homeMenu;
	}

	static GameObject BuildShop (HomeMenu homeMenu, Transform parent)
	{
		GameObject shop = MakeScreen ("Shop", parent);
		ShopMenu shopMenu = shop.AddComponent<ShopMenu> ();
		shopMenu.homeMenu = homeMenu;

		// The buy dialog.
		GameObject buy = Make ("Buy UI Root", shop.transform, "UI Root");
		shopMenu.buyUIRoot = buy.AddComponent<UIRoot> ();
		BuyMenu buyMenu = buy.AddComponent<BuyMenu> ();
		buyMenu.shopMenu = shopMenu;
		buyMenu.iconSprite = Make ("Icon Sprite", buy.transform).AddComponent<UISprite> ();
		buyMenu.descriptionLabel = Label ("Description Label", buy.transform);
		buyMenu.priceLabel = Label ("Price Label", buy.transform);
		buyMenu.messageLabel = Label ("Message Label", buy.transform);
		Button ("Yes Button", buy.transform);
		Button ("No Button", buy.transform);
		// Built hidden; BuyMenu deactivates this same object on No or after a purchase, so the
		// shop activates it to show it again.
		buy.SetActive (false);

		// Tickets and coins.
		GameObject nameRoot = Make ("Name UI Root", shop.transform);
		shopMenu.nameUIRoot = nameRoot.AddComponent<UIRoot> ();
		NameUI nameUI = nameRoot.AddComponent<NameUI> ();
		nameUI.nameLabel = Label ("Ticket Label", nameRoot.transform);
		nameUI.pointLabel = Label ("Coin Label", nameRoot.transform);

		// One row of the goods list.
		GameObject item = Make ("Goods Item", null);
		GameObject goods = Button ("Goods Button", item.transform);
		Make ("Background", goods.transform).AddComponent<UISprite> ();
		Make ("Item Icon", goods.transform).AddComponent<UISprite> ();
		Label ("Description Label", goods.transform);
		Label ("Price Label", goods.transform);
		Make ("Price Background", goods.transform);
		Make ("Price Yen Background", goods.transform);
		EngineHost.MakePrefab (item);
		shopMenu.goodsItemPrefab = item;

		GameObject group = Make ("Goods Gruop", shop.transform);
		Label ("Caption Label", group.transform);
		Make ("Frame Sprite", group.transform).AddComponent<UISlicedSprite> ();
		GameObject scrollList = Make ("Scroll List", group.transform);
		scrollList.AddComponent<UIPanel> ();
		scrollList.AddComponent<SpringPanel> ().enabled = false;
		Make ("Goods Grid", scrollList.transform);

		// The shop's tab and back buttons sit directly under the shop screen, so their clicks
		// report to ShopMenu.
		foreach (string tab in new string[] { "Charactor in Shop Button", "Costume Button", "Ball Button", "Item Button", "Back Button" }) {
			Button (tab, shop.transform);
		}
		return shop;
	}

	public static GameScript BuildGameMatch ()
	{
		Make ("GameMatch", null).AddComponent<AudioSource> ();
		Make ("Stage", null);
		Make ("Players", null);

		// The lane's trigger and collision areas. BallScript reads each one's parent name.
		GameObject lane = Make ("Lane", null);
		foreach (string name in laneColliders) {
			Make (name, lane.transform).AddComponent<BoxCollider> ();
		}

		GameObject pins = Make ("Pins", null);
		pins.AddComponent<PinsScript> ();
		for (int i = 0; i < 10; i++) {
			// The "00" format names the pins pin01 to pin10, while id keeps the zero-based index
			// that the knock masks use.
			GameObject pin = Make ("pin" + (i + 1).ToString ("00"), pins.transform);
			pin.AddComponent<PinScript> ().id = i;
			// A kinematic body is not moved by the physics engine, so the pins stay where
			// PinPosition puts them until Roll rotates them.
			pin.AddComponent<Rigidbody> ().isKinematic = true;
			pin.AddComponent<CapsuleCollider> ();
			pin.transform.localPosition = PinPosition (i);
		}

		// Cameras: the game camera moves through its parent.
		GameObject gameCameraObject = Make ("Game Camera", Make ("Camera Base", null).transform, "MainCamera");
		gameCameraObject.AddComponent<GameCameraScript> ();
		Camera gameCamera = gameCameraObject.AddComponent<Camera> ();
		gameCameraObject.AddComponent<Animation> ();

		GameObject cameras = Make ("Cameras", null);
		CamerasScript camerasScript = cameras.AddComponent<CamerasScript> ();
		camerasScript.gameCamera = gameCamera;
		camerasScript.pinsCamera = Make ("Pins Camera", cameras.transform).AddComponent<Camera> ();
		camerasScript.playerCamera = Make ("Player Camera", Make ("Player Camera Base", cameras.transform).transform).AddComponent<Camera> ();

		// The gauge (InputThrowScript does nothing without its Panel).
		GameObject gauge = Make ("Gauge UI Root (3D)", null);
		GameObject gaugeCamera = Make ("Camera", gauge.transform);
		gaugeCamera.AddComponent<Camera> ();
		GameObject panel = Make ("Panel", Make ("Anchor", gaugeCamera.transform).transform);
		foreach (string name in gaugeParts) {
			Make (name, panel.transform);
		}
		// Only the gauge's "ball" child gets a body and a renderer.
		panel.transform.Find ("ball").gameObject.AddComponent<Rigidbody> ();
		panel.transform.Find ("ball").gameObject.AddComponent<MeshRenderer> ();

		GameObject guide = Make ("Guide", null);

		// The gauge must exist before the menu window, which stores it; the menu window must exist
		// before the match UI, which stores the window.
		MenuWindow menuWindow = BuildMenuWindow (gauge);
		BuildMatchUI (menuWindow);

		GameObject matchMaker = Make ("MatchMaker", null);
		GameScript gameScript = matchMaker.AddComponent<GameScript> ();
		gameScript.playerPrefab = MakePlayerPrefab ();
		// Both prefabs are built fresh on each GameMatch load and given to GameScript to create
		// players and balls from.
		gameScript.ballPrefab = MakeBallPrefab ();
		gameScript.pinsObject = pins;
		gameScript.guideObject = guide;
		return gameScript;
	}

	/// <summary>
	/// Pin i (id 0-9 = pins 1-10) in the triangle; pin 2 is on the bowler's left (+x, facing -z).
	/// </summary>
	public static Vector3 PinPosition (int id)
	{
		int row = 0;
		// Row r holds r + 1 pins, so its first id is r(r + 1)/2. For id 4 (pin 5) the loop tests 1
		// <= 4, then 3 <= 4, then stops at 6, giving row 2 and place 1.
		while ((row + 1) * (row + 2) / 2 <= id) {
			row++;
		}
		int place = id - row * (row + 1) / 2;
		// Rows are centred on x = 0: for id 4, (2 × 0.5 − 1) gives x = 0, the middle of the third
		// row; for id 1, (0.5 − 0) puts pin 2 at +half a spacing.
		float x = (row * 0.5f - place) * PinSpacing;
		// Rows lie √3/2 of a spacing apart, so neighbouring pins form equilateral triangles; row 2
		// sits √3 spacings behind HeadPinZ.
		float z = HeadPinZ - row * PinSpacing * Mathf.Sqrt (3.0f) * 0.5f;
		return new Vector3 (x, ConstantValues.Pin.StanbyPosY, z);
	}

	static GameObject MakePlayerPrefab ()
	{
		GameObject player = Make ("Player", null);
		player.AddComponent<PlayerScript> ().charactorIndex = 1;
		player.AddComponent<Animation> ();
		player.AddComponent<AudioSource> ();
		// The bones are built as named children: "Skl_yubi_R" under "Skl_waist", under "Skl_root",
		// under the player.
		GameObject waist = Make ("Skl_waist", Make ("Skl_root", player.transform).transform);
		Make ("Skl_yubi_R", waist.transform);
		EngineHost.MakePrefab (player);
		return player;
	}

	static GameObject MakeBallPrefab ()
	{
		GameObject ball = Make ("ball", null);
		ball.AddComponent<BallScript> ();
		ball.AddComponent<Rigidbody> ();
		// The ball's collider radius is set directly on the prefab.
		ball.AddComponent<SphereCollider> ().radius = 0.1f;
		ball.AddComponent<AudioSource> ();
		ball.AddComponent<MeshRenderer> ();
		EngineHost.MakePrefab (ball);
		return ball;
	}

	static MenuWindow BuildMenuWindow (GameObject gauge)
	{
		// Active at load: MenuWindow.Start hides it.
		GameObject menu = Make ("Menu Window", null, "UI Root");
		MenuWindow menuWindow = menu.AddComponent<MenuWindow> ();
		menuWindow.gaugeUIObject = gauge;

		menuWindow.selectObject = Make ("Select", menu.transform);
		Button ("Back Button", menuWindow.selectObject.transform);
		Button ("Exit Button", menuWindow.selectObject.transform);
		Button ("Setting Button", menuWindow.selectObject.transform);

		menuWindow.confirmObject = Make ("Confirm", menu.transform);
		// Confirm holds the question label, the Yes and No buttons, and an ad button whose message
		// label is its child.
		menuWindow.confirmMessageLabel = Label ("Confirm Message Label", menuWindow.confirmObject.transform);
		Button ("Yes Button", menuWindow.confirmObject.transform);
		Button ("No Button", menuWindow.confirmObject.transform);
		menuWindow.adButtonObject = Button ("Ad Button", menuWindow.confirmObject.transform);
		menuWindow.adMessageLabel = Label ("Ad Message Label", menuWindow.adButtonObject.transform);

		menuWindow.settingObject = Make ("Setting", menu.transform);
		// A checkbox is a Button plus UICheckbox, so it also carries ButtonSuport and a collider.
		menuWindow.soundCheckbox = Checkbox ("Sound Checkbox", menuWindow.settingObject.transform);
		menuWindow.musicCheckbox = Checkbox ("Music Checkbox", menuWindow.settingObject.transform);
		menuWindow.replayCheckbox = Checkbox ("Replay Checkbox", menuWindow.settingObject.transform);
		Button ("Setting Back Button", menuWindow.settingObject.transform);
		return menuWindow;
	}

	static void BuildMatchUI (MenuWindow menuWindow)
	{
		GameObject root = Make ("GameMatchUI", null, "Scene Root");
		GameMatchUI gameMatchUI = root.AddComponent<GameMatchUI> ();
		gameMatchUI.menuWindow = menuWindow;
		// Hide/Show switch the children of this UIRoot; GameScript disables the menu button itself.
		GameObject ui = Make ("Match UI Root", root.transform);
		ui.AddComponent<UIRoot> ();
		// Placed directly under the GameMatchUI root, so its click reaches
		// GameMatchUI.OnButtonClicked, which opens menuWindow.
		Button ("Menu Button", root.transform);
		gameMatchUI.messageLabel = Label ("Message Label", ui.transform);
		// GameMatchUI.CurrentUpdates fills only as many players as there are labels, so two labels
		// cover a two-player match.
		gameMatchUI.scoreLabels = new UILabel[] { Label ("1P Score Label", ui.transform), Label ("2P Score Label", ui.transform) };

		GameObject scoreRoot = Make ("Score UI Root", null);
		// The score root has no parent, and ScoreBoardControler on the match UI root keeps its
		// UIRoot.
		root.AddComponent<ScoreBoardControler> ().scoreUIRoot = scoreRoot.AddComponent<UIRoot> ();
		BuildScoreBoard ("ScoreBoard1P", scoreRoot.transform);
		BuildScoreBoard ("ScoreBoard2P", scoreRoot.transform);
	}

	static void BuildScoreBoard (string name, Transform parent)
	{
		// Each board is a chain of name, then "Position", then "Score Panel", with the window and
		// the scroll list under the panel.
		GameObject panel = Make ("Score Panel", Make ("Position", Make (name, parent).transform).transform);
		panel.AddComponent<TweenColor> ().direction = Direction.Forward;
		UIButtonTween arrow = Make ("Sprite (Red_Arraw)", Make ("Window", panel.transform).transform).AddComponent<UIButtonTween> ();
		arrow.gameObject.AddComponent<BoxCollider> ();
		// Clicking the arrow plays the panel's TweenColor, which starts in the forward direction.
		arrow.tweenTarget = panel;
		GameObject scrollList = Make ("ScrollList", panel.transform);
		scrollList.AddComponent<UIPanel> ();
		scrollList.AddComponent<UIDraggablePanel> ();
	}

	/// <summary>
	/// Pins standing in the current rack, bit i = pin id i.
	/// </summary>
	public static int StandingMask ()
	{
		PinsScript pinsScript = GameObject.Find ("Pins").GetComponent<PinsScript> ();
		int mask = 0;
		for (int i = 0; i < 10; i++) {
			// A pin that has not fallen sets its bit; with pins 1 and 3 down (ids 0 and 2), the
			// mask is 1023 − 1 − 4 = 1018.
			if (!pinsScript.IsFallPin (i)) {
				mask |= 1 << i;
			}
		}
		return mask;
	}

	/// <summary>
	/// The physics of one roll: the ball reaches the replay area, then either the gutter or the
	/// pins (those in knockMask tip over), then the goal.
	/// </summary>
	public static void Roll (BallScript ball, int knockMask, bool gutter = false)
	{
		Transform lane = GameObject.Find ("Lane").transform;
		// The ball first touches the lane, then enters the replay area.
		ball.SendMessage ("OnCollisionEnter", new Collision (lane.Find ("Lane_collision").GetComponent<Collider> ()));
		ball.SendMessage ("OnTriggerEnter", lane.Find ("ReplayArea_collision").GetComponent<Collider> ());
		// A gutter ball hits the gutter collider instead of entering the pins area; the caller
		// passes an empty mask with it.
		if (gutter) {
			ball.SendMessage ("OnCollisionEnter", new Collision (lane.Find ("Garter_collision").GetComponent<Collider> ()));
		} else {
			ball.SendMessage ("OnTriggerEnter", lane.Find ("PinsArea_collision").GetComponent<Collider> ());
		}
		Vector3 position = ball.transform.position;
		// The ball moves to the head pin's z, keeping its x and y, before the pins tip and the
		// goal trigger fires.
		ball.transform.position = new Vector3 (position.x, position.y, HeadPinZ);

		foreach (PinScript pin in GameObject.Find ("Pins").GetComponentsInChildren<PinScript> ()) {
			if ((knockMask & (1 << pin.id)) != 0) {
				// Pre-multiplying tips the pin 90 degrees about the parent's x axis; pins without
				// a set bit keep their rotation, so a mask of 0 tips none.
				pin.transform.localRotation = Quaternion.Euler (90.0f, 0.0f, 0.0f) * pin.transform.localRotation;
			}
		}
		// The goal trigger comes last, after every knocked pin has already tipped.
		ball.SendMessage ("OnTriggerEnter", lane.Find ("Goal_collision").GetComponent<Collider> ());
	}
}
