using System.Collections.Generic;
using UnityEngine;
using Alsanor.Hex4;

namespace Alsanor.Strange.Mediators
{
    /// <summary>
    /// Creating views from prefabs and finding the scene's UI root views.
    /// </summary>
    public static class ViewUtilitites
    {
        /// <summary>
        /// Tag of the scene objects whose IUIRootView components are the UI roots (the NGUI and
        /// uGUI roots; the app's context view is added by the UI flow itself).
        /// </summary>
        public const string UI_ROOT_TAG = "UIRoot";

        /// <summary>
        /// Instantiates the prefab at Resources/prefabId under parent (keeping the prefab's local
        /// position, rotation and scale) and returns the IMediatableView on its root, with viewId
        /// set to prefabId. The view is not mediated here. A missing prefab, or one without a view
        /// on its root, gives null.
        /// </summary>
        public static IMediatableView CreateSubView(string prefabId, GameObject parent)
        {
            GameObject prefab = Resources.Load<GameObject>(prefabId);
            if (prefab == null)
            {
                Log.Warning("VIEW PREFAB NOT FOUND " + prefabId);
                return null;
            }

            GameObject instance = Object.Instantiate<GameObject>(prefab);
            instance.name = prefab.name;
            if (parent != null)
            {
                instance.transform.SetParent(parent.transform, false);
                instance.layer = parent.layer;
            }

            IMediatableView view = instance.GetComponent(typeof(IMediatableView)) as IMediatableView;
            if (view == null)
            {
                Log.Warning("VIEW PREFAB " + prefabId + " HAS NO MEDIATABLE VIEW ON ITS ROOT");
                return null;
            }
            view.viewId = prefabId;
            return view;
        }

        /// <summary>
        /// Creates the prefab under the given view: through it when it is a root view, else under
        /// its GameObject. Null (or a view without a GameObject) gives null.
        /// </summary>
        public static IMediatableView CreateSubView(this IMediatableView parent, string prefabId)
        {
            IUIRootView root = parent as IUIRootView;
            if (root != null)
            {
                return root.CreateSubView(prefabId);
            }
            Component component = parent as Component;
            if (component == null || component.gameObject == null)
            {
                Log.Warning("NO PARENT VIEW TO CREATE " + prefabId + " IN");
                return null;
            }
            return CreateSubView(prefabId, component.gameObject);
        }

        /// <summary>
        /// The IUIRootView components of the active objects tagged UI_ROOT_TAG.
        /// </summary>
        public static IUIRootView[] GetUIRootViews()
        {
            List<IUIRootView> roots = new List<IUIRootView>();
            foreach (GameObject go in GameObject.FindGameObjectsWithTag(UI_ROOT_TAG))
            {
                IUIRootView root = go.GetComponent(typeof(IUIRootView)) as IUIRootView;
                if (root != null && !roots.Contains(root))
                {
                    roots.Add(root);
                }
            }
            return roots.ToArray();
        }

        /// <summary>
        /// The first root view of the type, as a view that CreateSubView can be called on; null
        /// when there is none.
        /// </summary>
        public static IMediatableView GetUIRootView(UIScreenTypeId type)
        {
            foreach (IUIRootView root in GetUIRootViews())
            {
                if (root.rootType == type)
                {
                    return root as IMediatableView;
                }
            }
            return null;
        }
    }
}
