// Stand-in for the Unity engine's Instantiate (cloning a GameObject hierarchy the way the engine copies
// saved fields): a plain replacement so the game's scripts run; not the vendor's code.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine.Events;

namespace UnityEngine
{
    /// <summary>
    /// Clones as the engine does: new component instances (field initialisers run), then the saved
    /// fields (public or [SerializeField]) copied, references into the cloned hierarchy pointed at the
    /// clones, arrays and [Serializable] classes copied, UnityEvent listeners copied into a new
    /// event. Auto-properties, private and readonly fields keep what the new instance has.
    /// </summary>
    internal static class Cloner
    {
        private static readonly Dictionary<Type, FieldInfo[]> _savedFields = new Dictionary<Type, FieldInfo[]>();

        /// <summary>A clone of a GameObject or of a component's GameObject; position null keeps the source's.</summary>
        internal static Object Instantiate(Object original, Transform parent, bool worldPositionStays, Vector3? position)
        {
            GameObject source = Engine.OwnerOf(original);

            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            List<KeyValuePair<Component, Component>> pairs = new List<KeyValuePair<Component, Component>>();
            GameObject clone = CloneObject(source, map, pairs);
            clone.objectName = source.objectName + "(Clone)";
            foreach (KeyValuePair<Component, Component> pair in pairs)
            {
                CopySavedFields(pair.Key, pair.Value, map);
            }

            Transform cloneTransform = clone.transformField;
            bool live = parent is null || parent.gameObjectField.isLive;
            if (!(parent is null))
            {
                cloneTransform.parentField = parent;
                parent.children.Add(cloneTransform);
                clone.isTemplate = !live;
                Engine.SetKept(clone, parent.gameObjectField.kept);
            }
            if (position.HasValue)
            {
                cloneTransform.position = position.Value;
            }
            else if (parent is null || worldPositionStays)
            {
                cloneTransform.position = source.transformField.position;
            }

            if (live)
            {
                if (parent is null)
                {
                    Engine.rootObjects.Add(clone);
                }
                Engine.RegisterTree(clone);
                Engine.ActivateTree(clone);
            }
            else
            {
                MarkTemplate(clone);
            }
            return map[original] as Object;
        }

        private static GameObject CloneObject(GameObject source, Dictionary<object, object> map, List<KeyValuePair<Component, Component>> pairs)
        {
            GameObject clone = new GameObject(source.objectName, false);
            clone.tag = source.tag;
            clone.layer = source.layer;
            clone.activeSelfField = source.activeSelfField;
            map[source] = clone;

            Transform sourceTransform = source.transformField;
            Transform cloneTransform = sourceTransform is RectTransform ? new RectTransform() : new Transform();
            cloneTransform.localPositionField = sourceTransform.localPositionField;
            cloneTransform.localScaleField = sourceTransform.localScaleField;
            if (sourceTransform is RectTransform sourceRect)
            {
                ((RectTransform)cloneTransform).sizeDeltaField = sourceRect.sizeDeltaField;
            }
            clone.SetTransform(cloneTransform);
            map[sourceTransform] = cloneTransform;

            foreach (Component component in source.components)
            {
                if (component is Transform || component.destroyed)
                {
                    continue;
                }
                Component copy = (Component)Activator.CreateInstance(component.GetType(), true);
                copy.gameObjectField = clone;
                clone.components.Add(copy);
                map[component] = copy;
                pairs.Add(new KeyValuePair<Component, Component>(component, copy));
            }

            foreach (Transform child in sourceTransform.children)
            {
                GameObject childClone = CloneObject(child.gameObjectField, map, pairs);
                childClone.transformField.parentField = cloneTransform;
                cloneTransform.children.Add(childClone.transformField);
            }
            return clone;
        }

        private static void MarkTemplate(GameObject go)
        {
            go.isTemplate = true;
            foreach (Transform child in go.transformField.children)
            {
                MarkTemplate(child.gameObjectField);
            }
        }

        #region Saved fields
        private static void CopySavedFields(object source, object target, Dictionary<object, object> map)
        {
            foreach (FieldInfo field in SavedFields(source.GetType()))
            {
                field.SetValue(target, CopyValue(field.GetValue(source), map));
            }
        }

        /// <summary>The fields the engine saves with an object: public or [SerializeField], of a savable type.</summary>
        private static FieldInfo[] SavedFields(Type type)
        {
            FieldInfo[] fields;
            if (_savedFields.TryGetValue(type, out fields))
            {
                return fields;
            }
            List<FieldInfo> found = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(Object) && t != typeof(object) && t != typeof(ValueType); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (field.IsInitOnly || field.IsLiteral || field.IsDefined(typeof(NonSerializedAttribute), false))
                    {
                        continue;
                    }
                    if (!field.IsPublic && !field.IsDefined(typeof(SerializeField), false))
                    {
                        continue;
                    }
                    if (IsSavable(field.FieldType))
                    {
                        found.Add(field);
                    }
                }
            }
            fields = found.ToArray();
            _savedFields[type] = fields;
            return fields;
        }

        private static bool IsSavable(Type type)
        {
            if (type.IsPrimitive || type.IsEnum || type == typeof(string))
            {
                return true;
            }
            if (typeof(Object).IsAssignableFrom(type) || typeof(UnityEventBase).IsAssignableFrom(type))
            {
                return true;
            }
            if (typeof(Delegate).IsAssignableFrom(type) || type.IsInterface || type.IsPointer)
            {
                return false;
            }
            if (type.IsArray)
            {
                // An array of arrays such as int[][] counts as savable here and is copied element
                // by element, while Unity does not serialize arrays of arrays, so in Unity such a
                // field keeps what the new instance has.
                return type.GetArrayRank() == 1 && IsSavable(type.GetElementType());
            }
            bool engineType = type.Namespace != null && type.Namespace.StartsWith("UnityEngine");
            bool systemType = type.Namespace != null && type.Namespace.StartsWith("System");
            if (type.IsValueType)
            {
                return engineType || (!systemType && type.IsDefined(typeof(SerializableAttribute), false));
            }
            // Every reference type in a System namespace is refused, so a List<T> field is not
            // copied and keeps the new instance's value in this stub, while Unity serializes a
            // List<T> of a savable element type and copies it to the clone.
            return !type.IsAbstract && !systemType && type.IsDefined(typeof(SerializableAttribute), false);
        }

        private static object CopyValue(object value, Dictionary<object, object> map)
        {
            if (value == null)
            {
                return null;
            }
            Type type = value.GetType();
            if (type.IsPrimitive || type.IsEnum || value is string)
            {
                return value;
            }
            if (value is Object reference)
            {
                object mapped;
                return map.TryGetValue(reference, out mapped) ? mapped : value;
            }
            if (value is UnityEventBase unityEvent)
            {
                return unityEvent.CloneForInstantiate(map);
            }
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CopyValue(array.GetValue(i), map), i);
                }
                return copy;
            }
            if (type.IsValueType && !HasReferences(type))
            {
                return value;
            }
            object instance = Activator.CreateInstance(type, true);
            CopySavedFields(value, instance, map);
            return instance;
        }

        private static bool HasReferences(Type type)
        {
            foreach (FieldInfo field in SavedFields(type))
            {
                Type fieldType = field.FieldType;
                if (!fieldType.IsPrimitive && !fieldType.IsEnum && !(fieldType.IsValueType && !HasReferences(fieldType)))
                {
                    return true;
                }
            }
            return false;
        }
        #endregion
    }
}
