// Stand-in for the Unity engine's Transform and RectTransform (hierarchy, positions, sibling order):
// a plain replacement so the game's scripts run; not the vendor's code.
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// Position in the hierarchy. World position is the parent's position plus the local position
    /// scaled by the parent's scale (there is no rotation).
    /// </summary>
    public class Transform : Component
    {
        internal Transform parentField;
        internal readonly List<Transform> children = new List<Transform>();
        internal Vector3 localPositionField;
        internal Vector3 localScaleField = Vector3.one;

        public Vector3 localPosition
        {
            get { return localPositionField; }
            set { localPositionField = value; }
        }

        public Vector3 localScale
        {
            get { return localScaleField; }
            set { localScaleField = value; }
        }

        public Vector3 position
        {
            get { return parentField is null ? localPositionField : parentField.TransformPoint(localPositionField); }
            set { localPositionField = parentField is null ? value : parentField.InverseTransformPoint(value); }
        }

        internal Vector3 lossyScale
        {
            get { return parentField is null ? localScaleField : Vector3.Scale(parentField.lossyScale, localScaleField); }
        }

        internal Vector3 TransformPoint(Vector3 point)
        {
            return position + Vector3.Scale(lossyScale, point);
        }

        internal Vector3 InverseTransformPoint(Vector3 point)
        {
            Vector3 scale = lossyScale;
            Vector3 offset = point - position;
            return new Vector3(Divide(offset.x, scale.x), Divide(offset.y, scale.y), Divide(offset.z, scale.z));
        }

        internal static float Divide(float value, float by)
        {
            return by == 0f ? 0f : value / by;
        }

        #region Hierarchy
        public Transform parent
        {
            get { return parentField; }
            set { SetParent(value, true); }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            // An index outside 0 to childCount - 1 throws the list's ArgumentOutOfRangeException
            // in this stub, unlike Unity, which throws its own out-of-bounds exception.
            return children[index];
        }

        public void SetParent(Transform parent)
        {
            SetParent(parent, true);
        }

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            Engine.Reparent(this, parent, worldPositionStays);
        }

        /// <summary>A child by name, or a path of names separated by '/'; inactive children count.</summary>
        public Transform Find(string name)
        {
            Transform current = this;
            foreach (string segment in name.Split('/'))
            {
                Transform next = null;
                foreach (Transform child in current.children)
                {
                    if (child.gameObjectField.objectName == segment)
                    {
                        next = child;
                        break;
                    }
                }
                if (next is null)
                {
                    return null;
                }
                current = next;
            }
            return current;
        }

        internal bool IsChildOf(Transform parent)
        {
            for (Transform t = this; !(t is null); t = t.parentField)
            {
                if (ReferenceEquals(t, parent))
                {
                    return true;
                }
            }
            return false;
        }

        public int GetSiblingIndex()
        {
            return Engine.IndexOfReference(Engine.Siblings(this), this);
        }

        public void SetSiblingIndex(int index)
        {
            Engine.MoveSibling(this, index);
        }
        #endregion
    }

    /// <summary>A UI transform: anchoredPosition is the local 2D position, sizeDelta the rect's size.</summary>
    public sealed class RectTransform : Transform
    {
        internal Vector2 sizeDeltaField;

        public Vector2 anchoredPosition
        {
            get { return new Vector2(localPositionField.x, localPositionField.y); }
            set { localPositionField = new Vector3(value.x, value.y, localPositionField.z); }
        }

        public Vector2 sizeDelta
        {
            get { return sizeDeltaField; }
            set { sizeDeltaField = value; }
        }

        /// <summary>Whether a world (= screen) point lies in the rect centred on the position.</summary>
        internal bool Contains(Vector2 point)
        {
            Vector3 center = position;
            Vector3 scale = lossyScale;
            float halfWidth = Mathf.Abs(sizeDeltaField.x * scale.x) / 2f;
            float halfHeight = Mathf.Abs(sizeDeltaField.y * scale.y) / 2f;
            return point.x >= center.x - halfWidth && point.x <= center.x + halfWidth
                && point.y >= center.y - halfHeight && point.y <= center.y + halfHeight;
        }
    }
}
