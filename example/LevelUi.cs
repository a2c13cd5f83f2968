// The in-level HUD prefabs an IngameUIElementsInstantiater holds in a level scene, as blank placeholder UI.
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Fills every field of a level's UI instantiater with placeholder UI objects. The shared HUD is
/// built first, then the extra pieces for the adventure, challenge or boss subtype.
/// </summary>
public static class LevelUi
{
	/// <summary>
	/// Every object comes from Engine.CreatePrefab. Objects are roots unless a parent is passed, so
	/// most HUD pieces are not under Canvas. Positions and sizes are RectTransform anchored
	/// positions and size deltas.
	/// </summary>
	public static void Fill(IngameUIElementsInstantiater ui)
	{
		ui.eventSystem = Node("EventSystem", null, typeof(EventSystem));
		ui.mainCanvas = Rect("Canvas", null, 960, 540, 1920, 1080, typeof(Canvas), typeof(GraphicRaycaster));
		ui.uiCamera = Node("UICamera", null, typeof(Camera));

		ui.topPanel = Rect("TopPanel", null, 0, 480, 1920, 120);
		ui.lifeIcons = LifeIcons();
		ui.manaIcons = ManaIcons();
		ui.keyIcon = Rect("KeyIcon", null, -480, 0, 60, 60, typeof(Image), typeof(KeyIconVisibilityController));
		// The key icon's controller is pointed at the Image on the same object.
		ui.keyIcon.GetComponent<KeyIconVisibilityController>().keyIcon = ui.keyIcon.GetComponent<Image>();
		ui.villagerIcons = VillagerIcons();
		ui.chestIcon = Rect("ChestIcon", null, 0, 0, 60, 60, typeof(ChestIconVisibilityController));
		ChestIconVisibilityController chest = ui.chestIcon.GetComponent<ChestIconVisibilityController>();
		// Both chest images are children of ChestIcon at the same spot, x 0.
		chest.chestIconEmpty = Icon("ChestEmpty", ui.chestIcon, 0);
		chest.chestIconFull = Icon("ChestFull", ui.chestIcon, 0);
		// Each counter is a 200×60 Image with a child Text at x 60; the controller component goes
		// on that Text.
		ui.coinInfo = Counter("CoinInfo", "CoinText", 240, typeof(CoinTextController));
		ui.sackInfo = Counter("SackInfo", "SackText", 240, typeof(SackCounterController));
		ui.stopwatchPanel = Counter("StopwatchPanel", "StopwatchText", 480, typeof(ChallangeModeTimeCounterController));
		ui.pauseButton = Button("PauseButton", 880, 0, typeof(PauseButtonController));

		ui.blackPanel = Fading("BlackPanel", 0, 0, 1920, 1080, typeof(Image), typeof(BlackPanelController));

		ui.pauseMenuPanel = Rect("PauseMenu", null, 0, 0, 1920, 1080, typeof(CanvasGroup), typeof(PauseMenuPanelController));
		// Label returns the Text, while the field holds its GameObject.
		ui.pauseMenuLevelName = Label("PauseLevelName", null, 0, 300, typeof(LevelNameTextController)).gameObject;
		ui.pauseMenuResumeButton = Button("ResumeButton", 0, 120, typeof(ResumeButtonController), typeof(PauseMenuResumeButtonFocus));
		ui.pauseMenuRestartButton = Button("RestartButton", 0, 0, typeof(RestartButtonController));
		ui.pauseMenuQuitButton = Button("QuitButton", 0, -120, typeof(QuitButtonController));
		ui.pauseMenuConfigureControlButton = Button("ConfigureButton", 0, -240, typeof(PauseMenuConfigureButtonsController));

		ui.movementButtonController = Controls("MovementControls", -660, typeof(MovementButtonController));
		MovementButtonController movement = ui.movementButtonController.GetComponent<MovementButtonController>();
		// The movement buttons use ButtonPressType.Always, while the action buttons below use
		// OneFrame. Each button's position is relative to its controls panel.
		movement.leftButton = ControlButton("LeftButton", movement.gameObject, -140, 0, typeof(LeftDirectionButtonController), ButtonBase.ButtonPressType.Always);
		movement.rightButton = ControlButton("RightButton", movement.gameObject, 140, 0, typeof(RightDirectionButtonController), ButtonBase.ButtonPressType.Always);
		ui.actionButtonController = Controls("ActionControls", 660, typeof(ActionButtonController));
		ActionButtonController action = ui.actionButtonController.GetComponent<ActionButtonController>();
		action.jumpButton = ControlButton("JumpButton", action.gameObject, 180, -60, typeof(JumpButtonController), ButtonBase.ButtonPressType.OneFrame);
		action.fireButton = ControlButton("FireButton", action.gameObject, -20, -60, typeof(FireButtonController), ButtonBase.ButtonPressType.OneFrame);
		action.spellAttackButton = ControlButton("SpellButton", action.gameObject, 80, 120, typeof(SpellAttackButtonController), ButtonBase.ButtonPressType.OneFrame);

		ui.configureControlPanel = Rect("ConfigurePanel", null, 0, 0, 1920, 1080, typeof(CanvasGroup), typeof(PauseMenuConfigureControllerPanelController));
		// The gamepad toggle at x -200 is marked useGamePad true, and the touch toggle at x 200 is
		// marked false.
		ui.bluetoothControllerSelectionButton = ControllerToggle("GamepadToggle", -200, true);
		ui.onScreenControllerSelectionButton = ControllerToggle("TouchToggle", 200, false);
		ui.controllerSelectionToggleGroup = Node("ControllerToggleGroup", null, typeof(ToggleGroup));
		ui.confirmButton = Button("ConfirmButton", -160, 0, typeof(ConfirmButtonController));
		ui.resetButton = Button("ResetButton", 160, 0, typeof(ResetButtonController));
		ui.androidJoystickImage = Rect("JoystickImage", null, 0, 150, 200, 120, typeof(Image));

		// Starts fully transparent and not blocking raycasts. Commands treats an enabled
		// CanvasGroup like this as hiding the panel, so clicking it reports it as hidden.
		ui.fadeToBlackPanel = Rect("FadeToBlackPanel", null, 0, 0, 1920, 1080, typeof(Image), typeof(CanvasGroup));
		ui.fadeToBlackPanel.GetComponent<CanvasGroup>().alpha = 0;
		ui.fadeToBlackPanel.GetComponent<CanvasGroup>().blocksRaycasts = false;

		AdventureLevelUIElementInstantiater adventure = ui as AdventureLevelUIElementInstantiater;
		if (adventure != null)
		{
			adventure.savedPanel = Fading("SavedPanel", 0, 200, 600, 120, typeof(Image), typeof(SavedPanelController));
			adventure.scorePanel = Fading("ScorePanel", 0, 0, 1200, 800, typeof(ScorePanelController));
			adventure.scoreBackground = Rect("ScoreBackground", null, 0, 0, 1200, 800, typeof(Image));
			// Panels for ids 0, 1 and 2 sit at x -300, -100 and 100.
			adventure.villagerPanels = new GameObject[] { VillagerPanel(0), VillagerPanel(1), VillagerPanel(2) };
			adventure.chestPanel = Rect("ChestPanel", null, 300, 0, 120, 120, typeof(ChestPanelController));
			ChestPanelController chestPanel = adventure.chestPanel.GetComponent<ChestPanelController>();
			chestPanel.chestIcon = Icon("ScoreChestIcon", adventure.chestPanel, 0);
			chestPanel.questionmarkIcon = Icon("ScoreChestQuestionMark", adventure.chestPanel, 0);
			adventure.levelNamePanel = Label("ScoreLevelName", null, 0, 330, typeof(ScoreLevelNameController)).gameObject;
			adventure.coinsPanel = Fading("CoinsPanel", 0, -200, 400, 100, typeof(ConisPanelController));
			Label("TotalCoinText", adventure.coinsPanel, 0, 0, typeof(TotalCoinTextController));
			// The three buttons are written straight into the instantiater's fields through the
			// out parameters; the panel is returned.
			adventure.scoreMenuButtonPanel = ScoreButtons(out adventure.scoreMenuHomeButton, out adventure.scoreMenuRestartButton, out adventure.scoreMenunextlevelButton);
			adventure.cardInformationPanel = Fading("CardHintPanel", 0, 0, 1000, 600, typeof(Image), typeof(Button), typeof(IngameCardInformationPanelController));
			adventure.ingameScoreManager = Node("IngameScoreManager", null, typeof(IngameScoremanager));
		}

		ChallangeLevelUIElementInstantiater challenge = ui as ChallangeLevelUIElementInstantiater;
		if (challenge != null)
		{
			challenge.scorePanel = Fading("ScorePanel", 0, 0, 1200, 800, typeof(ScorePanelController));
			challenge.scoreBackground = Rect("ScoreBackground", null, 0, 0, 1200, 800, typeof(Image));
			Label("CurrentTimeText", challenge.scoreBackground, 0, 100, typeof(ChallangeLevelCurrentTime));
			Label("BestTimeText", challenge.scoreBackground, 0, 0, typeof(ChallangeLevelBestTime));
			// Stopwatch panels for ids 0, 1 and 2 sit at x -200, 0 and 200, y -150.
			challenge.stopwatchPanels = new GameObject[] { StopwatchPanel(0), StopwatchPanel(1), StopwatchPanel(2) };
			challenge.scoreMenuButtonPanel = ScoreButtons(out challenge.scoreMenuHomeButton, out challenge.scoreMenuRestartButton, out challenge.scoreMenunextlevelButton);
			challenge.challangeInformationPanel = Fading("ChallengeHintPanel", 0, 0, 1000, 600, typeof(Image), typeof(ChallangeInformationPanelController));
			challenge.timeOutPanel = Fading("TimeOutPanel", 0, 0, 1000, 300, typeof(Image), typeof(TimeoutPanelController));
			challenge.ingameChallangeScoreManager = Node("ChallengeScoreManager", null, typeof(ChallangeScoremanager));
		}

		BossLevelUIElementInstantiater boss = ui as BossLevelUIElementInstantiater;
		if (boss != null)
		{
			boss.bossHealthBar = Rect("BossHealthBar", null, 0, 360, 800, 40, typeof(Image), typeof(BossHealthbarController));
			// The red bar is a child with the same 800×40 size as the bar.
			boss.bossHealthBar.GetComponent<BossHealthbarController>().redBar = Rect("BossRedBar", boss.bossHealthBar, 0, 0, 800, 40, typeof(Image)).GetComponent<RectTransform>();
			boss.bossDefeatPanel = Fading("BossDefeatPanel", 0, 100, 1000, 200, typeof(BossDefeatPanelController));
			boss.bossDefeatPanel.GetComponent<BossDefeatPanelController>().defeatText = Label("BossDefeatText", boss.bossDefeatPanel, 0, 0);
			boss.bossNamePanel = Fading("BossNamePanel", 0, 100, 1000, 200, typeof(BossNamePanelController));
			boss.bossNamePanel.GetComponent<BossNamePanelController>().bossName = Label("BossNameText", boss.bossNamePanel, 0, 0);
		}
	}

