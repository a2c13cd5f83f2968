// Stand-in for the Unity engine's UI components (UnityEngine.UI: Graphic, Image, Text, Selectable,
// Navigation, Button, Toggle, ToggleGroup, GraphicRaycaster): a plain replacement so the game's
// scripts run; not the vendor's code.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    /// <summary>A drawn UI element; enabled ones are hit by EventSystem.RaycastAll.</summary>
    public abstract class Graphic : MonoBehaviour
    {
        public Color color = Color.white;
    }

    public class Image : Graphic
    {
    }

    public class Text : Graphic
    {
        public string text = "";
    }

    public struct Navigation
    {
        public enum Mode
        {
            Automatic,
            Explicit
        }

        public Mode mode;
        public Selectable selectOnUp;
        public Selectable selectOnDown;
        public Selectable selectOnLeft;
        public Selectable selectOnRight;
    }

    public class Selectable : MonoBehaviour
    {
        public Navigation navigation;
    }

    /// <summary>A click or submit raises onClick while the button is active and enabled.</summary>
    public class Button : Selectable, IPointerClickHandler, ISubmitHandler
    {
        public UnityEvent onClick = new UnityEvent();

        public void OnPointerClick(PointerEventData eventData)
        {
            OnSubmit(eventData);
        }

        public void OnSubmit(BaseEventData eventData)
        {
            if (isActiveAndEnabled)
            {
                onClick.Invoke();
            }
        }
    }

    /// <summary>
    /// On or off; a click or submit flips it and each change raises onValueChanged with the new value.
    /// In a group one toggle is on: turning one on turns the group's others off, and the one that is on
    /// stays on.
    /// </summary>
    public class Toggle : Selectable, IPointerClickHandler, ISubmitHandler
    {
        [SerializeField]
        private bool _isOn;
        public ToggleGroup group;
        public UnityEvent<bool> onValueChanged = new UnityEvent<bool>();

        public bool isOn
        {
            get { return _isOn; }
            set
            {
                if (value != _isOn && (value || group == null))
                {
                    Change(value);
                }
            }
        }

        private void Change(bool value)
        {
            _isOn = value;
            if (value && group != null)
            {
                foreach (Toggle other in FindObjectsOfType<Toggle>())
                {
                    if (other != this && other.group == group && other._isOn)
                    {
                        other.Change(false);
                    }
                }
            }
            onValueChanged.Invoke(value);
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            OnSubmit(eventData);
        }

        public void OnSubmit(BaseEventData eventData)
        {
            if (isActiveAndEnabled)
            {
                isOn = !isOn;
            }
        }
    }

    /// <summary>The toggles whose group it is; see Toggle.</summary>
    public class ToggleGroup : MonoBehaviour
    {
    }

    /// <summary>The canvas's camera (the main camera when the canvas has none).</summary>
    public class GraphicRaycaster : MonoBehaviour
    {
        public Camera eventCamera
        {
            get
            {
                Canvas canvas = GetComponent<Canvas>();
                if (canvas != null && canvas.worldCamera != null)
                {
                    return canvas.worldCamera;
                }
                return Camera.main;
            }
        }
    }
}
