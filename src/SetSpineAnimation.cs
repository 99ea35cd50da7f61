/*
 * Sets the Spine skeleton's current animation by name. It resets the animation to InitalStateName
 * whenever this object is enabled or disabled, in edit mode too.
 */
using UnityEngine;
using Spine.Unity;

[ExecuteInEditMode]
public class SetSpineAnimation : MonoBehaviour {

    public SkeletonAnimation _skeletonAnimation;
    public string InitalStateName = string.Empty;

    public void SetAnimation(string animationName)
    {
        _skeletonAnimation.AnimationName = animationName;
    }

    void OnEnable()
    {
        _skeletonAnimation.AnimationName = InitalStateName;
    }

    void OnDisable()
    {
        _skeletonAnimation.AnimationName = InitalStateName;
    }
}