	/// <summary>
	/// Adds the components in the given order and returns the same node, so calls can be chained.
	/// </summary>
	static GameObject Add(GameObject node, Type[] components)
	{
		foreach (Type component in components)
		{
			node.AddComponent(component);
		}
		return node;
	}

	static GameObject Node(string name, GameObject parent, params Type[] components)
	{
		return Add(Engine.CreatePrefab(name, parent == null ? null : parent.transform), components);
	}

	/// <summary>
	/// The RectTransform is added and positioned before the other components are added.
	/// </summary>
	static GameObject Rect(string name, GameObject parent, float x, float y, float width, float height, params Type[] components)
	{
		GameObject node = Node(name, parent, typeof(RectTransform));
		RectTransform rect = node.GetComponent<RectTransform>();
		rect.anchoredPosition = new Vector2(x, y);
		rect.sizeDelta = new Vector2(width, height);
		return Add(node, components);
	}

	/// <summary>
	/// A root rectangle with CanvasGroup and FadeCanvasGroup, followed by the extra components.
	/// </summary>
	static GameObject Fading(string name, float x, float y, float width, float height, params Type[] components)
	{
		return Add(Rect(name, null, x, y, width, height, typeof(CanvasGroup), typeof(FadeCanvasGroup)), components);
	}

