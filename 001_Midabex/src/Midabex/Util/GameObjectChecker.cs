/*
 * Lookup helpers that find a child or component and, when it is missing, log a warning through
 * GameMgr and may destroy the calling component or its whole GameObject. They return whatever the
 * lookup gave, so callers still get null on failure and must check it. The Transform overload
 * forwards to the GameObject overload. DestroyComponent is a separate warn-and-destroy step used
 * by InitializedMonoBehaviour.
 */
using UnityEngine;

namespace Midabex.Util
{
    public static class GameObjectChecker
    {
        /// <summary>
        /// Chooses what happens when a lookup fails; the warning is logged in every case.
        /// </summary>
        public enum FailAction
        {
            DoNothing, DestroyComponent, DestroyGameObject
        }

        public static Transform CheckChild(this MonoBehaviour component, string childPath, FailAction failAction = FailAction.DoNothing)
        {
            // childPath may name a nested child with slash-separated names, as with
            // Transform.Find.
            Transform child = component.transform.FindChild(childPath);
            if (child == null)
            {
                string action = string.Empty;
                switch (failAction)
                {
                    case FailAction.DestroyComponent:
                        action = "Destroying component " + component.name;
                        // Object.Destroy takes effect at the end of the frame, so the caller keeps
                        // running this frame and receives the null result.
                        Object.Destroy(component);
                        break;
                    case FailAction.DestroyGameObject:
                        action = "Destroying game object " + component.gameObject.name;
                        Object.Destroy(component.gameObject);
                        break;
                    case FailAction.DoNothing:
                        break;
                }
                // With DoNothing the action text stays empty and only the warning is logged.
                GameMgr.Warning("Unable to find child '" + childPath + "' of " + component.gameObject + ". " + action);
            }
            return child;
        }


        /// <summary>
        /// Looks only on the component's own GameObject, not on its children.
        /// </summary>
        public static T CheckComponent<T>(this MonoBehaviour component, FailAction failAction = FailAction.DoNothing)
        {
            var ret = component.gameObject.GetComponent<T>();
            if (ret == null)
            {
                string action = string.Empty;
                switch (failAction)
                {
                    case FailAction.DestroyComponent:
                        action = "Destroying component " + component.name;
                        Object.Destroy(component);
                        break;
                    case FailAction.DestroyGameObject:
                        action = "Destroying game object " + component.gameObject.name;
                        Object.Destroy(component.gameObject);
                        break;
                    case FailAction.DoNothing:
                        break;
                }
                GameMgr.Warning("Unable to find component '" + typeof(T).Name + "' of " + component.gameObject.name + ". " + action);
            }
            return ret;
        }
        
        /// <summary>
        /// Here the component to destroy is passed separately; with DestroyComponent and no
        /// component, nothing is destroyed and the action text stays empty.
        /// </summary>
        public static T CheckComponent<T>(this GameObject gameObject, FailAction failAction = FailAction.DoNothing, MonoBehaviour component = null)
        {
            var ret = gameObject.GetComponent<T>();
            if (ret == null)
            {
                string action = string.Empty;
                switch (failAction)
                {
                    case FailAction.DestroyComponent:
                        if (component != null)
                        {
                            action = "Destroying component " + component.name;
                            Object.Destroy(component);
                        }
                        break;
                    case FailAction.DestroyGameObject:
                        action = "Destroying game object " + gameObject.name;
                        Object.Destroy(gameObject);
                        break;
                    case FailAction.DoNothing:
                        break;
                }
                GameMgr.Warning("Unable to find component '" + typeof(T).Name + "' of " + gameObject.name + ". " + action);
            }
            return ret;
        }

        /// <summary>
        /// The argument order differs from the GameObject overload: component comes before
        /// failAction, and both are forwarded.
        /// </summary>
        public static T CheckComponent<T>(this Transform transform, MonoBehaviour component = null, FailAction failAction = FailAction.DoNothing)
        {
            return transform.gameObject.CheckComponent<T>(failAction, component);
        }

        /// <summary>
        /// Logs the caller's message with the component's type name appended, then destroys only
        /// that component, not its GameObject.
        /// </summary>
        public static void DestroyComponent(this MonoBehaviour component, string warning)
        {
            GameMgr.Warning(warning + " Destroying component " + component.GetType().Name);
            GameObject.Destroy(component);
        }
    }
}
