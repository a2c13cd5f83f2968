// Stand-in for the Unity engine's event system (UnityEngine.EventSystems: EventSystem, selection,
// RaycastAll, PointerEventData, RaycastResult and the handler interfaces): a plain replacement so the
// game's scripts run; not the vendor's code.
using System.Collections.Generic;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler
    {
    }

    public interface IPointerEnterHandler : IEventSystemHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler : IEventSystemHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }

    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IPointerUpHandler : IEventSystemHandler
    {
        void OnPointerUp(PointerEventData eventData);
    }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IBeginDragHandler : IEventSystemHandler
    {
        void OnBeginDrag(PointerEventData eventData);
    }

    public interface IDragHandler : IEventSystemHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public interface IEndDragHandler : IEventSystemHandler
    {
        void OnEndDrag(PointerEventData eventData);
    }

    public interface ISubmitHandler : IEventSystemHandler
    {
        void OnSubmit(BaseEventData eventData);
    }

    public class BaseEventData
    {
        private readonly EventSystem _eventSystem;

        public BaseEventData(EventSystem eventSystem)
        {
            _eventSystem = eventSystem;
        }

        public EventSystem currentEventSystem
        {
            get { return _eventSystem; }
        }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }

        public Vector2 position { get; set; }
    }

    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
        public int index;
        public Vector2 screenPosition;
    }

    /// <summary>
    /// The current event system is the first enabled one. RaycastAll finds the enabled Images and Texts
    /// (raycastTarget on, not under a CanvasGroup that blocks no raycasts) on active objects whose rect
    /// holds the point, front first: later in the hierarchy (later sibling, deeper child) is in front.
    /// </summary>
    public class EventSystem : MonoBehaviour
    {
        private static readonly List<EventSystem> _systems = new List<EventSystem>();
        private GameObject _selected;

        public static EventSystem current
        {
            get { return _systems.Count > 0 ? _systems[0] : null; }
            set
            {
                int index = Engine.IndexOfReference(_systems, value);
                if (index > 0)
                {
                    _systems.RemoveAt(index);
                    _systems.Insert(0, value);
                }
            }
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
            _selected = selected;
        }

        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            List<Graphic> hits = new List<Graphic>();
            foreach (GameObject root in Engine.Roots())
            {
                CollectHits(root, eventData.position, hits);
            }
            for (int i = hits.Count - 1; i >= 0; i--)
            {
                RaycastResult result = new RaycastResult();
                result.gameObject = hits[i].gameObject;
                result.index = raycastResults.Count;
                result.screenPosition = eventData.position;
                raycastResults.Add(result);
            }
        }

        private static void CollectHits(GameObject go, Vector2 point, List<Graphic> hits)
        {
            if (!go.activeInHierarchy)
            {
                return;
            }
            RectTransform rect = go.transform as RectTransform;
            if (rect != null && rect.Contains(point) && !BlockedByGroup(go))
            {
                foreach (Graphic graphic in go.GetComponents<Graphic>())
                {
                    if (graphic.enabled && graphic.raycastTarget)
                    {
                        hits.Add(graphic);
                        break;
                    }
                }
            }
            for (int i = 0; i < go.transform.childCount; i++)
            {
                CollectHits(go.transform.GetChild(i).gameObject, point, hits);
            }
        }

        private static bool BlockedByGroup(GameObject go)
        {
            for (Transform t = go.transform; t != null; t = t.parent)
            {
                foreach (CanvasGroup group in t.GetComponents<CanvasGroup>())
                {
                    if (!group.enabled)
                    {
                        continue;
                    }
                    if (!group.blocksRaycasts)
                    {
                        return true;
                    }
                    if (group.ignoreParentGroups)
                    {
                        return false;
                    }
                }
            }
            return false;
        }
    }
}
