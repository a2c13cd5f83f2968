// The MainMenu scene: managers, canvas, every menu panel with its buttons wired as the inspector would, and the button prefabs.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class MainMenuScene
{
	/// <summary>
	/// Indexed by card id in BuildCards, one entry for each of the ten cards. Card 1 grants
	/// ExtraMana, card 2 ExtraOneTimeLife and card 3 FullManaOnStartup. The other entries are
	/// empty, and CardBigController sets no ability flag for an empty key when that card is bought.
	/// </summary>
	static readonly string[] cardAbilities = { "", "ExtraMana", "ExtraOneTimeLife", "FullManaOnStartup", "", "", "", "", "", "" };

	/// <summary>
	/// Builds the menu in one pass: the scene-level objects first, then a canvas that every panel
	/// hangs under, and last the quit panel and a back button placed directly on the canvas. The
	/// GuiManagerMainMenu made here is the target of most button listeners, so it is created before
	/// any panel.
	/// </summary>
	public static void Build()
	{
		// AudioSource is listed before AudioManager, so AudioManager finds this source instead of
		// adding one of its own.
		Scenes.Make("Managers", null, typeof(MainMenuManager), typeof(AudioSource), typeof(AudioManager), typeof(InputManager)).tag = "Managers";
		GameObject camera = Scenes.Make("Main Camera", null, typeof(Camera));
		camera.tag = "MainCamera";
		Scenes.Make("EventSystem", null, typeof(EventSystem));
		GuiManagerMainMenu gui = Scenes.Make("GuiManagerMainMenu", null, typeof(GuiManagerMainMenu)).GetComponent<GuiManagerMainMenu>();
		AudioSource theme = Scenes.Make("PlayMainMenuTheme", null, typeof(AudioSource), typeof(PlayMainMenuTheme)).GetComponent<AudioSource>();
		theme.clip = new AudioClip { name = "MainMenuTheme" };

		GameObject canvasObject = Ui("Canvas", null, 960, 540, 1920, 1080, typeof(Canvas), typeof(GraphicRaycaster));
		// The canvas renders through the camera made above, so the camera has to exist first.
		canvasObject.GetComponent<Canvas>().worldCamera = camera.GetComponent<Camera>();
		Transform canvas = canvasObject.transform;

		BuildOpening(canvas, gui);
		BuildGameType(canvas, gui);
		BuildWorlds(canvas);
		BuildAdventureLevels(canvas);
		BuildChallengeLevels(canvas);
		BuildOptions(canvas, gui);
		BuildConfigureControls(canvas);
		BuildCards(canvas);

		Transform quit = Ui("QuitPanel", canvas).transform;
		AddButton("QuitYesButton", quit, gui.QuitGame);
		// Declining the quit calls the same OnPressBackButton as the shared back button, so it
		// behaves like pressing back.
		AddButton("QuitNoButton", quit, gui.OnPressBackButton, typeof(QuitGameNoButtonFocus));

		AddButton("BackButton", canvas, gui.OnPressBackButton);
	}

	static void BuildOpening(Transform canvas, GuiManagerMainMenu gui)
	{
		Transform opening = Ui("OpeningPanel", canvas).transform;
		Button start = AddButton("StartButton", opening, gui.CallGameTypeSelectionPanel);
		// The start label is a child of the start button and carries its own text controller and
		// flash effect; it starts with empty text.
		AddText("StartText", start.transform, "", typeof(StartButtonTextController), typeof(CanvasRendererFlashEffect));
		AddButton("OptionsButton", opening, gui.CallOptionsPanel, typeof(OptionsButtonFocus));
		AddButton("CardsButton", opening, gui.CallCardSelectionPanel);
		Button achievements = AddButton("AchievementsButton", opening, gui.CallAchievementPanel, typeof(AchievementButtonNavigation));
		Button removeAd = AddButton("RemoveAdButton", opening, gui.CallRemoveAdPanel, typeof(RemoveAdButtonController));
		AddButton("QuitButton", opening, gui.CallQuittingPanel);

		// Navigation is a struct, so it is copied, changed and assigned back; changing
		// achievements.navigation.mode in place would change only a copy and be lost.
		Navigation navigation = achievements.navigation;
		navigation.mode = Navigation.Mode.Explicit;
		navigation.selectOnRight = removeAd;
		achievements.navigation = navigation;
	}

	static void BuildGameType(Transform canvas, GuiManagerMainMenu gui)
	{
		Transform gameType = Ui("GameTypePanel", canvas).transform;
		AddButton("AdventureButton", gameType, gui.CallWorldSelectionPanel, typeof(AdventureGameTypeButtonFocus));
		AddButton("ChallengeButton", gameType, gui.CallChallengeModeLevelsPanel);
	}

	static void BuildWorlds(Transform canvas)
	{
		Transform worlds = Ui("WorldPanel", canvas).transform;
		for (int w = 1; w <= 3; w++)
		{
			// World1Button to World3Button get ids 1 to 3 and no click listener, because AddButton
			// adds none for null; only world 1 gets the focus component.
			Button world = AddButton("World" + w + "Button", worlds, null, typeof(WorldButtonController));
			world.GetComponent<WorldButtonController>().worldId = w;
			if (w == 1)
			{
				world.gameObject.AddComponent<World1ButtonFocus>();
			}
		}
	}

	static void BuildAdventureLevels(Transform canvas)
	{
		GameObject levels = Ui("AdventureLevelSelection", canvas, typeof(AdventureLevelSelectionButtonInstantiater));
		AdventureLevelSelectionButtonInstantiater instantiater = levels.GetComponent<AdventureLevelSelectionButtonInstantiater>();
		// Both arrays have three slots indexed from 0, so slot w holds world w + 1: its levels
		// panel, and the grid panel nested inside that panel.
		instantiater.worldButtonMainPanels = new RectTransform[3];
		instantiater.worldButtonGridPanels = new RectTransform[3];
		for (int w = 0; w < 3; w++)
		{
			GameObject main = Ui("World" + (w + 1) + "LevelsPanel", levels.transform);
			instantiater.worldButtonMainPanels[w] = main.GetComponent<RectTransform>();
			instantiater.worldButtonGridPanels[w] = Ui("World" + (w + 1) + "Levels", main.transform).GetComponent<RectTransform>();
		}

		// The unlocked and locked level templates come from the same helper and differ only by the
		// extra Lock image; the boss pair below is built the same way, with a Lock added to the
		// locked one only.
		instantiater.adventureLevelUnlockedButton = LevelButtonTemplate(false);
		instantiater.adventureLevelLockedButton = LevelButtonTemplate(true);
		instantiater.bossUnlockedButton = Template("BossButton", null, typeof(Image), typeof(Button), typeof(AdventureBossLevelButtonController));
		instantiater.bossLockedButton = Template("BossButton", null, typeof(Image), typeof(Button), typeof(AdventureBossLevelButtonController));
		Template("Lock", instantiater.bossLockedButton.transform, typeof(Image));
	}

	/// <summary>
	/// The three villager images and the chest image start disabled, and the controller keeps
	/// references to them so they can be switched on later without a lookup; Number holds the level
	/// name.
	/// </summary>
	static GameObject LevelButtonTemplate(bool locked)
	{
		GameObject button = Template("LevelButton", null, typeof(Image), typeof(Button), typeof(AdventureLevelButtonController));
		AdventureLevelButtonController controller = button.GetComponent<AdventureLevelButtonController>();
		controller.redButton = new Image[3];
		for (int v = 0; v < 3; v++)
		{
			controller.redButton[v] = HiddenImage(Template("Villager_" + v, button.transform, typeof(Image)));
		}
		controller.chest = HiddenImage(Template("Chest", button.transform, typeof(Image)));
		controller.levelName = Template("Number", button.transform, typeof(Text)).GetComponent<Text>();
		if (locked)
		{
			Template("Lock", button.transform, typeof(Image));
		}
		return button;
	}

	static void BuildChallengeLevels(Transform canvas)
	{
		GameObject challenge = Ui("ChallengePanel", canvas, typeof(ChallangeLevelSelectionButtonInstantiater));
		ChallangeLevelSelectionButtonInstantiater instantiater = challenge.GetComponent<ChallangeLevelSelectionButtonInstantiater>();
		// The grid is a child of ChallengePanel, and the single button template below is handed to
		// the instantiater.
		instantiater.challangeButtonGridPanel = Ui("ChallengeLevels", challenge.transform).GetComponent<RectTransform>();

		GameObject button = Template("ChallengeButton", null, typeof(Image), typeof(Button), typeof(ChallangeLevelButtonsController));
		ChallangeLevelButtonsController controller = button.GetComponent<ChallangeLevelButtonsController>();
		controller.yellowButton = new Image[3];
		// Three stopwatch images, all disabled at first, are stored on the controller in order 0
		// to 2.
		for (int s = 0; s < 3; s++)
		{
			controller.yellowButton[s] = HiddenImage(Template("Stopwatch_" + s, button.transform, typeof(Image)));
		}
		instantiater.challangeLevelButton = button;

		// The warning panel shows a fixed message, plus a TargetValue text that starts empty and
		// is handed to the controller.
		GameObject warning = Ui("ChallengeWarningPanel", challenge.transform, typeof(Image), typeof(CanvasGroup), typeof(FadeCanvasGroup), typeof(ChallangeWarningPanelController));
		AddText("WarningText", warning.transform, "SAVE MORE VILLAGERS TO UNLOCK");
		warning.GetComponent<ChallangeWarningPanelController>().targetValueText = AddText("TargetValue", warning.transform, "");
	}

	static void BuildOptions(Transform canvas, GuiManagerMainMenu gui)
	{
		Transform options = Ui("OptionsPanel", canvas).transform;
		AddToggle("MusicToggle", options, gui.ToggleMusic, typeof(MusicToggleFocus));
		Toggle sfx = AddToggle("SfxToggle", options, gui.ToggleSfx, typeof(ResetGameAndSfxNavigation));
		AddButton("PrivacyPolicyButton", options, gui.CallPrivacyPolicyWebLink);
		Button facebook = AddButton("FacebookButton", options, gui.CallFacebookPage, typeof(SocialButtonNavigation));
		Button twitter = AddButton("TwitterButton", options, gui.CallTwitterPage, typeof(SocialButtonNavigation));
		AddButton("WebSiteButton", options, gui.CallWebPage);
		AddButton("CreditsButton", options, gui.CallCredtisPanel);
		Button reset = AddButton("ResetGameButton", options, gui.CallResetPanel, typeof(ResetGameAndSfxNavigation));
		AddButton("ConfigureControlsButton", options, gui.CallConfigureControlerPanel);
		// The four lines wire navigation both ways: sfx down goes to Facebook and reset down goes
		// to Twitter, and up from each social button returns to the control it came from.
		sfx.GetComponent<ResetGameAndSfxNavigation>().selectOnDown = facebook;
		reset.GetComponent<ResetGameAndSfxNavigation>().selectOnDown = twitter;
		facebook.GetComponent<SocialButtonNavigation>().selectOnUp = sfx;
		twitter.GetComponent<SocialButtonNavigation>().selectOnUp = reset;

		Transform credits = Ui("CreditsPanel", canvas).transform;
		AddText("CreditsText", credits, "CREDITS");
		AddButton("YoutubeButton", credits, gui.CallSoundtrackOnYoutube, typeof(YoutubeButtonFocus));

		Transform resetPanel = Ui("ResetPanel", canvas).transform;
		AddButton("ResetYesButton", resetPanel, gui.ResetGame, typeof(ResetGameYesButtonFocus));
		AddButton("ResetNoButton", resetPanel, gui.OnPressBackButton);
	}

	static void BuildConfigureControls(Transform canvas)
	{
		Transform configure = Ui("ConfigureControlsPanel", canvas).transform;

		// Movement and action pads sit at opposite bottom corners. Left and right lie at x = -120
		// and 120 and use Always. Fire, spell and jump lie at x = -200, 0 and 200 and use
		// OneFrame.
		GameObject movement = Ui("MovementButtonController", configure, -620, -340, 560, 280, typeof(Image), typeof(MovementButtonController));
		MovementButtonController movementController = movement.GetComponent<MovementButtonController>();
		movementController.leftButton = ControlButton("LeftButton", movement.transform, -120, 0, typeof(LeftDirectionButtonController), ButtonBase.ButtonPressType.Always);
		movementController.rightButton = ControlButton("RightButton", movement.transform, 120, 0, typeof(RightDirectionButtonController), ButtonBase.ButtonPressType.Always);

		GameObject action = Ui("ActionButtonController", configure, 600, -340, 640, 280, typeof(Image), typeof(ActionButtonController));
		ActionButtonController actionController = action.GetComponent<ActionButtonController>();
		actionController.fireButton = ControlButton("FireButton", action.transform, -200, 0, typeof(FireButtonController), ButtonBase.ButtonPressType.OneFrame);
		actionController.spellAttackButton = ControlButton("SpellAttackButton", action.transform, 0, 0, typeof(SpellAttackButtonController), ButtonBase.ButtonPressType.OneFrame);
		actionController.jumpButton = ControlButton("JumpButton", action.transform, 200, 0, typeof(JumpButtonController), ButtonBase.ButtonPressType.OneFrame);

		// Neither button gets a listener here; each carries its own controller component.
		AddButton("ConfirmButton", configure, null, typeof(ConfirmButtonController));
		AddButton("ResetControlsButton", configure, null, typeof(ResetButtonController));

		GameObject toggles = Ui("ControllerSelection", configure, typeof(ToggleGroup));
		ToggleGroup group = toggles.GetComponent<ToggleGroup>();
		// Both toggles carry a state component, but only the gamepad one sets useGamePad, so the
		// touch one keeps that component's default.
		Toggle touch = AddToggle("TouchToggle", toggles.transform, null, typeof(CanvasGroup), typeof(BluetoothGamepadOnOffToggleState), typeof(BlueToothGamepadButtonFocus));
		Toggle gamepad = AddToggle("GamepadToggle", toggles.transform, null, typeof(CanvasGroup), typeof(BluetoothGamepadOnOffToggleState));
		gamepad.GetComponent<BluetoothGamepadOnOffToggleState>().useGamePad = true;
		// AddToggle turns every toggle on, so the gamepad one is switched off here, leaving touch
		// as the only selected toggle once both join the group.
		gamepad.isOn = false;
		touch.group = group;
		gamepad.group = group;
	}

	/// <summary>
	/// controller must derive from ButtonBase, because GetComponent&lt;ButtonBase&gt; is used to
	/// set the image and press type; any other type leaves buttonBase null and throws. Every
	/// control button is 180 by 180.
	/// </summary>
	static GameObject ControlButton(string name, Transform parent, float x, float y, Type controller, ButtonBase.ButtonPressType pressType)
	{
		GameObject button = Ui(name, parent, x, y, 180, 180, typeof(Image), controller);
		button.layer = 13;
		ButtonBase buttonBase = button.GetComponent<ButtonBase>();
		buttonBase.visibleButtonImage = button.GetComponent<Image>();
		buttonBase.buttonPressType = pressType;
		return button;
	}

	static void BuildCards(Transform canvas)
	{
		// The grid and the big-card panel are children of CardsPanel; the loop fills the
		// instantiater's small and big card slots by index.
		GameObject cards = Ui("CardsPanel", canvas, typeof(CardInstantiater));
		CardInstantiater instantiater = cards.GetComponent<CardInstantiater>();
		instantiater.cardGridPanel = Ui("CardGrid", cards.transform).GetComponent<RectTransform>();
		instantiater.bigCardMainPanel = Ui("BigCardPanel", cards.transform, typeof(BigCardPanelController)).GetComponent<RectTransform>();

		for (int i = 0; i < 10; i++)
		{
			// The lambda captures this per-iteration copy; capturing i itself would give every
			// listener the loop's final value, 10.
			int cardId = i;
			GameObject small = Template("CardSmall_" + i, null, typeof(Image), typeof(Button));
			small.GetComponent<Button>().onClick.AddListener(() => UnitySingleton<GuiManagerMainMenu>.Instance.CallSelectedCard(cardId));
			instantiater.cardsSmall[i] = small;

			GameObject big = Template("CardBig_" + i, null, typeof(Image), typeof(CanvasGroup), typeof(CardBigController));
			CardBigController card = big.GetComponent<CardBigController>();
			card.cardID = i;
			// The price rises by 500 per card: card 0 costs 1500, card 9 costs 1500 + 4500 = 6000.
			// The Price text shows the same number.
			card.price = 1500 + 500 * i;
			card.abilitySaveKey = cardAbilities[i];
			Template("Price", big.transform, typeof(Text)).GetComponent<Text>().text = card.price.ToString();
			// CardBigController finds its buy button through this child's BuyButtonController, so
			// the child needs both a Button and BuyButtonController.
			Template("BuyButton_" + i, big.transform, typeof(Image), typeof(Button), typeof(BuyButtonController));
			instantiater.cardsBig[i] = big;
		}
	}

	#region Building
	/// <summary>
	/// Defaults to the origin and a 200 by 80 size.
	/// </summary>
	static GameObject Ui(string name, Transform parent, params Type[] components)
	{
		return Ui(name, parent, 0, 0, 200, 80, components);
	}

	/// <summary>
	/// The RectTransform is added at creation so Place can find it; the other components follow in
	/// the order given.
	/// </summary>
	static GameObject Ui(string name, Transform parent, float x, float y, float width, float height, params Type[] components)
	{
		GameObject made = Scenes.Make(name, parent, typeof(RectTransform));
		Place(made, x, y, width, height);
		foreach (Type component in components)
		{
			made.AddComponent(component);
		}
		return made;
	}

	/// <summary>
	/// Unlike Ui, the object comes from Engine.CreatePrefab and gets its RectTransform afterwards,
	/// with a default 160 by 160 size.
	/// </summary>
	static GameObject Template(string name, Transform parent, params Type[] components)
	{
		GameObject made = Engine.CreatePrefab(name, parent);
		made.AddComponent<RectTransform>();
		Place(made, 0, 0, 160, 160);
		foreach (Type component in components)
		{
			made.AddComponent(component);
		}
		return made;
	}

	static void Place(GameObject made, float x, float y, float width, float height)
	{
		RectTransform rect = made.GetComponent<RectTransform>();
		rect.anchoredPosition = new Vector2(x, y);
		rect.sizeDelta = new Vector2(width, height);
	}

	/// <summary>
	/// The image stays referenced but disabled, so it can be shown later without being found again.
	/// </summary>
	static Image HiddenImage(GameObject made)
	{
		Image image = made.GetComponent<Image>();
		image.enabled = false;
		return image;
	}

	/// <summary>
	/// Every button gets an Image and a Button, then the extra components in order; a null onClick
	/// leaves the button without a listener.
	/// </summary>
	static Button AddButton(string name, Transform parent, UnityAction onClick, params Type[] extra)
	{
		GameObject made = Ui(name, parent, typeof(Image), typeof(Button));
		foreach (Type component in extra)
		{
			made.AddComponent(component);
		}
		Button button = made.GetComponent<Button>();
		if (onClick != null)
		{
			button.onClick.AddListener(onClick);
		}
		return button;
	}

	/// <summary>
	/// Every toggle starts on; callers that need it off must set isOn afterwards.
	/// </summary>
	static Toggle AddToggle(string name, Transform parent, UnityAction<bool> onValueChanged, params Type[] extra)
	{
		GameObject made = Ui(name, parent, typeof(Image), typeof(Toggle));
		foreach (Type component in extra)
		{
			made.AddComponent(component);
		}
		Toggle toggle = made.GetComponent<Toggle>();
		toggle.isOn = true;
		if (onValueChanged != null)
		{
			toggle.onValueChanged.AddListener(onValueChanged);
		}
		return toggle;
	}

	/// <summary>
	/// The label's text is set after the extra components are added.
	/// </summary>
	static Text AddText(string name, Transform parent, string text, params Type[] extra)
	{
		GameObject made = Ui(name, parent, typeof(Text));
		foreach (Type component in extra)
		{
			made.AddComponent(component);
		}
		Text label = made.GetComponent<Text>();
		label.text = text;
		return label;
	}
	#endregion
}
