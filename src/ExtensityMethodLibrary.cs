using UnityEngine;
using System.Collections.Generic;

namespace ExtensityMethodLibrary
{
    /// <summary>
    /// The project's own helpers: components found by type name, null entries dropped from lists,
    /// and editor-time removal of objects.
    /// </summary>
    public static class ExtensityMethod
    {
        /// <summary>
        /// The first component, on the object or below it, whose class name is typeName; null when
        /// there is none.
        /// </summary>
        public static Component GetComponentInChildren(GameObject target, string typeName, bool includeInactive)
        {
            List<Component> list = GetComponentsInChildren(target, typeName, includeInactive);
            return list.Count > 0 ? list[0] : null;
        }

        public static List<Component> GetComponentsInChildren(GameObject target, string typeName, bool includeInactive)
        {
            List<Component> list = new List<Component>();
            foreach (Component component in target.GetComponentsInChildren<Component>(includeInactive))
            {
                if (component.GetType().Name == typeName)
                {
                    list.Add(component);
                }
            }
            return list;
        }

        public static void ClearNullItem<T>(ref List<T> list)
        {
            list.ClearNullItem();
        }

        /// <summary>
        /// Removes null entries; a destroyed engine object counts as null.
        /// </summary>
        public static void ClearNullItem<T>(this List<T> list)
        {
            list.RemoveAll(item =>
            {
                object boxed = item;
                Object unityObject = boxed as Object;
                return boxed == null || (!ReferenceEquals(unityObject, null) && unityObject == null);
            });
        }

        /// <summary>
        /// Destroys the object at once, so the editor tools that call it see it gone (== null)
        /// before they look again in the same pass.
        /// </summary>
        public static void DestroyObject(this GameObject target)
        {
            Object.DestroyImmediate(target);
        }
    }
}
