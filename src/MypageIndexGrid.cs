/*
 * Page indicator row: SetIndex appends dots to the grid and selects the first, and Toggle marks
 * one dot selected.
 */
using UnityEngine;
using System.Collections.Generic;

public class MypageIndexGrid : MonoBehaviour {
	public UIGrid grid;
	public GameObject indexObj;
	
	[HideInInspector]
	private List<Transform> indexList;
	
	/// <summary>
	/// Existing children are kept, so calling SetIndex twice without Clear gives two sets of dots;
	/// num of zero or less adds nothing.
	/// </summary>
	public void SetIndex(int num)
	{

		indexList = grid.GetChildList();
		
		if (num > 0) {
			for (int i = 0; i < num; i ++) {
				
				GameObject indexDot = CreateItem(indexObj);
				grid.AddChild(indexDot.transform);
				indexDot.transform.localScale = Vector3.one;
				
			}
			
			// Reposition runs at once before the list is read again, so the new dots are included.
			grid.repositionNow = true;
			grid.Reposition();
			
			indexList = grid.GetChildList();

			Toggle(0);


		}
		
	}
	
	
	public void Clear()
	{
		NGUITools.DestroyChildren(grid.transform);
	}
	
	GameObject CreateItem(GameObject src)
	{
		GameObject itemObject = Instantiate(src) as GameObject;
		return itemObject;
	}
	
	/// <summary>
	/// 设置指定index为选中状态
	/// </summary>
	/// <param name="index">Index.</param>
	public void Toggle(int index)
	{
		// An index outside the list leaves every dot off; nothing happens while indexList is null,
		// and each child needs a MypageIndex.
		for (int i = 0; ( indexList != null && i < indexList.Count) ; i ++) {
			MypageIndex curObj = indexList[i].GetComponent<MypageIndex>();
			
			if (i == index) {
				curObj.SetIndexState(true);
			}else {
				curObj.SetIndexState(false);
			}
		}
	}
}
