/*
 * Shows one catalog entry for a picture page: its corner sprite, a locked or named title, a "new"
 * badge and the number of collected pieces or a clear mark. PuzzleBook creates five of these and
 * calls SetCurrLevel and then SetGoal on each one it shows.
 */
using UnityEngine;

public class PuzzleCatalog : MonoBehaviour {

    public GameObject normalNode;
    public GameObject clearNode;
    public UILabel goalLabel;
    public UISprite cornerSprite;
    public int pageIndex;
    public UILabel themeTitle;
    public GameObject newNode;
    /// <summary>
    /// Starts at -1 so the first SetCurrLevel always sets the sprite.
    /// </summary>
    int currBook = -1;
    public void SetCurrLevel(bool isLock, int minLevel, int currBook, Alsanor.Hex4.ILocalizationService localizationService, bool hasNew)
    {
        newNode.SetActive(hasNew);
        // Sprite is rebuilt only when the book changes; the title follows the lock state on every call.
        if (this.currBook != currBook)
        {    
            this.currBook = currBook;
            // For example, book 2 and page 3 give sprite "corner_23".
            cornerSprite.spriteName = "corner_" + (currBook * 10 + pageIndex);
        }
        if (isLock)
        {
            // A locked page shows the level needed to unlock it in place of the page name.
            themeTitle.text = localizationService.GetText("puzzle_mission_page_unlock_label", minLevel);
        }
        else
        {
            themeTitle.text = localizationService.GetText(string.Format("mapcorner{0}_{1}", currBook, pageIndex));
        }
    }

    public void SetGoal(int currGet, int total = 4)
    {
        if (clearNode == null || goalLabel == null)
        {
            return;
        }
        // Uses >= rather than the exact match of PuzzleBookCover, and below the total it shows the
        // raw count, for example "3".
        if (currGet >= total)
        {
            clearNode.SetActive(true);
            goalLabel.gameObject.SetActive(false);
        }
        else
        {
            clearNode.SetActive(false);
            goalLabel.gameObject.SetActive(true);
            goalLabel.text = currGet.ToString();
        }
    }
}
