/*
 * Claims in one pass every mission of the chosen list whose stored value lies in 1000–1999. It
 * adds a reward row for each to rewardGrid and reports each reward through onGetAward, so the
 * mediator can apply it. SetMissionList must be called before GetAllAward, which reads the three
 * references it stores. Button presses go through LockUI, which admits one press per lock period
 * and reopens input through a named Invoke of ResetInput.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

namespace Alsanor.Hex4
{
    public class MissionAwardView : Alsanor.Strange.Mediators.MediatableView, IMissionAwardView
    {
        #region ViewObject
        public GameObject rewardPrefab;
        public GameObject rewardNode;
        public UIGrid rewardGrid;
        #endregion

        // 按钮锁定动画时间
        const float BUTTON_CLICK_ANIMATION_TIME = 1f;
        // 按钮锁定时间
        const float BUTTON_CLICK_LOCK_TIME = 1f;

        /// <summary>
        /// False while a lock from LockUI is active; ResetInput or UnlockUI sets it back to true.
        /// </summary>
        bool _isAcceptInput = true;

        IMissionConfigList missionConfigs;
        MissionData missionData;
        IRewardDic rewardDic;

        ILocalizationService localService;

        public event System.Action onCancel;
        public event System.Action<IReward, bool, IMissionConfig> onGetAward;
        public event System.Action onRefreshMissionNum;
        public event System.Action<bool> onEnableMap;

        /// <summary>
        /// Set from the mediator's args; true makes GetAllAward use DailyMissionConfigs.
        /// </summary>
        public bool isDailyMission { private get; set; }

        /// <summary>
        /// 设置任务列表
        /// </summary>
        /// <param name="missionConfigs"></param>
        /// <param name="missionData"></param>
        /// <param name="rewardDic"></param>
        /// <param name="localServiceParam"></param>
        public void SetMissionList(IMissionConfigList missionConfigs, MissionData missionData, IRewardDic rewardDic, ILocalizationService localServiceParam)
        {
            this.missionConfigs = missionConfigs;
            this.missionData = missionData;
            this.rewardDic = rewardDic;
            localService = localServiceParam;
        }

        public void GetAllAward()
        {
            // Rows from an earlier pass are cleared, so only this pass's claims are shown.
            NGUITools.DestroyChildren(rewardGrid.transform);
            IList<IMissionConfig> missionList;
            if (isDailyMission)
            {
                missionList = missionConfigs.DailyMissionConfigs;
            }
            else
            {
                missionList = missionConfigs.MissionConfigs;
            }

            int number = 0;
            int mission = 0;
            foreach (IMissionConfig i in missionList)
            {
                number = missionData.GetMissionData(i.id);
                // Only values from 1000 to 1999 are claimed: 1500 is handled, while 999 and 2000
                // are skipped.
                if (number < 1000 || number >= 2000)
                {
                    continue;
                }
                missionData.SetMissionState(i.id, 2);
                GameObject gob = NGUITools.AddChild(rewardGrid.gameObject, rewardPrefab);
                gob.SetActive(true);
                MissionRewardItem item = gob.GetComponent<MissionRewardItem>();
                IReward reward = rewardDic.GetItemByID(i.packId);
                reward.desc = localService.GetText(reward.desc_key);

                // Each reward goes out with showConfirm false, so the mediator opens no confirm
                // dialog per row.
                onGetAward(reward, false, i);

                item.SetRewardInfo(reward, i.missionName);
                mission++;
            }

            // With nothing claimed, the grid is not repositioned and no count refresh is raised.
            if (mission == 0)
            {
                return;
            }

            rewardGrid.Reposition();
            onRefreshMissionNum();
        }

        /// <summary>
        /// 退出
        /// </summary>
        public void Close()
        {
            // The lock lasts 1 second, the same as the delay below, so input reopens at about the
            // time onCancel fires.
            if (false == LockUI(BUTTON_CLICK_LOCK_TIME))
            {
                return;
            }
            StartCoroutine(DelayInvoke(() =>
            {
                onCancel.Invoke();
                NGUITools.DestroyChildren(rewardGrid.transform);
            }, BUTTON_CLICK_LOCK_TIME));
        }

        private void ResetInput()
        {
            _isAcceptInput = true;
        }

        /// <summary>
        /// 延时调用
        /// </summary>
        /// <param name="act"></param>
        /// <param name="delay"></param>
        /// <returns></returns>
        protected IEnumerator DelayInvoke(System.Action act, float delay = 1f)
        {
            yield return new WaitForSeconds(delay);
            if (act != null)
                act();
        }

        /// <summary>
        /// 外面点击
        /// </summary>
        public void UpOutBounds()
        {
        }

        /// <summary>
        /// 锁定UI
        /// </summary>
        /// <param name="delayTime"></param>
        /// <returns></returns>
        protected bool LockUI(float delayTime = 1f)
        {
            if (_isAcceptInput)
            {
                _isAcceptInput = false;
                // Invoke finds ResetInput by name, so renaming that method leaves input locked for
                // good.
                Invoke("ResetInput", delayTime);
                return true;
            }
            else
            {
                return false;
            }
        }

        /// <summary>
        /// 解锁UI
        /// </summary>
        protected void UnlockUI()
        {
            _isAcceptInput = true;
        }

    }
}
