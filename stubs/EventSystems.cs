// Stand-in for the Unity engine's event system (UnityEngine.EventSystems: EventSystem, selection,
// RaycastAll, PointerEventData, RaycastResult and the handler interfaces): a plain replacement so the
// game's scripts run; not the vendor's code.
using System;
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public interface IPointerExitHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }

    public interface IPointerDownHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public interface IPointerClickHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IBeginDragHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IDragHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }

    public interface ISubmitHandler
    {
        void OnSubmit(BaseEventData eventData);
    }

    public class BaseEventData
    {
    }

    public class PointerEventData : BaseEventData
    {
        public Vector2 position;

        public PointerEventData(EventSystem eventSystem)
        {
        }
    }

    public struct RaycastResult
    {
        public GameObject gameObject;
    }

    /// <summary>
    /// The current event system is the first enabled one. RaycastAll finds the enabled Images and Texts
    /// (not under a CanvasGroup that blocks no raycasts) on active objects whose rect holds the point,
    /// front first: later in the hierarchy (later sibling, deeper child) is in front.
    /// </summary>
    public class EventSystem : MonoBehaviour
    {
        private static readonly List<EventSystem> _systems = new List<EventSystem>();
        private GameObject _selected;

        public static EventSystem current
        {
            get { return _systems.Count > 0 ? _systems[0] : null; }
        }

        internal static void ResetAll()
        {
            _systems.Clear();
        }

        private void OnEnable()
        {
            _systems.Add(this);
        }

        private void OnDisable()
        {
            int index = Engine.IndexOfReference(_systems, this);
            if (index >= 0)
            {
                _systems.RemoveAt(index);
            }
        }

        public GameObject currentSelectedGameObject
        {
            get { return _selected; }
        }

        public void SetSelectedGameObject(GameObject selected)
        {
            // Only stores the object. Unity's EventSystem also sends deselect to the previous
            // object and select to the new one, and this stub sends neither.
            _selected = selected;
        }

        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            List<GameObject> hits = new List<GameObject>();
            foreach (GameObject root in Engine.Roots())
            {
                CollectHits(root, eventData.position, hits);
            }
            for (int i = hits.Count - 1; i >= 0; i--)
            {
                raycastResults.Add(new RaycastResult { gameObject = hits[i] });
            }
        }

        private static void CollectHits(GameObject go, Vector2 point, List<GameObject> hits)
        {
            if (!go.activeInHierarchy)
            {
                return;
            }
            RectTransform rect = go.transform as RectTransform;
            // Any active object with an enabled Graphic counts here, with no Canvas or
            // GraphicRaycaster needed and no check of the Graphic's raycastTarget flag. Unity's
            // graphic raycasts need a raycaster and honour that flag.
            if (rect != null && rect.Contains(point) && !BlockedByGroup(go)
                && Array.Exists(go.GetComponents<Graphic>(), graphic => graphic.enabled))
            {
                hits.Add(go);
            }
            for (int i = 0; i < go.transform.childCount; i++)
            {
                CollectHits(go.transform.GetChild(i).gameObject, point, hits);
            }
        }

        private static bool BlockedByGroup(GameObject go)
        {
            // Climbs all the way to the root, even past a group with ignoreParentGroups set. Unity
            // stops looking further up at such a group.
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                foreach (CanvasGroup group in t.GetComponents<CanvasGroup>())
                {
                    if (group.enabled && !group.blocksRaycasts)
                    {
                        return true;
                    }
                }
            }
            return false;
        }
    }
}
