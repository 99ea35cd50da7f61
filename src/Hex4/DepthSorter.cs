/*
 * Once in Awake, adds depth to every UIWidget on this object and its active children; for example,
 * a widget at 10 with depth 5 ends at 15.
 */
using UnityEngine;

namespace Alsanor.Hex4
{
    public class DepthSorter : MonoBehaviour
    {
        public int depth;

        private void Awake()
        {
            UIWidget[] widgets = GetComponentsInChildren<UIWidget>();
            foreach (UIWidget widget in widgets)
            {
                widget.depth += depth;
            }
        }
    }
}
