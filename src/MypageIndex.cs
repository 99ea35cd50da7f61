/*
 * Dot with an on and an off object, exactly one of them active.
 */
using UnityEngine;

/// <summary>
/// index点.
/// </summary>
public class MypageIndex : MonoBehaviour {
	public GameObject index_off;
	public GameObject index_on;


	public void SetIndexState(bool value)
	{
		if (value) {
			index_on.SetActive(true);
			index_off.SetActive(false);
		}else{
			index_on.SetActive(false);
			index_off.SetActive(true);
		}
	}

}
