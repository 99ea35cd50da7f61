/*
 * Plays a one-second flower effect under this object and ignores calls while one is running.
 */
using UnityEngine;

public class MypageAvatarEffect : MonoBehaviour {

	private const string FLOWER = "Prefabs/MyPage/Animation/Flowers";
	private float scale = 1f;

	private bool acceptInput = true;


	public void Play()
	{
		if(!acceptInput)
		{
			return;
		}

		acceptInput = false;

		// The prefab is loaded from Resources on every call.
		GameObject recipeResPrefab = (GameObject)Resources.Load(FLOWER);
		GameObject obj = (GameObject)Instantiate(recipeResPrefab);
		obj.transform.SetParent(transform);
		obj.SetActive(true);
		obj.transform.localScale = new Vector3(scale, scale, 1);
		obj.transform.localPosition = Vector3.zero;
		
		Animation anim = obj.GetComponent<Animation>();
		if (anim != null ) {
			anim.Play();
		}

		// After one second StopPlay destroys every child of this transform, not only the effect,
		// then accepts input again.
		Invoke("StopPlay", 1);
	}

	void StopPlay()
	{
		NGUITools.DestroyChildren(transform);


		acceptInput = true;
	}


}