	/// <summary>
	/// A root 300×100 rectangle with an Image and a Button.
	/// </summary>
	static GameObject Button(string name, float x, float y, params Type[] components)
	{
		return Add(Rect(name, null, x, y, 300, 100, typeof(Image), typeof(Button)), components);
	}

	/// <summary>
	/// A 400×80 rectangle with a Text, which is returned.
	/// </summary>
	static Text Label(string name, GameObject parent, float x, float y, params Type[] components)
	{
		return Add(Rect(name, parent, x, y, 400, 80, typeof(Text)), components).GetComponent<Text>();
	}

	static Image Icon(string name, GameObject parent, float x)
	{
		return Rect(name, parent, x, 0, 50, 50, typeof(Image)).GetComponent<Image>();
	}

	/// <summary>
	/// Names icons name_1 to name_n and spaces them 60 apart starting at x. Three Life icons from
	/// -90 sit at -90, -30 and 30.
	/// </summary>
	static Image[] Icons(string name, GameObject parent, int count, float x)
	{
		Image[] icons = new Image[count];
		for (int i = 0; i < count; i++)
		{
			icons[i] = Icon(name + "_" + (i + 1), parent, x + 60 * i);
		}
		return icons;
	}

	static GameObject Counter(string name, string textName, float x, Type controller)
	{
		GameObject info = Rect(name, null, x, 0, 200, 60, typeof(Image));
		Label(textName, info, 60, 0, controller);
		return info;
	}

