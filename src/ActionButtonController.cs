/*
 * Lets one touch area drive the jump, fire and spell attack buttons and, while configuration mode
 * is on, lets the player drag them to new places. Each press goes through GetClosestButtonObject
 * to the nearest of the three buttons. That button's ButtonBase is pressed and the button is
 * remembered in _lastActiveObject, and any release or drag end releases all three. Awake records
 * each button's snapped scene position as its default before Start moves it to any saved position.
 * Leaving configuration then stores or deletes each button's save key by comparing against those
 * defaults.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class ActionButtonController : ButtonControllerBase, IPointerDownHandler, IPointerUpHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    /// <summary>
    /// Save keys for each button's Vector2 position; OnResetButtons also deletes the same names
    /// with X and Y suffixes.
    /// </summary>
    private const string jumpButtonSaveName = "JumpButtonSavedPosition";
    private const string fireButtonSaveName = "FireButtonSavedPosition";
    private const string spellAttackButtonSaveName = "SpellAttackButtonSavedPosition";

    public GameObject jumpButton;
    public GameObject fireButton;
    public GameObject spellAttackButton;

    /// <summary>
    /// Button picked by the last matching press, and the one a configuration-mode drag moves; it is
    /// set to null on release.
    /// </summary>
    private GameObject _lastActiveObject;

    private ButtonBase _jumpButtonBase;
    private ButtonBase _fireButtonBase;
    private ButtonBase _spellAttackButtonBase;

    private RectTransform _jumpButtonRectTransform;
    private RectTransform _fireButtonRectTransform;
    private RectTransform _spellAttackButtonRectTransform;

    /// <summary>
    /// Taken in Awake, after snapping and before Start applies any saved position, so these hold
    /// the layout's own positions that OnExitConfigure compares with and OnResetButtons restores.
    /// </summary>
    private Vector2 _jumpButtonDefaultPosition;
    private Vector2 _fireButtonDefaultPosition;
    private Vector2 _spellAttackButtonDefaultPosition;

    public override void Awake()
    {
        base.Awake();

        _jumpButtonBase = jumpButton.GetComponent<ButtonBase>();
        _fireButtonBase = fireButton.GetComponent<ButtonBase>();
        _spellAttackButtonBase = spellAttackButton.GetComponent<ButtonBase>();

        _jumpButtonRectTransform = jumpButton.GetComponent<RectTransform>();
        _fireButtonRectTransform = fireButton.GetComponent<RectTransform>();
        _spellAttackButtonRectTransform = spellAttackButton.GetComponent<RectTransform>();

        // Snapping before reading the defaults puts them on the same 20-unit grid that DragObject
        // uses, so dragging a button back to its cell gives exactly the default and the comparison
        // on exit sees it as unchanged.
        FixButtonPositionSnap(jumpButton);
        FixButtonPositionSnap(fireButton);
        FixButtonPositionSnap(spellAttackButton);

        _jumpButtonDefaultPosition = _jumpButtonRectTransform.anchoredPosition;
        _fireButtonDefaultPosition = _fireButtonRectTransform.anchoredPosition;
        _spellAttackButtonDefaultPosition = _spellAttackButtonRectTransform.anchoredPosition;
    }

    private void Start()
    {
        // A button with no saved key keeps its scene position; the snap afterwards returns a
        // loaded value to the grid.
        SetSavedPosition(jumpButton, jumpButtonSaveName);
        FixButtonPositionSnap(jumpButton);

        SetSavedPosition(fireButton, fireButtonSaveName);
        FixButtonPositionSnap(fireButton);

        SetSavedPosition(spellAttackButton, spellAttackButtonSaveName);
        FixButtonPositionSnap(spellAttackButton);
    }

    /// <summary>
    /// A position is written only when it differs from the default; a button on its default keeps no
    /// key and follows later changes to the default layout.
    /// </summary>
    public override void OnExitConfigure()
    {
        base.OnExitConfigure();

        if (_jumpButtonRectTransform.anchoredPosition != _jumpButtonDefaultPosition)
        {
            SaveData.SetVector2(jumpButtonSaveName, jumpButton.GetComponent<RectTransform>().anchoredPosition);
        }
        else
        {
            SaveData.DeleteKey(jumpButtonSaveName);
        }

        if (_fireButtonRectTransform.anchoredPosition != _fireButtonDefaultPosition)
        {
            SaveData.SetVector2(fireButtonSaveName, fireButton.GetComponent<RectTransform>().anchoredPosition);
        }
        else
        {
            SaveData.DeleteKey(fireButtonSaveName);
        }

        if (_spellAttackButtonRectTransform.anchoredPosition != _spellAttackButtonDefaultPosition)
        {
            SaveData.SetVector2(spellAttackButtonSaveName, spellAttackButton.GetComponent<RectTransform>().anchoredPosition);
        }
        else
        {
            SaveData.DeleteKey(spellAttackButtonSaveName);
        }
    }

    /// <summary>
    /// Runs on the reset-configuration event and works on each button in turn: it deletes every
    /// key, restores the Awake default and snaps it. The next OnExitConfigure therefore finds the
    /// button at its default and writes no key.
    /// </summary>
    public override void OnResetButtons()
    {
        base.OnResetButtons();

        SaveData.DeleteKey(jumpButtonSaveName);
        SaveData.DeleteKey("JumpButtonSavedPositionX");
        SaveData.DeleteKey("JumpButtonSavedPositionY");
        jumpButton.GetComponent<RectTransform>().anchoredPosition = _jumpButtonDefaultPosition;
        FixButtonPositionSnap(jumpButton);

        SaveData.DeleteKey(fireButtonSaveName);
        SaveData.DeleteKey("FireButtonSavedPositionX");
        SaveData.DeleteKey("FireButtonSavedPositionY");
        fireButton.GetComponent<RectTransform>().anchoredPosition = _fireButtonDefaultPosition;
        FixButtonPositionSnap(fireButton);

        SaveData.DeleteKey(spellAttackButtonSaveName);
        SaveData.DeleteKey("SpellAttackButtonSavedPositionX");
        SaveData.DeleteKey("SpellAttackButtonSavedPositionY");
        spellAttackButton.GetComponent<RectTransform>().anchoredPosition = _spellAttackButtonDefaultPosition;
        FixButtonPositionSnap(spellAttackButton);
    }

    /// <summary>
    /// If the pointer hits none of the three buttons, nothing is pressed and _lastActiveObject
    /// keeps whatever value it had.
    /// </summary>
    private void SendPressEvents(PointerEventData eventData)
    {
        GameObject closestGameObject = GetClosestButtonObject(eventData);

        if (closestGameObject == jumpButton)
        {
            _lastActiveObject = jumpButton;
            _jumpButtonBase.OnPressButton();
        }
        else if (closestGameObject == fireButton)
        {
            _lastActiveObject = fireButton;
            _fireButtonBase.OnPressButton();
        }
        else if (closestGameObject == spellAttackButton)
        {
            _lastActiveObject = spellAttackButton;
            _spellAttackButtonBase.OnPressButton();
        }
    }

    /// <summary>
    /// Releases all three instead of only the pressed one, and clears isDragging so the next drag
    /// records a fresh offset.
    /// </summary>
    private void SendReleaseEvents()
    {
        _jumpButtonBase.OnReleaseButton();
        _fireButtonBase.OnReleaseButton();
        _spellAttackButtonBase.OnReleaseButton();

        isDragging = false;
        _lastActiveObject = null;
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        SendPressEvents(eventData);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        SendReleaseEvents();
    }

    /// <summary>
    /// Drag handlers act only in configuration mode; during play a press comes from OnPointerDown
    /// and ends at OnPointerUp.
    /// </summary>
    public void OnBeginDrag(PointerEventData eventData)
    {
        if (isDraggableModeOn)
        {
            SendPressEvents(eventData);
            if (_lastActiveObject != null)
            {
                PrepareObjectForDrag(eventData, _lastActiveObject);
            }
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        if (isDraggableModeOn)
        {
            // Handles a drag whose begin hit no button: each drag event retries the press until a
            // button is found, then records the grab offset once.
            if (!isDragging)
            {
                SendPressEvents(eventData);
                if (_lastActiveObject != null)
                {
                    PrepareObjectForDrag(eventData, _lastActiveObject);
                }
            }
            if (_lastActiveObject != null)
            {
                DragObject(eventData, _lastActiveObject);
            }
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        if (isDraggableModeOn)
        {
            SendReleaseEvents();
        }
    }
}
