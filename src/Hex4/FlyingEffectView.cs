/*
 * Moves the first SpriteRenderer under this effect's parent to sorting order 1000 and swaps in the
 * _nonMasked material.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
namespace Alsanor.Hex4
{
    public class FlyingEffectView : EffectView
    {
        public Material _nonMasked;

        public override void Init(IDictionary<string, object> options)
        {
            // Throws if there is no parent or no SpriteRenderer under it; this object counts as
            // being under it.
            SpriteRenderer sprRenderer = transform.parent.GetComponentInChildren<SpriteRenderer>();
            Debug.Log(">>>>>> FlyingEffectView " + sprRenderer.sprite.name);
            sprRenderer.sortingOrder = 1000;
            sprRenderer.material = _nonMasked;
        }

    }
}
