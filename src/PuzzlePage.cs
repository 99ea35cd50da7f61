/*
 * Switches a page between its open and empty nodes. A page opens once currLevel reaches
 * (bookIndex-1)*60.
 */
using UnityEngine;

public class PuzzlePage : MonoBehaviour {
    public GameObject normalNode;
    public GameObject emptyNode;
    public int bookIndex;

    public void SetCurrLevel(int currLevel)
    {
        if (currLevel >= (bookIndex - 1) * 60)
        {
            normalNode.SetActive(true);
            emptyNode.SetActive(false);
        }
        else
        {
            normalNode.SetActive(false);
            emptyNode.SetActive(true);
        }
    }
}
