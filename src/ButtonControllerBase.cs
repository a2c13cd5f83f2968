/*
 * Shared drag, snap and save logic for controllers that own a group of on-screen buttons. It turns
 * draggable mode on and off from the configure, options and back events of GuiManager and
 * GuiManagerMainMenu. It also calls the OnExitConfigure and OnResetButtons hooks so subclasses can
 * save or restore layouts. Subclasses find the touched button with GetClosestButtonObject, call
 * PrepareObjectForDrag once to record the grab offset, then call DragObject on each drag event.
 * Button positions placed by these methods go through the same 20-unit snap.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class ButtonControllerBase : MonoBehaviour
{
    public bool isDraggableModeOn { get; private set; }
    /// <summary>
    /// Set by PrepareObjectForDrag and cleared by subclasses on release; while it is false,
    /// subclass OnDrag handlers run their press logic again.
    /// </summary>
    public bool isDragging { get; set; }

    /// <summary>
    /// Rounding x * 0.05 to a whole number and dividing back snaps to multiples of 20: 137 gives
    /// round(6.85) = 7, then 140.
    /// </summary>
    private const float snapValue = 0.05f;
    private const int controllerButtonLayerId = 13;

    private Vector2 _configuredPosition;
    /// <summary>
    /// Gap from the pointer to the grabbed button's anchored position, written by
    /// PrepareObjectForDrag and read by DragObject.
    /// </summary>
    float xOffset;
    float yOffset;

    /// <summary>
    /// Canvas x scale, read once in Awake, that GetScreenPosition divides pointer world positions
    /// by.
    /// </summary>
    float _uiScaleFactor;

    Canvas _parentCanvas;
    GraphicRaycaster _graphicRaycaster;

    List<RaycastResult> allRaycasted = new List<RaycastResult>();

    public virtual void Awake()
    {
        _parentCanvas = GetComponentInParent<Canvas>();
        _graphicRaycaster = GetComponentInParent<GraphicRaycaster>();
        _uiScaleFactor = _parentCanvas.GetComponent<RectTransform>().localScale.x;
    }

    private void OnEnable()
    {
        GuiManagerMainMenu.OnEnterConfigureButtons += EnterConfigure;
        GuiManagerMainMenu.OnExitConfigureButtons += ExitConfigure;
        GuiManagerMainMenu.OnResetConfigureButtons += ResetButtons;
        GuiManagerMainMenu.OnCallOptions += ExitConfigure;
        GuiManager.OnEnterConfigureButtons += EnterConfigure;
        GuiManager.OnExitConfigureButtons += ExitConfigure;
        GuiManager.OnResetConfigureButtons += ResetButtons;
        GuiManager.OnPressedBackButton += ExitConfigure;
    }

    private void OnDisable()
    {
        GuiManagerMainMenu.OnEnterConfigureButtons -= EnterConfigure;
        GuiManagerMainMenu.OnExitConfigureButtons -= ExitConfigure;
        GuiManagerMainMenu.OnResetConfigureButtons -= ResetButtons;
        GuiManagerMainMenu.OnCallOptions -= ExitConfigure;
        GuiManager.OnEnterConfigureButtons -= EnterConfigure;
        GuiManager.OnExitConfigureButtons -= ExitConfigure;
        GuiManager.OnResetConfigureButtons -= ResetButtons;
        GuiManager.OnPressedBackButton -= ExitConfigure;
    }

    public virtual void OnExitConfigure() { }
    public virtual void OnResetButtons() { }

    /// <summary>
    /// Returns the layer-13 hit whose screen-space position is nearest the pointer, or null when no
    /// such hit lies under it; hits on other layers are ignored.
    /// </summary>
    public GameObject GetClosestButtonObject(PointerEventData eventData)
    {
        // Emptied first because the list is kept between calls, so only this call's hits are
        // compared.
        allRaycasted.Clear();

        EventSystem.current.RaycastAll(eventData, allRaycasted);

        GameObject closestGameObject = null;

        float distanceFromScreenPosition = float.PositiveInfinity;

        for (int i = 0; i < allRaycasted.Count; i++)
        {
            RectTransform tempRect = allRaycasted[i].gameObject.GetComponent<RectTransform>();
            if (tempRect.gameObject.layer == controllerButtonLayerId)
            {
                // Converts each hit's world position to pixels with the raycaster's camera so it
                // can be measured against eventData.position, which is in screen pixels.
                Vector2 tempPosition = _graphicRaycaster.eventCamera.WorldToScreenPoint(tempRect.position);

                float tempDistance = Vector2.Distance(eventData.position, tempPosition);

                if (tempDistance < distanceFromScreenPosition)
                {
                    distanceFromScreenPosition = tempDistance;
                    closestGameObject = tempRect.gameObject;
                }
            }       

        }

        return closestGameObject;
    }



    public Vector3 GetScreenPosition(PointerEventData eventData)
    {
        return _parentCanvas.worldCamera.ScreenToWorldPoint(eventData.position) / _uiScaleFactor;
    }

    public void PrepareObjectForDrag(PointerEventData eventData, GameObject targetObject)
    {
        isDragging = true;
        RectTransform buttonRectTransform = targetObject.GetComponent<RectTransform>();

        Vector3 mouseDown = GetScreenPosition(eventData);

        // Keeping this offset holds the grabbed spot under the finger during the drag; without it
        // the button's anchor would jump to the pointer.
        xOffset = buttonRectTransform.anchoredPosition.x - mouseDown.x;
        yOffset = buttonRectTransform.anchoredPosition.y - mouseDown.y;
    }

    public void DragObject(PointerEventData eventData, GameObject targetObject)
    {
        Vector3 mouseDrag = GetScreenPosition(eventData);
        // Adds the stored offset back and snaps each axis to the 20-unit grid before writing the
        // anchored position.
        _configuredPosition.x = (Mathf.Round((xOffset + mouseDrag.x) * snapValue) / snapValue);
        _configuredPosition.y = (Mathf.Round((yOffset + mouseDrag.y) * snapValue) / snapValue);

        RectTransform buttonRectTransform = targetObject.GetComponent<RectTransform>();
        buttonRectTransform.anchoredPosition = _configuredPosition;
    }

    public void SetSavedPosition(GameObject buttonObject, string newSave)
    {

        // With no key, the button's current position is left as it is.
        if (SaveData.HasKey(newSave))
        {
            Vector2 newPosition = SaveData.GetVector2(newSave);
            buttonObject.GetComponent<RectTransform>().anchoredPosition = newPosition;
        }
    }

    public void FixButtonPositionSnap(GameObject targetObject)
    {
        RectTransform buttonRectTransform = targetObject.GetComponent<RectTransform>();
        Vector2 currentButtonPosition = buttonRectTransform.anchoredPosition;
        currentButtonPosition.x = (Mathf.Round((currentButtonPosition.x) * snapValue) / snapValue);
        currentButtonPosition.y = (Mathf.Round((currentButtonPosition.y) * snapValue) / snapValue);
        buttonRectTransform.anchoredPosition = currentButtonPosition;
    }

    public Vector2 ConvertOldSavedPositionIntoScreenSpace(string savePositionName)
    {
        // Reads a Vector3 saved under the name as a point centred on the camera. Half the
        // orthographic view is added to move the origin to the bottom-left corner, then
        // Screen.height divided by view height scales it to pixels. With orthographicSize 5,
        // aspect 1.6 and a 1000-pixel screen, the view is 16 by 10, so (0, 0) becomes (8, 5) and
        // then (800, 500).
        Vector3 oldPos = SaveData.GetVector3(savePositionName);

        float uiHeight = _parentCanvas.worldCamera.orthographicSize * 2;
        Vector2 uiScreenSize = new Vector2(_parentCanvas.worldCamera.aspect * uiHeight, uiHeight);

        Vector2 tempPosition = (Vector2)oldPos + (uiScreenSize * 0.5f);

        float scaleFactor = Screen.height / uiHeight;
        Debug.Log("Saved Position : " + oldPos);
        Debug.Log("Converted Position : " + tempPosition * scaleFactor);

        return tempPosition * scaleFactor;

    }

    private void EnterConfigure()
    {
        isDraggableModeOn = true;

    }

    private void ExitConfigure()
    {
        // Draggable mode is already off when OnExitConfigure runs; the options and back events
        // also lead here, so they save layouts too.
        isDraggableModeOn = false;

        OnExitConfigure();
    }

    private void ResetButtons()
    {
        OnResetButtons();
    }
}
