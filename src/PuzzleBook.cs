/*
 * Shows one puzzle book as a set of pages. Pages 1 to catalogPageNum show a catalog of the book's
 * picture pages, and each later page shows one picture page with its puzzle pieces. InitPuzzleView
 * stores the services and opens page 1, and it must run before any other call. Navigation goes
 * through ShowPage, which runs ShowCatalogBase or ShowPics. Both read the user's progress and the
 * mission configs. When a page or the whole book is complete, a claimable award is shown, and
 * claiming it sends local mail and removes the pending award from the user. Navigation and claim
 * buttons share a 0.5 s input lock.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using Alsanor.Hex4;

public class PuzzleBook : MonoBehaviour {

    const string PIC_DIR = "Materials/puzzle/";
    public int bookIndex;
    public GameObject pageNode;
    public GameObject preBt;
    public GameObject nextBt;
    public UIGrid catalogGrid;
    public GameObject catalogPref;
    public GameObject catalogNode;
    public GameObject pageClearNode;
    public UILabel bookTitle;
    public UILabel completeLabel;
    public UILabel cornerName;
    public UILabel cornerPicNum;
    public UISprite rewardIcon1;
    public UISprite rewardIcon2;
    public UISprite rewardIcon3;
    public UILabel rewardNum1;
    public UILabel rewardNum2;
    public UILabel rewardNum3;
    public GameObject hideNode;
    public GameObject picPref;
    public UILabel levelLimit;
    public GameObject hasBookAwardNode;
    public GameObject noBookAwardNode;
    public GameObject hasPageAwardNode;
    public GameObject noPageAwardNode;
    public GameObject clearHideNode;
    public Animator bookClearAnimator;
    public GameObject bookClear;
    public Animator pageClearAnimator;
    public GameObject pageClear;
    public Action<bool> onGetAward;

    [HideInInspector]
    public int totalPage;
    [HideInInspector]
    public int catalogPageNum;
    [HideInInspector]
    public int pageId
    {
        get
        {
            // Key of the picture page on screen. For example, bookIndex 2, catalogPageNum 1 and
            // currPageIndex 3 give 2*10+3-1 = 22, the same key ShowPics builds as
            // bookIndex*10+page.
            return bookIndex * 10 + currPageIndex - catalogPageNum;
        }
    }

    public UITexture picTexture;
    public PuzzlePic[] puzzlePicsGroup;
    Transform cornerNameTrans;
    List<PuzzlePic> puzzlePics;

    int currPageIndex;
    int maxPage;

    IUser user;
    IPuzzleMissionConfigList missionConfigList;
    List<PuzzleCatalog> catalogs;
    GameObject currPageNode;
    Transform gridTrans;
    ILocalizationService localizationService;
    IRewardDic rewardDic;

    /// <summary>
    /// Number of picture pages (totalPage minus the catalog pages). It caps the catalog entries
    /// that are shown and is the divisor for the completion percentage.
    /// </summary>
    int catalog_num;

    bool _hasBookReward;

    /// <summary>
    /// The setter also switches the has-award and no-award nodes, so the field should only be
    /// changed through this property.
    /// </summary>
    private bool hasBookReward
    {
        get
        {
            return _hasBookReward;
        }
        set
        {
            _hasBookReward = value;
            hasBookAwardNode.SetActive(value);
            noBookAwardNode.SetActive(!value);
        }
    }

    bool isPageClear;
    bool _hasPageReward;
    /// <summary>
    /// Unlike the book setter, this one only switches hasPageAwardNode. ShowPics and GetPageAward
    /// set noPageAwardNode themselves.
    /// </summary>
    private bool hasPageReward
    {
        get
        {
            return _hasPageReward;
        }
        set
        {
            _hasPageReward = value;
            hasPageAwardNode.SetActive(value);
        }
    }

    /// <summary>
    /// Input lock shared by navigation and claim buttons. LockUI clears it and DelayUnlockUI sets
    /// it again.
    /// </summary>
    private bool _isAcceptInput = true;

    public void InitPuzzleView(IUser user, IPuzzleMissionConfigList missionConfigList, ILocalizationService _localizationService, IRewardDic rewardDic)
    {
        picPref.SetActive(false);
        // totalPage must be greater than catalogPageNum, otherwise the integer percentage below
        // divides by zero.
        catalog_num = totalPage - catalogPageNum;
        this.rewardDic = rewardDic;
        if (user.maxLevelIndex >= bookIndex * 60)
        {
            maxPage = 5;
        }
        else
        {
            maxPage = (user.maxLevelIndex % 60) / 12 + 1;
        }

        pageNode.SetActive(false);
        catalogNode.SetActive(false);

        bookTitle.text = _localizationService.GetText("theme_name_" + bookIndex);

        int currPic = user.TotalPuzzlePicOfBook(bookIndex, 5);
        // Each picture page holds 4 pieces, so currPic/(catalog_num*4)*100 becomes
        // currPic*25/catalog_num. For example, 10 pieces over 5 pages gives 50%. Integer division
        // rounds down.
        completeLabel.text = (currPic * 25 / catalog_num) + "%";
        localizationService = _localizationService;
        if (gridTrans == null)
        {
            gridTrans = catalogGrid.transform;
        }
        // user, missionConfigList, localizationService and gridTrans are all set before
        // ShowPage(1), because ShowCatalogBase and ShowPics read them.
        this.user = user;
        this.missionConfigList = missionConfigList;

        ShowPage(1);

        bool hasBookComp = currPic == catalog_num * 4;
        // The book award counts as pending only when every piece is collected and the user still
        // holds award 1000+bookIndex.
        hasBookReward = (hasBookComp && user.HasPuzzleAward(1000 + bookIndex));

        SetBookReward();

        ShowClear(true, hasBookComp);
    }

    /// <summary>
    /// Plays or shows the "clear" mark for the book (isBook) or the current page. Both the animator
    /// and the static node are hidden first, so a page that is not clear shows neither.
    /// </summary>
    void ShowClear(bool isBook, bool isClear)
    {
        var clearAnimator = !isBook ? pageClearAnimator : bookClearAnimator;
        var clearNode = !isBook ? pageClear : bookClear;
        clearAnimator.gameObject.SetActive(false);
        clearNode.SetActive(false);
        if (!isClear)
        {
            return;
        }
        // Ids used for the "new" flag: 2000+pageId for a page and 1000+bookIndex for a book. These
        // are the same ids used for the awards.
        var id = !isBook ? pageId + 2000 : bookIndex + 1000;
        bool isNew = user.HasPuzzleNew(id);
        if (isNew)
        {
            // On a first clear, the animation starts after 0.1 s for a page or 0.8 s for a book.
            // After another 0.8 s the animation is swapped for the static node. The flag is
            // removed right away, so later visits show only the static node.
            var delayTime = !isBook ? 0.1f : 0.8f;
            Loom.QueueOnMainThread(() =>
            {
                clearAnimator.gameObject.SetActive(true);
                clearAnimator.enabled = true;
            }, delayTime);

            Loom.QueueOnMainThread(() =>
            {
                clearNode.SetActive(true);
                clearAnimator.gameObject.SetActive(false);
            }, delayTime + 0.8f);
            user.RemovePuzzleNew(id);
            
        }
        else
        {
            clearNode.SetActive(true);
        }
    }

    public void ShowNextPage()
    {
        // The lock is taken before the bounds check, so a click on the last page still blocks
        // input for 0.5 s.
        if (!LockUI(0.5f)) return;
        if (currPageIndex < totalPage)
        {
            ShowPage(currPageIndex + 1);
        }   
    }

    public void ShowPrePage()
    {
        if (!LockUI(0.5f)) return;
        if (currPageIndex > 1)
        {
            ShowPage(currPageIndex - 1);
        }
    }

    public void OnCatalogClick(PuzzleCatalog catalog)
    {
        // Catalog entries number their picture pages from 1, so the catalog pages come first in
        // the offset. For example, catalogPageNum 1 and entry 3 give page 4.
        int targetPageIndex = catalogPageNum + catalog.pageIndex;
        if (targetPageIndex <= totalPage)
        {
            ShowPage(targetPageIndex);
        }
    }

    void ShowPage(int page)
    {
        currPageIndex = page;

        if (currPageNode != null)
        {
            currPageNode.SetActive(false);
        }
        // Page numbers up to catalogPageNum show the catalog. Higher numbers show a picture page.
        if (catalogPageNum >= page)
        {
            currPageNode = catalogNode;
            ShowCatalogBase();
        }
        else
        {
            currPageNode = pageNode;
            ShowPics();
        }
        currPageNode.SetActive(true);
        // The arrows are shown only when a move in that direction stays within 1..totalPage.
        nextBt.SetActive(currPageIndex < totalPage);
        preBt.SetActive(currPageIndex > 1);
        DefaultButton.audioService.Play(AudioId.MailBoxOpen, true);
    }

    void ShowCatalogBase()
    {
        // The five catalog entries are created once under the grid and then reused. A prefab
        // instance without a PuzzleCatalog component is destroyed and skipped.
        if (catalogs == null)
        {
            catalogs = new List<PuzzleCatalog>();
            for (int i = 1; i <= 5; i++)
            {
                GameObject o = GameObject.Instantiate(catalogPref) as GameObject;
                if (o != null)
                {
                    PuzzleCatalog ctl = o.GetComponent<PuzzleCatalog>();
                    if (ctl != null)
                    {
                        o.name = i.ToString();
                        Transform t = o.transform;
                        t.parent = gridTrans;
                        t.localScale = Vector3.one;
                        ctl.pageIndex = i;
                        o.SetActive(true);
                        catalogs.Add(ctl);
                    }
                    else
                    {
                        GameObject.Destroy(o);
                    }
                }
            }
            catalogGrid.repositionNow = true;
        }

        int j = 0;
        int book = 0;
        int page = 0;
        IPuzzleMissionConfig mission = null;
        foreach (PuzzleCatalog c in catalogs)
        {
            // Only the first catalog_num entries are shown, so a book with fewer picture pages
            // hides the rest.
            if (j >= catalog_num)
            {
                c.gameObject.SetActive(false);
            }
            else
            {
                // Page key and first mission of that page. For example, bookIndex 2 with entry 3
                // gives page key 23 and mission 231, whose minLevel locks the page when
                // maxLevelIndex+1 is below it.
                book = bookIndex * 10 + c.pageIndex;
                page = user.TotalPuzzlePicOfPage(book);
                mission = missionConfigList.GetPuzzleMission(book * 10 + 1);
                bool isLock = user.maxLevelIndex + 1 < mission.minLevel;
                // The "new" badge appears only on a page that has at least one collected piece.
                c.SetCurrLevel(isLock, mission.minLevel, bookIndex, localizationService, user.HasNewOfPage(book) && page > 0);
                c.SetGoal(page, 4);
                c.gameObject.SetActive(true);
            }
            j++;
        }
    }

    void SetBookReward()
    {
        IReward reward1 = rewardDic.GetItemByID(1001 + bookIndex * 10);
        IReward reward2 = rewardDic.GetItemByID(1002 + bookIndex * 10);
        // When reward id 1001+bookIndex*10 is missing, the 1002 reward moves into slot 1, so a
        // single reward never leaves the first slot empty.
        if (reward1 == null)
        {
            reward1 = reward2;
            reward2 = null;
        }
        if (reward1 != null)
        {
            rewardIcon1.spriteName = reward1.icon;
            rewardNum1.text = "x" + reward1.num;
        }
        if (reward2 != null)
        {
            rewardIcon2.spriteName = reward2.icon;
            rewardNum2.text = "x" + reward2.num;
        }
        rewardIcon1.gameObject.SetActive(reward1 != null);
        rewardNum1.gameObject.SetActive(reward1 != null);
        rewardIcon2.gameObject.SetActive(reward2 != null);
        rewardNum2.gameObject.SetActive(reward2 != null);
    }

    void SetPageReward()
    {
        // The page reward id is 2000+pageId. When no reward is found, icon 3 and its label keep
        // their last values.
        IReward reward = rewardDic.GetItemByID(2000 + pageId);
        if (reward != null)
        {
            rewardIcon3.spriteName = reward.icon;
            rewardNum3.text = "x" + reward.num;
        }   
    }

    void InitPics()
    {
        // puzzlePics is built from puzzlePicsGroup only once. If the group is null, the list stays
        // null.
        if (puzzlePics != null)
        {
            return;
        }
        if (puzzlePicsGroup != null)
        {
            puzzlePics = new List<PuzzlePic>(puzzlePicsGroup);
            return;
        }
    }

    public void OnClose()
    {
        picTexture.gameObject.SetActive(false);
    }

    void ShowPics()
    {
        if (cornerNameTrans == null)
        {
            cornerNameTrans = cornerName.gameObject.transform;
        }
        InitPics();
        int page = currPageIndex - catalogPageNum;
        picTexture.gameObject.SetActive(true);
        // Base index of the picture page. For example, bookIndex 2 and page 3 give 230, so the
        // texture is loaded from PIC_DIR + "230" and mission 231 decides the lock.
        int picIndex = bookIndex * 100 + page * 10;
        picTexture.mainTexture = Resources.Load(PIC_DIR + picIndex, typeof(Texture)) as Texture;
        IPuzzleMissionConfig mission = missionConfigList.GetPuzzleMission(picIndex + 1);
        bool isLock = user.maxLevelIndex + 1 < mission.minLevel;
        if (isLock)
        {
            cornerName.text = "????";
            // A locked page shows "????" and moves the corner label 65 to the right.
            cornerNameTrans.localPosition = new Vector3(65, 680);
        }
        else
        {
            cornerName.text = localizationService.GetText(string.Format("mapcorner{0}_{1}", bookIndex, page));
            cornerNameTrans.localPosition = new Vector3(0, 680);
        }
        hideNode.SetActive(!isLock);
        int currPic = user.TotalPuzzlePicOfPage(bookIndex * 10 + page);
        // A page counts as clear only at exactly 4 collected pieces.
        isPageClear = currPic == 4;
        pageClearNode.SetActive(isPageClear);
        clearHideNode.SetActive(!isPageClear);
        cornerPicNum.text = currPic.ToString();
        bool updateGetPic = false;
        for (int i = 0; i < puzzlePics.Count; i++)
        {
            // Piece i has index base+i+1, for example 231..234 on page 23. mission keeps the last
            // piece's config after the loop, and that config supplies the level range below.
            picIndex = bookIndex * 100 + page * 10 + i + 1;
            mission = missionConfigList.GetPuzzleMission(picIndex);
            updateGetPic |= puzzlePics[i].SetPic(mission, picIndex, user.IsGetPuzzlePic(bookIndex, page, i + 1), isLock, localizationService, user);
        }
        if (updateGetPic)
        {
            // SetPic returns true when it cleared a "new" flag. Saving once after the loop stores
            // all of those changes together.
            user.SavePlayerPrefs();
        }
        if (mission != null)
        {
            levelLimit.text = localizationService.GetText("puzzle_mission_ui_lvl_limit", mission.minLevel, mission.maxLevel);
        }
        hasPageReward = isPageClear && user.HasPuzzleAward(2000 + pageId);
        // Shown only for a clear page whose award was already claimed.
        noPageAwardNode.SetActive(isPageClear && !hasPageReward);
        SetPageReward();
        ShowClear(false, isPageClear);
    }

    public void ShareHide(bool hide)
    {
        // Does nothing until ShowPics has built the piece list.
        if (puzzlePics == null)
        {
            return;
        }
        int length = puzzlePics.Count;
        for (int i = 0; i < length; i++)
        {
            puzzlePics[i].ShareHide(hide);
        }  
    }

    public void GetPageAward()
    {
        if (!LockUI(0.5f))
        {
            return;
        }
        // Claiming works only while the award is pending. The flag is cleared first, so a second
        // tap after the lock ends does nothing.
        if (hasPageReward)
        {
            hasPageReward = false;
            noPageAwardNode.SetActive(isPageClear);
            user.AddLocalMail("puzzle_" + (2000 + pageId).ToString(), -1);
            user.RemovePuzzleAward(2000 + pageId);
            if (onGetAward != null)
            {
                onGetAward(false);
            }
        }  
    }

    public void GetBookAward()
    {
        if (!LockUI(0.5f))
        {
            return;
        }
        if (hasBookReward)
        {
            hasBookReward = false;
            // Mails the same two reward ids that SetBookReward shows, then removes the book award
            // 1000+bookIndex.
            user.AddLocalMail("puzzle_" + (1001 + bookIndex * 10).ToString(), -1);
            user.AddLocalMail("puzzle_" + (1002 + bookIndex * 10).ToString(), -1);
            user.RemovePuzzleAward(1000 + bookIndex);
            if (onGetAward != null)
            {
                onGetAward(true);
            }
        }   
    }

    protected bool LockUI(float delayTime = 0.5f)
    {
        // Unity cannot start a coroutine on an inactive object, so an inactive book clears the
        // lock and rejects the input.
        if (!this.gameObject.activeInHierarchy)
        {
            _isAcceptInput = true;
            return false;
        }
        // The first call takes the lock and returns true. Later calls return false until
        // DelayUnlockUI releases the lock after delayTime.
        if (_isAcceptInput)
        {
            _isAcceptInput = false;
            StartCoroutine(DelayUnlockUI(delayTime));
            return true;
        }
        return false;
    }

    IEnumerator DelayUnlockUI(float lockTime)
    {
        yield return new WaitForSeconds(lockTime);
        _isAcceptInput = true;
    }
}