	static GameObject LifeIcons()
	{
		GameObject icons = Rect("LifeIcons", null, -840, 0, 240, 60, typeof(LifeIconVisibilityController));
		LifeIconVisibilityController controller = icons.GetComponent<LifeIconVisibilityController>();
		controller.lifeIcons = Icons("Life", icons, 3, -90);
		controller.extraOneTimeLifeIcon = Icon("ExtraLife", icons, 90);
		return icons;
	}

	static GameObject ManaIcons()
	{
		GameObject icons = Rect("ManaIcons", null, -640, 0, 240, 60, typeof(ManaIconVisibilityController));
		ManaIconVisibilityController controller = icons.GetComponent<ManaIconVisibilityController>();
		controller.manaIcons = Icons("Mana", icons, 4, -90);
		controller.extraManaEmptyIcon = Icon("ExtraManaEmpty", icons, 90);
		return icons;
	}

	static GameObject VillagerIcons()
	{
		GameObject icons = Rect("VillagerIcons", null, -240, 0, 200, 60, typeof(VillagersIconVisiblityController));
		VillagersIconVisiblityController controller = icons.GetComponent<VillagersIconVisiblityController>();
		controller.cageIcons = Icons("Cage", icons, 3, -60);
		controller.villagersIcons = Icons("Villager", icons, 3, -60);
		return icons;
	}

	/// <summary>
	/// Controls panels sit at y -340 and are 600×400.
	/// </summary>
	static GameObject Controls(string name, float x, Type controller)
	{
		return Rect(name, null, x, -340, 600, 400, typeof(Image), controller);
	}

	/// <summary>
	/// The controller type must derive from ButtonBase, because GetComponent&lt;ButtonBase&gt; must
	/// find it to set the press type and image. Each button goes on layer 13, and its visible image
	/// is its own Image.
	/// </summary>
	static GameObject ControlButton(string name, GameObject parent, float x, float y, Type type, ButtonBase.ButtonPressType pressType)
	{
		GameObject button = Rect(name, parent, x, y, 160, 160, typeof(Image), type);
		button.layer = 13;
		ButtonBase buttonBase = button.GetComponent<ButtonBase>();
		buttonBase.buttonPressType = pressType;
		buttonBase.visibleButtonImage = button.GetComponent<Image>();
		return button;
	}

	static GameObject ControllerToggle(string name, float x, bool useGamePad)
	{
		GameObject toggle = Rect(name, null, x, 300, 300, 100, typeof(Image), typeof(CanvasGroup), typeof(Toggle), typeof(BluetoothGamepadOnOffToggleState));
		toggle.GetComponent<BluetoothGamepadOnOffToggleState>().useGamePad = useGamePad;
		return toggle;
	}

	/// <summary>
	/// The panel sits at x -300 + 200 × id, so ids 0, 1 and 2 give -300, -100 and 100. Its icons,
	/// name label and spawn point are children of the panel.
	/// </summary>
	static GameObject VillagerPanel(int id)
	{
		GameObject panel = Rect("VillagerPanel_" + id, null, -300 + 200 * id, 100, 180, 240, typeof(VillagerPanelController));
		VillagerPanelController controller = panel.GetComponent<VillagerPanelController>();
		controller.villagerId = id;
		controller.redPointIcon = Icon("RedPoint_" + id, panel, -40);
		controller.questionmarkIcon = Icon("QuestionMark_" + id, panel, 40);
		controller.villagerName = Label("VillagerName_" + id, panel, 0, -100);
		controller.villagerSpawnPoint = Rect("VillagerSpawn_" + id, panel, 0, 0, 100, 100).GetComponent<RectTransform>();
		return panel;
	}

	static GameObject StopwatchPanel(int id)
	{
		GameObject panel = Rect("Stopwatch_" + id, null, -200 + 200 * id, -150, 120, 120, typeof(StopwatchPanelController));
		StopwatchPanelController controller = panel.GetComponent<StopwatchPanelController>();
		controller.id = id;
		controller.stopwatchIcon = Icon("StopwatchIcon_" + id, panel, 0);
		return panel;
	}

	/// <summary>
	/// The three buttons are created as roots, not under the returned panel, at x -320, 0 and 320.
	/// </summary>
	static GameObject ScoreButtons(out GameObject home, out GameObject restart, out GameObject next)
	{
		GameObject panel = Rect("ScoreButtons", null, 0, -400, 1000, 120, typeof(CanvasGroup), typeof(FadeCanvasGroup), typeof(MoveRectTransform), typeof(ScoreMenuButtonsPanelController));
		home = Button("HomeButton", -320, 0, typeof(QuitButtonController));
		restart = Button("ScoreRestartButton", 0, 0, typeof(RestartButtonController));
		next = Button("NextLevelButton", 320, 0, typeof(NextLevelButtonController));
		return panel;
	}
}
