/*
 * Builds the shared in-game HUD from prefab fields at runtime and serves as the base that the
 * level-specific instantiaters extend. Awake creates an event system, then a main canvas under a
 * "UI" root object with its own UI camera. It then adds the top panel, on-screen controllers,
 * black panel, pause menu and control configuration panel, all under that canvas, and Start adds
 * the fade-to-black panel last. The canvas is kept in currentCanvas, which subclasses use after
 * calling base.Awake. GameManager's levelPrefixName and levelID decide which top-panel icons
 * appear.
 */
using UnityEngine;
using UnityEngine.UI;

public class IngameUIElementsInstantiater : MonoBehaviour
{
    #region Variables

    [Separator("Event System")]
    public GameObject eventSystem;

    [Separator("Main Canvas")]
    public GameObject mainCanvas;
    public GameObject uiCamera;

    [Separator("Top Panel")]
    public GameObject topPanel;
    public GameObject lifeIcons;
    public GameObject manaIcons;
    public GameObject keyIcon;
    public GameObject villagerIcons;
    public GameObject chestIcon;
    public GameObject coinInfo;
    public GameObject sackInfo;
    public GameObject stopwatchPanel;
    public GameObject pauseButton;

    [Separator("Black Panel")]
    public GameObject blackPanel;

    [Separator("Pause Menu Elements")]
    public GameObject pauseMenuPanel;
    public GameObject pauseMenuLevelName;
    public GameObject pauseMenuResumeButton;
    public GameObject pauseMenuRestartButton;
    public GameObject pauseMenuQuitButton;
    public GameObject pauseMenuConfigureControlButton;

    [Separator("Controllers")]
    public GameObject movementButtonController;
    public GameObject actionButtonController;

    [Separator("Configure Controllers")]
    public GameObject bluetoothControllerSelectionButton;
    public GameObject onScreenControllerSelectionButton;
    public GameObject controllerSelectionToggleGroup;
    public GameObject configureControlPanel;
    public GameObject confirmButton;
    public GameObject resetButton;
    public GameObject androidJoystickImage;

    [Separator("Fade to Black Panel")]
    public GameObject fadeToBlackPanel;

    #endregion

    #region Properties

    /// <summary>
    /// Set only by InstantiateMainCanvas. It stays null until Awake has run, so anything that
    /// parents to it must come after that.
    /// </summary>
    public Canvas currentCanvas { get; private set; }

    /// <summary>
    /// Cached root transform; once it is set, later reads skip the scene search.
    /// </summary>
    private Transform _uiRoot;

    public Transform uiRoot
    {
        get
        {
            // A tagged object is reused only if its name is also "UI". Otherwise a new empty
            // object named "UI" is created on layer 5, Unity's built-in UI layer.
            if (_uiRoot == null)
            {
                GameObject uiRootObject = GameObject.FindGameObjectWithTag("UI");
                if (uiRootObject == null || uiRootObject.name != "UI")
                {
                    uiRootObject = new GameObject("UI");
                    uiRootObject.layer = 5;
                }
                _uiRoot = uiRootObject.transform;
            }
            return _uiRoot;
        }
    }

    #endregion

    #region Methods

    public virtual void Awake()
    {
        // InstantiateMainCanvas must come before the other panel methods because they parent to
        // currentCanvas. The remaining order sets sibling order under the canvas, so the pause
        // menu and configure panel render above the HUD and black panel.
        InstantiateEventSystem();

        InstantiateMainCanvas();
        InstantiateTopPanel();
        InstantiateControllers();
        InstantiateBlackPanel();
        InstantiatePauseMenu();

        InstantiateConfigureControlsPanel();
    }

    public virtual void Start()
    {
        // Created in Start rather than Awake, so it is added after subclass Awake panels as well.
        // It is then the last canvas child and draws over all of them.
        InstantiateFadeToBlackPanel();
    }

    private void InstantiateEventSystem()
    {
        Instantiate(eventSystem);
    }

    private void InstantiateMainCanvas()
    {
        // worldPositionStays false keeps the prefab's local position, rotation and scale under
        // uiRoot.
        GameObject target = Instantiate(mainCanvas, uiRoot, false);
        currentCanvas = target.GetComponent<Canvas>();

        // The canvas renders through the separately instantiated UI camera, whose Camera component
        // becomes worldCamera.
        currentCanvas.worldCamera = InstantiateUICamera();
    }

