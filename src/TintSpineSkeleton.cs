/*
 * Copies color into the Spine skeleton's RGBA tint every frame, in edit mode too, skipping frames
 * until the skeleton exists.
 */
using UnityEngine;
using Spine.Unity;

[ExecuteInEditMode]
public class TintSpineSkeleton : MonoBehaviour {

    public SkeletonAnimation _skeletonAnimation;
    public Color color;

    void Awake()
    {
        // Applies the tint once before the first frame renders.
        Update();
    }

    void Update()
    {
        if (_skeletonAnimation != null && _skeletonAnimation.skeleton != null)
        {
            _skeletonAnimation.skeleton.R = color.r;
            _skeletonAnimation.skeleton.G = color.g;
            _skeletonAnimation.skeleton.B = color.b;
            _skeletonAnimation.skeleton.A = color.a;
        }
    }
}
