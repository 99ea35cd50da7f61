/*
 * Shows one puzzle piece on a picture page: its mission goal and progress, or "????" when hidden.
 * A piece collected for the first time fades in. A piece not yet collected can show a tip. SetPic
 * resets the whole display on each call and reports whether it cleared a "new" flag, so the caller
 * can save.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Alsanor.Hex4;

public class PuzzlePic : MonoBehaviour {
    public GameObject emptyNode;
    public UILabel goalLabel;
    public UILabel progressLabel;
    public IPuzzleMissionConfig missionConfig;
    public int picId;
    public GameObject tipNode;
    public UILabel tipLabel;
    public GameObject tipBt;
    public GameObject newNode;
    public GameObject shareHideNode;
    public TweenAlpha ta;
    /// <summary>
    /// Local copy of the user's "new" piece ids, taken on the first SetPic. Later SetPic calls and
    /// RemoveNew change only this copy, and RemoveNew does not update the user's list.
    /// </summary>
    IList<int> newList;
    /// <summary>
    /// Set while the fade-in plays, so ShowTips does nothing then.
    /// </summary>
    bool noTip;

    public bool SetPic(IPuzzleMissionConfig missionConfig, int picId, bool isGet, bool hide, ILocalizationService localizationService, IUser user) {
        bool updateGetPic = false;
        if (newList == null) {
            newList = new List<int>(user.puzzleNew);
        }
        newNode.SetActive(false);
        this.picId = picId;
        this.missionConfig = missionConfig;
        // A mission with id 0 hides the piece whatever the caller asks.
        if (missionConfig.id == 0) {
            hide = true;
        }
        tipBt.SetActive(!hide);
        emptyNode.gameObject.SetActive(true);
        // The fade is rewound and stopped on every call, so reused pieces never carry over an old
        // animation.
        ta.ResetToBeginning();
        ta.enabled = false;
        noTip = false;
        if (hide) {
            goalLabel.text = "????";
            progressLabel.text = string.Empty;
        } else {
            goalLabel.text = localizationService.GetText(missionConfig.desc, missionConfig.goalPara1);
            int currProgress = user.missionData.GetMissionData(missionConfig.id);
            // countType 1 shows the one-time progress text. Any other value shows progress against
            // goalPara1.
            if (missionConfig.countType == 1) {
                progressLabel.text = localizationService.GetText("puzzle_mission_ui_progress_onetime", currProgress);
            } else {
                progressLabel.text = localizationService.GetText("puzzle_mission_ui_progress_total", currProgress, missionConfig.goalPara1);
            }
            if (isGet) {
                // A collected piece still flagged as new plays the fade and drops the flag from
                // both lists, which makes this method return true. An already known piece hides
                // its empty cover at once.
                if (newList.Contains(picId)) {
                    noTip = true;
                    ta.enabled = true;
                    ta.Play();
                    newList.Remove(picId);
                    user.RemovePuzzleNew(picId);
                    updateGetPic = true;
                } else {
                    emptyNode.gameObject.SetActive(false);
                }
            } else {
                if (missionConfig.tips != null) {
                    tipLabel.text = localizationService.GetText(missionConfig.tips);
                }
            }
        }
        HideTips();
        return updateGetPic;
    }

    public void TweenAlphaEnd() {
        // Ends the fade by stopping the tween and hiding the empty cover, leaving the collected
        // piece in view.
        ta.enabled = false;
        emptyNode.gameObject.SetActive(false);
    }

    public void ShowTips() {
        if (noTip) {
            return;
        }
        tipNode.SetActive(true);
    }

    public void HideTips() {
        tipNode.SetActive(false);
    }

    public void ShareHide(bool hide) {
        if (shareHideNode != null) {
            shareHideNode.SetActive(!hide);
        }
    }

    public void RemoveNew() {
        if (newList != null) {
            newList.Remove(picId);
        }
        newNode.SetActive(false);
    }
}
