/*
 * Routes one touch area to the left and right arrow buttons so that this controller presses at
 * most one direction at a time. Each press or drag event asks GetClosestButtonObject which arrow
 * is nearest, presses it and releases the other, or releases both when neither is hit. Leaving the
 * area, lifting the pointer or ending a drag releases both. Outside configuration mode isDragging
 * is never set, so each drag event picks the arrow again and a finger can slide from one arrow to
 * the other. In configuration mode the same events move the grabbed arrow instead.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class MovementButtonController : ButtonControllerBase, IPointerExitHandler, IPointerDownHandler, IPointerUpHandler, IBeginDragHandler, IDragHandler, IEndDragHandler
{
    private const string leftButtonSaveName = "LeftArrowButtonSavedPosition";
    private const string rightButtonSaveName = "RightArrowButtonSavedPosition";

    public GameObject leftButton;
    public GameObject rightButton;

    private GameObject _lastActiveObject;

    private ButtonBase _leftButtonBase;
    private ButtonBase _rightButtonBase;

    private RectTransform _leftButtonRectTransform;
    private RectTransform _rightButtonRectTransform;

    /// <summary>
    /// Snapped scene positions captured in Awake before Start applies any saved position; reset
    /// returns the arrows here and OnExitConfigure compares against them.
    /// </summary>
    private Vector2 _leftButtonDefaultPosition;
    private Vector2 _rightButtonDefaultPosition;

    public override void Awake()
    {
        base.Awake();

        _leftButtonBase = leftButton.GetComponent<ButtonBase>();
        _rightButtonBase = rightButton.GetComponent<ButtonBase>();

        _leftButtonRectTransform = leftButton.GetComponent<RectTransform>();
        _rightButtonRectTransform = rightButton.GetComponent<RectTransform>();

        FixButtonPositionSnap(leftButton);
        FixButtonPositionSnap(rightButton);

        _leftButtonDefaultPosition = _leftButtonRectTransform.anchoredPosition;
        _rightButtonDefaultPosition = _rightButtonRectTransform.anchoredPosition;
    }

    private void Start()
    {

        // A loaded position is snapped again to put it on the 20-unit grid.
        SetSavedPosition(leftButton, leftButtonSaveName);
        FixButtonPositionSnap(leftButton);

        SetSavedPosition(rightButton, rightButtonSaveName);
        FixButtonPositionSnap(rightButton);
    }

    public override void OnExitConfigure()
    {
        base.OnExitConfigure();

        // Only if button is different from default place save it, else drop an old save
        if (_leftButtonRectTransform.anchoredPosition != _leftButtonDefaultPosition)
        {
            SaveData.SetVector2(leftButtonSaveName, _leftButtonRectTransform.anchoredPosition);
        }
        else
        {
            SaveData.DeleteKey(leftButtonSaveName);
        }

        if (_rightButtonRectTransform.anchoredPosition != _rightButtonDefaultPosition)
        {
            SaveData.SetVector2(rightButtonSaveName, _rightButtonRectTransform.anchoredPosition);
        }
        else
        {
            SaveData.DeleteKey(rightButtonSaveName);
        }
    }

    // Called when acessing the Reset Button inside Options
    public override void OnResetButtons()
    {
        base.OnResetButtons();

        // Remove old keys if they exist
        SaveData.DeleteKey(leftButtonSaveName);
        // The same base name with X and Y suffixes is also deleted.
        SaveData.DeleteKey("LeftArrowButtonSavedPositionX");
        SaveData.DeleteKey("LeftArrowButtonSavedPositionY");

        // Set buttons default positions
        leftButton.GetComponent<RectTransform>().anchoredPosition = _leftButtonDefaultPosition;
        FixButtonPositionSnap(leftButton);

        SaveData.DeleteKey(rightButtonSaveName);
        SaveData.DeleteKey("RightArrowButtonSavedPositionX");
        SaveData.DeleteKey("RightArrowButtonSavedPositionY");
        rightButton.GetComponent<RectTransform>().anchoredPosition = _rightButtonDefaultPosition;
        FixButtonPositionSnap(rightButton);

    }

    /// <summary>
    /// Pressing one arrow always releases the other first, so this controller leaves leftButtonDown
    /// and rightButtonDown set together at no time.
    /// </summary>
    private void SendPressEvents(PointerEventData eventData)
    {
        GameObject closestGameObject = GetClosestButtonObject(eventData);
      
        // Click outside of any button, cancel any movement
        if(closestGameObject == null)
        {
            _lastActiveObject = null;
            _rightButtonBase.OnReleaseButton();
            _leftButtonBase.OnReleaseButton();
        }
        else if (closestGameObject == leftButton)
        {
            _lastActiveObject = leftButton;
            _rightButtonBase.OnReleaseButton();
            _leftButtonBase.OnPressButton();
        }
        else if (closestGameObject == rightButton)
        {
            _lastActiveObject = rightButton;
            _leftButtonBase.OnReleaseButton();
            _rightButtonBase.OnPressButton();
        }
    }

    private void SendReleaseEvents()
    {
        _leftButtonBase.OnReleaseButton();
        _rightButtonBase.OnReleaseButton();

        isDragging = false;
        _lastActiveObject = null;
    }

    /// <summary>
    /// Moving off the touch area drops both arrows even while the pointer is still down.
    /// </summary>
    public void OnPointerExit(PointerEventData eventData)
    {
        SendReleaseEvents();
    }

    public void OnPointerDown(PointerEventData eventData)
    {
        SendPressEvents(eventData);
    }

    public void OnPointerUp(PointerEventData eventData)
    {
        SendReleaseEvents();
    }

    public void OnBeginDrag(PointerEventData eventData)
    {     
        // The press runs in every mode; only recording the offset needs configuration mode.
        SendPressEvents(eventData);
        if (isDraggableModeOn && _lastActiveObject != null)
        {
            PrepareObjectForDrag(eventData, _lastActiveObject);
        }
    }

    public void OnDrag(PointerEventData eventData)
    {
        // Only PrepareObjectForDrag in configuration mode sets isDragging. During play this branch
        // therefore runs on every drag event and picks the arrow under the finger again. In
        // configuration mode it runs until an arrow is grabbed, and that arrow then stays fixed
        // for the drag.
        if(!isDragging)
        {
            SendPressEvents(eventData);
            if (isDraggableModeOn && _lastActiveObject != null)
            {
                PrepareObjectForDrag(eventData, _lastActiveObject);
            }
        }
        if (isDraggableModeOn && _lastActiveObject != null)
        {
            DragObject(eventData, _lastActiveObject);
        }
    }

    public void OnEndDrag(PointerEventData eventData)
    {
        SendReleaseEvents();
    }

}
