/*
 * Drives combo feedback. A positive count writes "N combo", sets the matching mini animator and
 * the number animator to state 1, and a coroutine puts the number back to state 0 after 0.8
 * seconds. A count of -1 sends every mini animator to state 2 after one second.
 */
using UnityEngine;
using System.Collections;

public class ComboView : MonoBehaviour {
	public Animator[] miniAnimators;
	public Animator comboNumAnimator;
    public UILabel comboNumLabel;

    public void SetComboNum (int num)
    {
        if (num == 0)
            return;
        if (num == -1)
        {
            StartCoroutine(DelayHideMini());
        }
        else
        {
            comboNumLabel.text = num + " combo";
            if (num <= miniAnimators.Length)
            {
                // Counts are 1-based, so a count of 3 plays miniAnimators[2]; counts beyond the
                // array only update the label and the number animator.
                var m = miniAnimators[num - 1];
                m.SetInteger("state", 1);
            }
            comboNumAnimator.SetInteger("state", 1);
            StartCoroutine(DelayHideNum());
        }

    }

    private IEnumerator DelayHideMini()
    {
        yield return new WaitForSeconds(1f);
		ResetMini();
    }
    
    private IEnumerator DelayHideNum()
    {
        yield return new WaitForSeconds(0.8f);
		 comboNumAnimator.SetInteger("state",0);
    }
	
	public void ResetMini(){
		
		for(int i=0;i<miniAnimators.Length;i++){
			 var m = miniAnimators[i];
			 m.SetInteger("state", 2);
		}
	}
}
