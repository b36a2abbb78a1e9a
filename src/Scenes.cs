/*
 * Builds the game's objects in code. Kept makes the managers that persist across scenes, plus the
 * dialog and board prefabs under an inactive Prefabs root. Home, Map and Game each make a canvas
 * and a DialogController fed the dialog prefabs, then that scene's controllers. The static fields
 * carry the prefabs from Kept to the scene builders, so Kept must run before any scene is built.
 * Buttons are wired with persistent listeners that name a method on a target object.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The start's scenes: builds the objects that Unity's scenes and prefabs held (0 Home, 1 Map,
/// 2 Game, and those kept across scenes) and wires their fields and buttons as the Inspector did.
/// UI is laid out in pixels under a canvas at 100 px a unit; missing art is blank named sprites.
/// </summary>
public static class Scenes
{
	/// <summary>
	/// The root holding every template; Kept deactivates it so the templates sit idle in the
	/// hierarchy.
	/// </summary>
	private static Transform prefabs;
	/// <summary>
	/// Filled by BuildDialogPrefabs and handed, as the same array, to each scene's
	/// DialogController.
	/// </summary>
	private static Dialog[] dialogPrefabs;
	/// <summary>
	/// Set by BuildBoardPrefabs and read later by Game when it wires the board.
	/// </summary>
	private static GameObject boxPrefab, petPrefab, plusScorePrefab, slotPrefab;
	/// <summary>
	/// Kept in the order BuildBoardPrefabs names them; Game picks them by position, 0 to 7.
	/// </summary>
	private static GameObject[] effects;
	/// <summary>
	/// Indexed by the Booster constants; MakeBooster takes the one at its booster's index.
	/// </summary>
	private static GameObject[] boosterIcons;
	/// <summary>
	/// Five blank sprites shared by both guide dialogs and by MonoUtil.boosters.
	/// </summary>
	private static Sprite[] boosterSprites;

	private static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, float width = 0, float height = 0)
	{
		GameObject go = new GameObject(name);
		if (parent != null)
		{
			// Passing false keeps the local values, so the position set next is relative to the
			// parent.
			go.transform.SetParent(parent, false);
		}
		go.transform.localPosition = new Vector3(x, y);
		((RectTransform)go.transform).sizeDelta = new Vector2(width, height);
		return go;
	}

	/// <summary>
	/// Shorthand for an object at the origin with zero size and one component added.
	/// </summary>
	private static T Make<T>(string name, Transform parent = null) where T : Component
	{
		return Make(name, parent).AddComponent<T>();
	}

	private static Text Label(string name, Transform parent, string text = "")
	{
		Text label = Make<Text>(name, parent);
		label.text = text;
		return label;
	}

	/// <summary>A button whose click calls target.method, with the argument when one is given.</summary>
	private static Button MakeButton(string name, Transform parent, UnityEngine.Object target, string method, object argument = null)
	{
		Button button = Make<Button>(name, parent);
		// Without an argument the listener takes none. With one, that value is stored and passed
		// on each click, such as 1 for Play or an item index for Buy.
		if (argument == null)
		{
			button.onClick.AddPersistentListener(target, method);
		}
		else
		{
			button.onClick.AddPersistentListener(target, method, argument);
		}
		return button;
	}

	private static Sprite Blank(string name)
	{
		// A blank 64 x 64 texture with a centred pivot; only the name tells these sprites apart.
		Sprite sprite = Sprite.Create(new Texture2D(64, 64), new Rect(0, 0, 64, 64), new Vector2(0.5f, 0.5f));
		sprite.name = name;
		return sprite;
	}

	private static Sprite[] Blanks(string name, int count)
	{
		Sprite[] sprites = new Sprite[count];
		for (int i = 0; i < count; i++)
		{
			// Names run name0, name1 and so on; Blanks("box", 8) gives box0 to box7, so box sprite
			// i matches box type i.
			sprites[i] = Blank(name + i);
		}
		return sprites;
	}

	private static Image MakeImage(string name, Transform parent, string sprite = null)
	{
		Image image = Make<Image>(name, parent);
		// With no sprite name given, the sprite takes the object's name.
		image.sprite = Blank(sprite ?? name);
		return image;
	}

	private static Transform MakeCanvas()
	{
		Transform canvas = Make("Canvas").transform;
		// At scale 0.01, a 576-pixel board spans 5.76 world units.
		canvas.localScale = Vector3.one * 0.01f;
		return canvas;
	}

	/// <summary>The objects kept across scenes, and the prefabs, built once at the start.</summary>
	public static void Kept()
	{
		// Built first, because the dialog and board prefabs below are parented to it.
		prefabs = Make("Prefabs").transform;
		// Made before BuildDialogPrefabs, because the guide dialogs built there take these
		// sprites.
		boosterSprites = Blanks("booster", 5);
		prefabs.gameObject.SetActive(false);
		Sound sound = Make<Sound>("Sound");
		sound.gameObject.AddComponent<AudioSource>();
		sound.buttonClips = new[] { new AudioClip { name = "button" } };
		// One clip per name in Sound.Others, in the enum's order.
		sound.otherClips = Array.ConvertAll(Enum.GetNames(typeof(Sound.Others)), n => new AudioClip { name = n });
		Music music = Make<Music>("Music");
		music.gameObject.AddComponent<AudioSource>().clip = new AudioClip { name = "music" };
		PromoteController promote = Make<PromoteController>("PromoteController");
		// A single popup promotion, so GetPromote(PromoteType.QuitDialog) finds nothing and
		// returns null.
		promote.promotes = new[] { new Promote { type = PromoteType.PopupDialog, package = "com.example.promoted" } };
		Purchaser purchaser = Make<Purchaser>("Purchaser");
		// Three consumables. BuyProduct(i) sells item i, and a completed purchase credits 100, 300
		// or 1000 rubies.
		purchaser.iapItems = new[]
		{
			new IAPItem { productID = "rubies_100", productType = UnityEngine.Purchasing.ProductType.Consumable, value = 100 },
			new IAPItem { productID = "rubies_300", productType = UnityEngine.Purchasing.ProductType.Consumable, value = 300 },
			new IAPItem { productID = "rubies_1000", productType = UnityEngine.Purchasing.ProductType.Consumable, value = 1000 }
		};
		Toast toast = Make<Toast>("Toast");
		toast.text = Label("ToastText", toast.transform);
		// The toast text starts hidden until a message is shown.
		toast.text.gameObject.SetActive(false);
		// The roots that survive scene loads. Prefabs is among them, so the templates stay
		// available to every later scene.
		Component[] kept = { prefabs, sound, music, Make<FacebookController>("FacebookController"), Make<AdmobController>("AdmobController"),
			Make<GoogleAnalyticsV3>("GoogleAnalyticsV3"), promote, purchaser, toast, Make<Fix_CPlayerPrefs>("Fix_CPlayerPrefs") };
		foreach (Component root in kept)
		{
			// Each root was made without a parent; DontDestroyOnLoad acts on root objects.
			UnityEngine.Object.DontDestroyOnLoad(root.gameObject);
		}
		// Both steps need prefabs and boosterSprites to be set already.
		BuildDialogPrefabs();
		BuildBoardPrefabs();
	}

	// ---- dialogs ----

	/// <summary>A dialog prefab with its title and message, and a Close button where it has one.</summary>
	private static T DialogPrefab<T>(string name, bool closeButton = false) where T : Dialog
	{
		// Each dialog prefab sits under the inactive Prefabs root, with its own Title and Message
		// texts.
		T dialog = Make<T>(name, prefabs);
		dialog.title = Label("Title", dialog.transform);
		dialog.message = Label("Message", dialog.transform);
		if (closeButton)
		{
			// Close is the Dialog method that plays the hide trigger and destroys the dialog 0.3 s
			// later.
			MakeButton("Close", dialog.transform, dialog, "Close");
		}
		return dialog;
	}

	private static T YesNo<T>(string name) where T : YesNoDialog
	{
		T dialog = DialogPrefab<T>(name);
		MakeButton("Yes", dialog.transform, dialog, "OnYesClick");
		MakeButton("No", dialog.transform, dialog, "OnNoClick");
		return dialog;
	}

	private static GuideDialog Guide(string name)
	{
		GuideDialog dialog = DialogPrefab<GuideDialog>(name);
		dialog.icon = MakeImage("Icon", dialog.transform);
		dialog.sprites = boosterSprites;
		MakeButton("OK", dialog.transform, dialog, "OnOkClick");
		return dialog;
	}

	private static Photo[] Avatars(Transform parent)
	{
		Photo[] avatars = new Photo[3];
		for (int i = 0; i < 3; i++)
		{
			avatars[i] = Make<Photo>("Avatar" + i, parent);
			avatars[i].gameObject.AddComponent<Image>();
		}
		return avatars;
	}

	private static void BuildDialogPrefabs()
	{
		YesNoDialog quit = YesNo<YesNoDialog>("QuitDialog");
		quit.message.text = "Do you want to quit?";
		// A second listener on Yes, added after OnYesClick, so one click also calls
		// QuitApplication.
		quit.transform.Find("Yes").GetComponent<Button>().onClick.AddPersistentListener(quit, "QuitApplication");
		Dialog promoteQuit = DialogPrefab<Dialog>("PromoteQuitDialog", true);

		SettingsDialog settings = YesNo<SettingsDialog>("SettingsDialog");
		settings.music = Make<Toggle>("MusicToggle", settings.transform);
		settings.sound = Make<Toggle>("SoundToggle", settings.transform);
		// Both toggles call the same handler, found by the name exactly as written.
		settings.music.onValueChanged.AddPersistentListener(settings, "OnTongleChanged");
		settings.sound.onValueChanged.AddPersistentListener(settings, "OnTongleChanged");

		ShopDialog shop = DialogPrefab<ShopDialog>("ShopDialog", true);
		shop.notice = Label("Notice", shop.transform, "Any purchase removes ads");
		// The field holds the button's GameObject, not the Button component.
		shop.freeRuby = MakeButton("FreeRubies", shop.transform, shop, "OnFreeRubyClick").gameObject;
		for (int i = 0; i < 3; i++)
		{
			// Buy0, Buy1 and Buy2 pass 0, 1 and 2, the same positions as the three Purchaser
			// items.
			MakeButton("Buy" + i, shop.transform, shop, "OnButtonClick", i);
		}

		Dialog invite = DialogPrefab<Dialog>("InviteFriendsDialog", true);

		StartLevelDialog start = DialogPrefab<StartLevelDialog>("StartLevelDialog", true);
		start.startBtn = MakeButton("Start", start.transform, start, "StartLevel").gameObject;
		start.star1 = MakeImage("Star1", start.transform);
		start.star2 = MakeImage("Star2", start.transform);
		start.star3 = MakeImage("Star3", start.transform);
		start.pet = Label("PetGoal", start.transform);
		start.point = Label("PointGoal", start.transform);
		start.avatars = Avatars(start.transform);

		LevelDialog end = DialogPrefab<LevelDialog>("LevelDialog");
		// Escape does nothing on this dialog because Dialog.Update checks allowEscape; only its
		// buttons leave it.
		end.allowEscape = false;
		end.retryBtn = MakeButton("Retry", end.transform, end, "RestartLevel").gameObject;
		end.nextButton = MakeButton("Next", end.transform, end, "StartNextLevel").gameObject;
		// Retry and RetryCenter both call RestartLevel.
		end.retryCenterBtn = MakeButton("RetryCenter", end.transform, end, "RestartLevel").gameObject;
		MakeButton("Quit", end.transform, end, "Quit");
		end.rotatingLight = Make("RotatingLight", end.transform);
		end.star1 = Make<Animator>("Star1", end.transform);
		end.star2 = Make<Animator>("Star2", end.transform);
		end.star3 = Make<Animator>("Star3", end.transform);
		end.currentPoint = Label("Score", end.transform);
		end.status = MakeImage("Status", end.transform);
		// Two status sprites: win first, then lose.
		end.statusSprites = new[] { Blank("win"), Blank("lose") };
		end.petStatus = GoalButton("PetStatus", end.transform);
		end.pointStatus = GoalButton("PointStatus", end.transform);
		end.avatars = Avatars(end.transform);

		BoosterDialog booster = DialogPrefab<BoosterDialog>("BoosterDialog", true);
		booster.price = Label("Price", booster.transform);
		booster.balance = Label("Balance", booster.transform);
		booster.boosterName = Label("BoosterName", booster.transform);
		booster.description = Label("Description", booster.transform);
		booster.icon = MakeImage("Icon", booster.transform);
		booster.amount = Make<UpDownNumber>("Amount", booster.transform);
		booster.amount.numberText = Label("AmountText", booster.amount.transform);
		// Up and Down are parented under Amount and call UpDownNumber's own handlers.
		MakeButton("Up", booster.amount.transform, booster.amount, "OnUpClick");
		MakeButton("Down", booster.amount.transform, booster.amount, "OnDownClick");
		MakeButton("Buy", booster.transform, booster, "BuyButtonClick");
		MakeButton("AddRuby", booster.transform, booster, "AddRubyClick");

		GuideDialog guide = Guide("GuideDialog");

		FreeCoinDialog freeCoins = DialogPrefab<FreeCoinDialog>("FreeCoinDialog", true);
		// The four offer buttons go under Offers, in child order 0 Like, 1 Invite, 2 Video, 3
		// Rate, each passing its index to OnButtonClick.
		freeCoins.contentTransform = (RectTransform)Make("Offers", freeCoins.transform).transform;
		string[] offers = { "Like", "Invite", "Video", "Rate" };
		for (int i = 0; i < offers.Length; i++)
		{
			MakeButton(offers[i], freeCoins.contentTransform, freeCoins, "OnButtonClick", i);
		}
		// GetChild(2) is the Video button, so the cooldown clock, the not-available label and the
		// rubies text all sit inside it.
		freeCoins.watchVideoClock = Make<ClockText>("VideoClock", freeCoins.contentTransform.GetChild(2));
		freeCoins.watchVideoClock.gameObject.AddComponent<Text>();
		freeCoins.adNotAvailable = Label("AdNotAvailable", freeCoins.contentTransform.GetChild(2), "Video not available").gameObject;
		freeCoins.rewardedVideoNumberText = Label("VideoRubies", freeCoins.contentTransform.GetChild(2));

		YesNoDialog yesNo = YesNo<YesNoDialog>("YesNoDialog");
		// A second GuideDialog, built like GuideDialog, with Escape turned off.
		GuideDialog ok = Guide("OkDialog");
		ok.allowEscape = false;
		Dialog promotePopup = DialogPrefab<Dialog>("PromotePopupDialog", true);

		// Every dialog prefab built above, in this order, becomes the baseDialogs of each scene's
		// DialogController.
		dialogPrefabs = new Dialog[] { quit, promoteQuit, settings, shop, invite, start, end, booster, guide, freeCoins, yesNo, ok, promotePopup };
	}

	private static CButton GoalButton(string name, Transform parent)
	{
		CButton button = Make<CButton>(name, parent);
		button.gameObject.AddComponent<Image>();
		button.activeSprite = Blank("goal_done");
		button.inactiveSprite = Blank("goal_open");
		// The label is a child, and CButton.SetText finds it with GetComponentInChildren.
		Label(name + "Text", button.transform);
		return button;
	}

	private static void MakeDialogController(Transform canvas)
	{
		// Each scene gets its own controller, but all of them share the one prefab array.
		Make<DialogController>("Dialogs", canvas).baseDialogs = dialogPrefabs;
	}

	// ---- board prefabs ----

	private static GameObject Cover(string name)
	{
		// A cover is the size of one board cell, Tile.SIZE on each side.
		return Make(name, prefabs, 0, 0, Tile.SIZE, Tile.SIZE);
	}

	private static void BuildBoardPrefabs()
	{
		boxPrefab = Make("Box", prefabs, 0, 0, Tile.SIZE, Tile.SIZE);
		Box box = boxPrefab.AddComponent<Box>();
		// Eight type codes, each paired by position with one blank sprite: box0 for "0" through
		// box7 for "r".
		box.types = new[] { "0", "1", "2", "3", "4", "b", "k", "r" };
		box.sprites = Blanks("box", box.types.Length);
		box.image = MakeImage("Image", boxPrefab.transform);
		box.maskPrefab = Cover("Mask");
		box.maskPrefab2 = Cover("Mask2");
		box.lockPrefab = Cover("Lock");
		box.iceBoxPrefab = Cover("Ice");
		box.cagePrefab = Cover("Cage");
		box.cagePrefab.AddComponent<Animator>();
		Make("PetHolder", box.cagePrefab.transform);
		petPrefab = Make("Pet", prefabs, 0, 0, Tile.SIZE, Tile.SIZE);
		petPrefab.AddComponent<Pet>();
		MakeImage("Image", petPrefab.transform, "pet");
		plusScorePrefab = Make("PlusScore", prefabs);
		// The Text is on the same object and is also stored as the PlusScore's text field.
		plusScorePrefab.AddComponent<PlusScore>().text = plusScorePrefab.AddComponent<Text>();
		slotPrefab = Make("TileSlot", prefabs);
		boosterIcons = Array.ConvertAll(new[] { "HammerIcon", "RocketIcon", "BombIcon", "CutterIcon", "ColorBombIcon" }, n => Make(n, prefabs, 0, 0, Tile.SIZE, Tile.SIZE));
		boosterIcons[Booster.HAMMER].AddComponent<Animator>();
		boosterIcons[Booster.ROCKET].AddComponent<BRocket>();
		boosterIcons[Booster.COLOR_BOMB].AddComponent<Image>();
		// Eight effects. Game assigns them by position, from 0 BombExplosion to 7 RocketLeft.
		effects = Array.ConvertAll(new[] { "BombExplosion", "BoxHighlight", "Laser", "MaskExplosion", "LockExplosion", "IceExplosion", "RocketRight", "RocketLeft" }, n => Make(n, prefabs));
	}

	// ---- scenes ----

	/// <summary>0 Home: Play, Facebook, Settings, Quit, the daily wheel, the player's picture and the promotion.</summary>
	public static void Home()
	{
		Transform canvas = MakeCanvas();
		MakeDialogController(canvas);
		HomeController home = Make<HomeController>("HomeController", canvas);
		// Play passes 1 and Facebook passes 0 to the same OnMenuClick.
		MakeButton("Play", canvas, home, "OnMenuClick", 1);
		home.faceBtn = MakeButton("Facebook", canvas, home, "OnMenuClick", 0).gameObject;
		MakeButton("Settings", canvas, home, "OnSettingClick");
		home.settingAnim = Make<Animator>("SettingPanel", canvas);
		QuitGame quit = Make<QuitGame>("QuitGame", canvas);
		MakeButton("Quit", canvas, quit, "ShowConfirmDialog");

		WheelPanel wheel = Make<WheelPanel>("Wheel", canvas);
		Animator wheelAnimator = wheel.gameObject.AddComponent<Animator>();
		wheel.wheelPanel = Make("WheelPanel", wheel.transform);
		// The panel starts hidden. The Animator's "show" and "hide" clips are plain actions here
		// that turn it on or off.
		wheel.wheelPanel.SetActive(false);
		wheelAnimator.clips["show"] = () => wheel.wheelPanel.SetActive(true);
		wheelAnimator.clips["hide"] = () => wheel.wheelPanel.SetActive(false);
		wheel.overlay = Make("Overlay", wheel.transform);
		wheel.circle = Make("Circle", wheel.transform);
		wheel.bonusSprites = Blanks("bonus", 10);
		MakeButton("Spin", wheel.wheelPanel.transform, wheel, "RotateWheel");
		DailyBonus bonus = Make<DailyBonus>("DailyBonus", canvas);
		bonus.wheel = wheel;
		bonus.bonusBtn = MakeButton("Bonus", bonus.transform, bonus, "OnClick").gameObject;
		bonus.inactive = Make("BonusInactive", bonus.transform);
		bonus.clockText = Make<ClockText>("BonusClock", bonus.transform);
		bonus.clockText.gameObject.AddComponent<Text>();
		bonus.clockText.action = "bonus";
		// 24 * 60 * 60 = 86400 s. The clock counts down from the time saved under "bonus_time".
		bonus.clockText.duration = 24 * 60 * 60;

		PhotoFacebook myPhoto = Make<PhotoFacebook>("MyPhoto", canvas);
		myPhoto.gameObject.AddComponent<Image>();
		myPhoto.facebookID = "me";
		myPhoto.Load();

		PeriodAction period = Make<PeriodAction>("PromotePeriod", canvas);
		period.actionName = "promote_popup";
		// A one-day period for the "promote_popup" action; reaching it calls Show on a
		// ShowPromoteDialog added beside it.
		period.periodInSeconds = 24 * 60 * 60;
		period.onActionReached.AddPersistentListener(period.gameObject.AddComponent<ShowPromoteDialog>(), "Show");

		iTweenPath path = Make<iTweenPath>("Path");
		path.pathName = "complex_1";
		path.nodes.AddRange(new[] { new Vector3(-3, 2), new Vector3(0, 3), new Vector3(3, 2), new Vector3(0, 1) });
		Make<Movement>("Mover", canvas);
	}

	/// <summary>1 Map: a button for each level up to 25, drop effects, Back, Shop and the promotion.</summary>
	public static void Map()
	{
		Transform canvas = MakeCanvas();
		MakeDialogController(canvas);
		Make<UICamera>("UICamera");
		MapController map = Make<MapController>("MapController", canvas);
		// Height 25 * 200 + 400 = 5400 px. Button n sits at y = 200 * n, so level 25 sits at 5000
		// and the rest is margin.
		map.content = (RectTransform)Make("Content", canvas, 0, 0, 720, 25 * 200 + 400).transform;
		map.levelButtons = Make("Levels", map.content).transform;
		// Read once while the scene is built, so a newly unlocked level shows only when the map is
		// built again.
		int unlocked = LevelController.GetUnlockLevel();
		for (int level = 1; level <= 25; level++)
		{
			// A copy for each pass. The lambda captures buttonLevel, so each button opens the
			// dialog for its own level and not for the loop's final value.
			int buttonLevel = level;
			Button button = Make<Button>("Level" + level, map.levelButtons);
			button.transform.localPosition = new Vector3(0, 200 * level);
			button.interactable = level <= unlocked;
			button.onClick.AddListener(() =>
			{
				StartLevelDialog dialog = (StartLevelDialog)DialogController.instance.GetDialog(DialogType.StartLevel);
				dialog.SetInfo(buttonLevel);
				DialogController.instance.ShowDialog(dialog, DialogShow.REPLACE_CURRENT);
			});
		}
		map.dropEffects = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			map.dropEffects[i] = Make("DropEffect" + i, canvas);
			map.dropEffects[i].SetActive(false);
		}
		MapMenu menu = Make<MapMenu>("MapMenu", canvas);
		MakeButton("Back", menu.transform, menu, "OnBackClick");
		MakeButton("Shop", menu.transform, menu, "OnShopClick");
		PromoteGame promote = Make<PromoteGame>("PromoteGame", canvas);
		MakeButton("Promote", promote.transform, promote, "Promote");
	}

	/// <summary>2 Game: the board, the top banner, the rocket, the boosters and pause.</summary>
	public static void Game()
	{
		Transform canvas = MakeCanvas();
		canvas.gameObject.tag = "MainUI";
		MakeDialogController(canvas);

		MonoUtil util = Make<MonoUtil>("MonoUtil", canvas);
		util.highlightRegion = Make("Highlights", canvas).transform;
		util.bombExplosion = effects[0];
		util.boxHighlight = effects[1];
		util.laser = effects[2];
		util.maskExplosion = effects[3];
		util.lockExplosion = effects[4];
		util.iceExplosion = effects[5];
		util.rocketRight = effects[6];
		util.rocketLeft = effects[7];
		// All five box explosions reuse the BombExplosion effect.
		util.boxExplosions = new[] { effects[0], effects[0], effects[0], effects[0], effects[0] };
		util.colorBombs = Blanks("colorbomb", 5);
		util.largeColorBombs = Blanks("large_colorbomb", 5);
		util.gifts = Blanks("gift", 5);
		util.boosters = boosterSprites;
		util.stones = Blanks("stone", 3);
		util.woods = Blanks("wood", 3);
		util.tileSlot = slotPrefab;

		TileRegion region = Make<TileRegion>("TileRegion", canvas);
		region.transform.localPosition = new Vector3(-288, -288);
		((RectTransform)region.transform).sizeDelta = new Vector2(576, 576);
		region.pooler = Make<Pooler>("Pooler", canvas);
		// Each box is a fresh copy of the Box prefab; Pooler makes a new one per request.
		region.pooler.pooledObject = boxPrefab;
		// A single pet prefab, so pets are all made from it.
		region.petPrefabs = new[] { petPrefab.GetComponent<Pet>() };
		region.plusScorePrefab = plusScorePrefab.GetComponent<PlusScore>();
		region.touchGuide = Make("TouchGuide", canvas);
		region.touchGuide.SetActive(false);
		region.rowsBelowBg = Make("RowsBelowBg", canvas);
		region.rowsBelow = Label("RowsBelow", region.rowsBelowBg.transform);

		TopInfoBanner top = Make<TopInfoBanner>("TopInfo", canvas);
		top.level = Label("Level", top.transform);
		top.move = Label("Moves", top.transform);
		top.score = Label("Score", top.transform);
		top.pet = Label("Pets", top.transform);
		top.starProgress = MakeImage("StarProgress", top.transform);
		top.star1 = MakeImage("Star1", top.transform);
		top.star2 = MakeImage("Star2", top.transform);
		top.star3 = MakeImage("Star3", top.transform);
		// The star progress bar starts empty at x scale 0, and the three stars below start hidden.
		top.starProgress.transform.localScale = new Vector3(0, 1, 1);
		foreach (Image star in new[] { top.star1, top.star2, top.star3 })
		{
			star.gameObject.SetActive(false);
		}

		MainController main = Make<MainController>("MainController", canvas);
		main.topInfo = top;
		main.completeAnimator = Make<Animator>("CompleteBanner", canvas);
		main.noCombination = Make<Animator>("NoCombinationBanner", canvas);
		main.outOfMove = Make<Animator>("OutOfMoveBanner", canvas);
		main.petRescued = Make<Animator>("PetRescuedBanner", canvas);

		Rocket rocket = Make<Rocket>("Rocket", canvas);
		rocket.transform.localPosition = new Vector3(-350, 0);
		rocket.gameObject.AddComponent<Animator>();
		rocket.progress = MakeImage("Progress", rocket.transform);
		rocket.rocket = MakeImage("RocketImage", rocket.transform);
		rocket.front = MakeImage("Front", rocket.transform);
		rocket.rocketGuide = Make("RocketGuide", canvas);
		rocket.rocketGuide.SetActive(false);

		BoosterController boosters = Make<BoosterController>("BoosterController", canvas);
		boosters.boosterGuide = Make("BoosterGuide", canvas);
		boosters.boosterGuide.SetActive(false);
		boosters.boosters = new Booster[]
		{
			MakeBooster<HammerBooster>("Hammer", canvas, Booster.HAMMER),
			MakeBooster<RocketBooster>("RocketBooster", canvas, Booster.ROCKET),
			MakeBooster<BoomBooster>("Bomb", canvas, Booster.BOMB),
			MakeBooster<CutterBooster>("Cutter", canvas, Booster.CUTTER),
			MakeBooster<ColorBombBooster>("ColorBomb", canvas, Booster.COLOR_BOMB)
		};

		ButtonPause pause = Make<ButtonPause>("ButtonPause", canvas);
		MakeButton("Pause", pause.transform, pause, "OnClick");
	}

	/// <summary>A booster button with its count and the icon prefab that is dragged.</summary>
	private static Booster MakeBooster<T>(string name, Transform canvas, int index) where T : Booster
	{
		T booster = Make<T>(name, canvas);
		// Booster buttons sit in a row at y = -400: index 0 at x = -200, each next one 100 px to
		// the right.
		booster.transform.localPosition = new Vector3(-200 + 100 * index, -400);
		// The Button sits on the booster's own object, and a click calls that booster's OnClick.
		booster.button = booster.gameObject.AddComponent<Button>();
		booster.button.onClick.AddPersistentListener(booster, "OnClick");
		booster.number = Make("Number", booster.transform);
		booster.countTxt = Label(name + "Count", booster.number.transform);
		// The icon made in BuildBoardPrefabs at the same index is the prefab used for this
		// booster.
		booster.boosterPrefab = boosterIcons[index];
		return booster;
	}
}
