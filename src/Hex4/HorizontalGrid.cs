/*
 * Lays out cloned children in a scrollable horizontal row and pages through it. AddChild places
 * each child one width step past the last, RemoveAllChild empties the list and the transform
 * together, OnPre and OnNext shift the view by 500 units within bounds, and Update shows or hides
 * the paging buttons from the scroll offset.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

namespace Alsanor.Hex4
{
	public class HorizontalGrid : MonoBehaviour
	{
		public int width;
		public int showNum;
		public UIButton preBtn;
		public UIButton nextBtn;
		public UIScrollView scrollview;
		private List<GameObject> children = new List<GameObject>();
        /// <summary>
        /// Countdown for Update's button check; reset to 10 once it drops below zero, so the check
        /// runs about every eleven frames.
        /// </summary>
        private int frameCount = 10;
		public List<GameObject> GetChildren()
		{
			return children;
		}

        void Update()
        {
            if (frameCount < 0)
            {
                frameCount = 10;
                if (children !=null && children.Count > showNum)
                {
						 float currentPos = scrollview.panel.clipOffset.x;
						 // The clip offset divided by half the panel width gives a page index,
						 // truncated: offset 900 in a 600-wide panel gives 3.
						 float visiable = currentPos/(scrollview.panel.width/2);
					 int visiableIndex = (int)visiable;
					 // Index 0 hides previous, index children.Count - showNum hides next, and
					 // anything else shows both.
					 if ( visiableIndex == 0)
					 {
						 preBtn.gameObject.SetActive(false);
                        nextBtn.gameObject.SetActive(true);
					 }else if (visiableIndex == (children.Count - showNum) )
					 {
                        preBtn.gameObject.SetActive(true);
                        nextBtn.gameObject.SetActive(false);
                    }
					else
					 {
                        preBtn.gameObject.SetActive(true);
                        nextBtn.gameObject.SetActive(true);
                    }
                }
                else
                {
                    preBtn.gameObject.SetActive(false);
                    nextBtn.gameObject.SetActive(false);
                }
            }
            frameCount--;
        }

		public void OnPre()
		{
            scrollview.MoveRelative(new Vector3(500,0,0));
            scrollview.RestrictWithinBounds(true);
		}

		public void OnNext()
		{
			scrollview.MoveRelative(new Vector3(-500, 0, 0));
			scrollview.RestrictWithinBounds(true);
		}

		public GameObject AddChild(GameObject child, string name)
		{
			GameObject newObj = Instantiate<GameObject>(child);
			newObj.transform.SetParent(transform);
			newObj.transform.localPosition = new Vector3(width * children.Count, 0, 0);
			newObj.transform.localScale = new Vector3(1.2f, 1.2f, 1);
			children.Add(newObj);
			newObj.name = name;
			newObj.SetActive(true);
			return newObj;
		}

		public void ReSetCenter()
		{
			scrollview.ResetPosition();
		}

		public void RemoveAllChild()
		{
			children.Clear();
			NGUITools.DestroyChildren(this.transform);
		}
	}
}
