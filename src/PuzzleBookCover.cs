/*
 * Switches a book cover between its open and empty looks based on the player's level, and shows
 * the book's collection progress as a percentage or as a clear mark.
 */
using UnityEngine;

public class PuzzleBookCover : MonoBehaviour {

    public GameObject normalNode;
    public GameObject emptyNode;
    public GameObject clearNode;	
    public UILabel goalLabel;
    public int bookIndex;
    public GameObject newNode;

    public void SetCurrLevel(int currLevel, bool hasNew)
    {
        newNode.SetActive(hasNew);
        // Book n opens at level (n-1)*60, so book 1 opens at level 0 and book 3 at level 120.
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

    public void SetGoal(int currGet, int total)
    {
        if (clearNode == null || goalLabel == null)
        {
            return;
        }
        // The clear mark needs an exact match. For example, 3 of 4 gives "75%", and the integer
        // percentage rounds down.
        if (currGet == total)
        {
            clearNode.SetActive(true);
            goalLabel.gameObject.SetActive(false);
        }
        else
        {
            clearNode.SetActive(false);
            goalLabel.gameObject.SetActive(true);
            goalLabel.text = currGet * 100 / total + "%";
        }
    }
}
