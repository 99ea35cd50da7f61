/*
 * Plays the default clip of this object's Animation when the object is enabled and stops it when
 * disabled. An object without an Animation is left alone.
 */
using UnityEngine;

namespace Alsanor.Hex4
{
    public class EnableDisableAnimation : MonoBehaviour
    {
        void OnEnable()
        {
            if (GetComponent<Animation>())
                GetComponent<Animation>().Play();
        }

        void OnDisable()
        {
            if (GetComponent<Animation>())
                GetComponent<Animation>().Stop();
        }
    }
}