    private void InstantiateTopPanel()
    {
        GameObject target = Instantiate(topPanel, currentCanvas.transform, false);

        Instantiate(lifeIcons, target.transform, false);
        Instantiate(manaIcons, target.transform, false);

        string levelPrefixname = UnitySingleton<GameManager>.Instance.levelPrefixName;

        // && binds tighter than ||, so this reads as (BossLevel with levelID 3) or (not
        // TimeLevel). Any BossLevel already passes the second clause, so the key icon is added for
        // every prefix except "TimeLevel". For example, BossLevel with levelID 1 still gets it.
        if (levelPrefixname == "BossLevel" && UnitySingleton<GameManager>.Instance.levelID == 3 || levelPrefixname != "TimeLevel")
        {
            Instantiate(keyIcon, target.transform, false);
        }

        // Villager and chest icons are added only for the prefixes "World1", "World2" and
        // "World3".
        if (levelPrefixname == "World1" || levelPrefixname == "World2" || levelPrefixname == "World3")
        {
            Instantiate(villagerIcons, target.transform, false);
            Instantiate(chestIcon, target.transform, false);
        }

        // TimeLevel swaps coin info for a sack counter and stopwatch; every other prefix gets coin
        // info.
        if (levelPrefixname != "TimeLevel")
        {
            Instantiate(coinInfo, target.transform, false);
        }

        if (levelPrefixname == "TimeLevel")
        {
            Instantiate(sackInfo, target.transform, false);
            Instantiate(stopwatchPanel, target.transform, false);
        }

        // Added last, so the pause button is the top panel's final child.
        Instantiate(pauseButton, target.transform, false);
    }

    private void InstantiatePauseMenu()
    {
        GameObject target = Instantiate(pauseMenuPanel, currentCanvas.transform, false);

        Instantiate(pauseMenuLevelName, target.transform, false);

        GameObject resumeTarget = Instantiate(pauseMenuResumeButton, target.transform, false);
        GameObject restartTarget = Instantiate(pauseMenuRestartButton, target.transform, false);
        GameObject quitTarget = Instantiate(pauseMenuQuitButton, target.transform, false);
        GameObject configureControlTarget = Instantiate(pauseMenuConfigureControlButton, target.transform, false);

        // set pause menu buttons navigation

        Selectable resumeTargetSelectable = resumeTarget.GetComponent<Selectable>();
        Selectable restartTargetSelectable = restartTarget.GetComponent<Selectable>();
        Selectable quitTargetSelectable = quitTarget.GetComponent<Selectable>();
        Selectable configureControlTargetSelectable = configureControlTarget.GetComponent<Selectable>();

        // Navigation is a struct, so each button's value is copied, edited and assigned back;
        // editing the copy alone would leave the button unchanged. The links form a vertical
        // chain: resume, restart, quit, configure. Resume's up and configure's down keep their
        // prefab values. Unity follows selectOnUp and selectOnDown only in Explicit mode, which
        // this code leaves as the prefab set it.
        UnityEngine.UI.Navigation resumeTargetNav = resumeTargetSelectable.navigation;
        resumeTargetNav.selectOnDown = restartTargetSelectable;
        resumeTargetSelectable.navigation = resumeTargetNav;

        UnityEngine.UI.Navigation restartTargetNav = restartTargetSelectable.navigation;
        restartTargetNav.selectOnDown = quitTargetSelectable;
        restartTargetNav.selectOnUp = resumeTargetSelectable;
        restartTargetSelectable.navigation = restartTargetNav;

        UnityEngine.UI.Navigation quitTargetNav = quitTargetSelectable.navigation;
        quitTargetNav.selectOnDown = configureControlTargetSelectable;
        quitTargetNav.selectOnUp = restartTargetSelectable;
        quitTargetSelectable.navigation = quitTargetNav;

        UnityEngine.UI.Navigation configureControlTargetNav = configureControlTargetSelectable.navigation;
        configureControlTargetNav.selectOnUp = quitTargetSelectable;
        configureControlTargetSelectable.navigation = configureControlTargetNav;
    }

    private void InstantiateControllers()
    {
        Instantiate(movementButtonController, currentCanvas.transform, false);
        Instantiate(actionButtonController, currentCanvas.transform, false);
    }

    private void InstantiateBlackPanel()
    {
        Instantiate(blackPanel, currentCanvas.transform, false);
    }

    private void InstantiateConfigureControlsPanel()
    {
        GameObject target = Instantiate(configureControlPanel, currentCanvas.transform, false);

        GameObject bluetoothControllerSelectionTarget = Instantiate(bluetoothControllerSelectionButton, target.transform, false);
        GameObject onScreenControllerSelectiontarget = Instantiate(onScreenControllerSelectionButton, target.transform, false);
        GameObject controllerSelectionTargetToggleGroup = Instantiate(controllerSelectionToggleGroup, target.transform, false);
        // Both toggles are put into this one ToggleGroup, so at most one of the two controller
        // choices can be on at a time.
        ToggleGroup controllerSelectionToggleGroupComponent = controllerSelectionTargetToggleGroup.GetComponent<ToggleGroup>();

        bluetoothControllerSelectionTarget.GetComponent<Toggle>().group = controllerSelectionToggleGroupComponent;
        onScreenControllerSelectiontarget.GetComponent<Toggle>().group = controllerSelectionToggleGroupComponent;

        Instantiate(confirmButton, target.transform, false);
        Instantiate(resetButton, target.transform, false);
        Instantiate(androidJoystickImage, target.transform, false);
    }

    private void InstantiateFadeToBlackPanel()
    {
        Instantiate(fadeToBlackPanel, currentCanvas.transform, false);
    }

    private Camera InstantiateUICamera()
    {
        // The camera is placed under uiRoot beside the canvas, not inside it.
        GameObject target = Instantiate(uiCamera, uiRoot, false);
        return target.GetComponent<Camera>();
    }

    #endregion
}
