using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Base for the focus components: FocusButton makes this object the event system's selection, so
/// a gamepad or keyboard starts from it. Subclasses call it from the menu events they listen to.
/// </summary>
public class UIButtonFocus : MonoBehaviour
{
    public void FocusButton()
    {
        EventSystem.current.SetSelectedGameObject(gameObject);
    }
}
