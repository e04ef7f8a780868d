/*
 * Adds extension methods that put a component on a GameObject under one of three rules: always add
 * another, replace the existing one, or add only if none is present. All three overloads go
 * through CheckAddComponent.
 */
using Common;
using UnityEngine;
using UnityEngine.UI;

namespace UnityEngine
{
    public enum AddComponentType
    {
        Add,            //添加
        Replace,        //替换
        OnlyOne,        //唯一的Component
    }

    public static class GameObjectHelper
    {
        public static Component AddComponent(this GameObject gameObject, System.Type type, AddComponentType addComponentType = AddComponentType.OnlyOne)
        {
            return CheckAddComponent(gameObject, type, addComponentType);
        }


        public static T AddComponent<T>(this GameObject gameObject, AddComponentType addComponentType = AddComponentType.OnlyOne) where T : Component
        {
            return CheckAddComponent(gameObject, typeof(T), addComponentType) as T;
        }

        /// <summary>
        /// C# picks GameObject's own GetComponent&lt;T&gt;() over this extension unless the
        /// addComponentType argument is passed, so only explicit calls reach this one, which adds
        /// the component when it is missing.
        /// </summary>
        public static T GetComponent<T>(this GameObject gameObject, AddComponentType addComponentType = AddComponentType.OnlyOne) where T : Component
        {
            return CheckAddComponent(gameObject, typeof(T), addComponentType) as T;
        }

        static Component CheckAddComponent(GameObject gameObject, System.Type type, AddComponentType addComponentType)
        {
            // Only the first component of the type is examined, so Replace removes just that one.
            Component component = gameObject.GetComponent(type);
            bool hasAdd = false;

            switch (addComponentType)
            {
                case AddComponentType.OnlyOne:
                    {
                        // With OnlyOne, an existing component is returned unchanged.
                        if (component == null)
                        {
                            hasAdd = true;
                        }
                    }
                    break;
                case AddComponentType.Replace:
                    {
                        // Destroy is deferred to the end of the frame, so the new component exists
                        // alongside the old one until then.
                        GameObject.Destroy(component);
                        hasAdd = true;
                    }
                    break;
                case AddComponentType.Add:
                default:
                    {
                        hasAdd = true;
                    }
                    break;
            }
            if (hasAdd)
            {
                component = gameObject.AddComponent(type);
            }
            return component;
        }
    }
}
