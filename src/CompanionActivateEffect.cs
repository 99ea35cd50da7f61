/*
 * Plays the Animator's "activate" trigger and passes ShowParticles and AnimationFinished calls on
 * to delegates that another component must assign first.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(Animator))]
public class CompanionActivateEffect : MonoBehaviour
{
    public System.Action showParticles { get; set; }
    public System.Action animationFinished { get; set; }
    
	public void PlayAnimation()
	{
        Animator animator = GetComponent<Animator>();
        // Resetting first clears any pending trigger, so a repeated call starts one clean
        // activation.
        animator.ResetTrigger("activate");
        animator.SetTrigger("activate");
    }
    
    public void ShowParticles()
    {
        showParticles();
    }

    public void AnimationFinished()
    {
        animationFinished();
    }
}
