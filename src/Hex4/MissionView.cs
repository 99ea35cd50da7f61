/*
 * Drives a sliding mission panel with two tabs, normal and daily, each a grid of mission rows
 * built from one prefab. SetMissionList must run first: it stores the configs, mission data,
 * rewards and localization service that the tab, claim and refresh methods read later, and it
 * fills missionDic, which maps a mission id to its row. OnMission opens or closes the panel by
 * playing the Mission clip forward or backward. Claims update the data and hide rows, then raise
 * events with the reward or tab. Listeners push badge counts back through RefreshDailyMissionNum
 * and RefreshMissionNum.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

using Alsanor.Foundation.Json;
namespace Alsanor.Hex4
{
	public class MissionView : WireableView, IMissionView  
	{
		public GameObject missionPrefab;
		public UIGrid normalGrid;
		public UIGrid dailyGrid;
		public GameObject tab1,tab2;
		public GameObject tabBg1,tabBg2;
		public GameObject missionNode;
		public UIScrollView scrollView;
		public Animation animationController;
		public UILabel num_label1;
		public GameObject num_tip1;
		public GameObject ten_plus1;
		public UILabel num_label2;
		public GameObject num_tip2;
		public GameObject ten_plus2;
		public GameObject colliderObj;
		public GameObject getAllBt;
		public UILabel timeLabel;
		public GameObject bg;

		private IMissionConfigList missionConfigs;
		private MissionData missionData;
		private IRewardDic rewardDic;
		
		/// <summary>
		/// Row object for each shown mission id, filled by SetMissionList; an id present in both
		/// lists keeps the later daily row.
		/// </summary>
		private Dictionary<int,GameObject> missionDic;

		private List<MissionItemView> freshList;
		
		private GameObject currentNode;
		private GameObject lastNode;

		/// <summary>
		/// realtimeSinceStartup of the last countdown redraw, which FixedUpdate compares against.
		/// </summary>
		private float lastFreshTime;

		/// <summary>
		/// True only while the daily tab is shown, the only time the countdown label is visible.
		/// </summary>
		private bool doFresh;

		private int normalMissionNum,dailyMissionNum;

		/// <summary>
		/// True for the normal tab, false for daily; it also decides which stored count drives the
		/// get-all button.
		/// </summary>
		private bool isNormalMission;

		private ILocalizationService localService;

		private bool isOpen = false;

		/// <summary>
		/// Last counts passed to the Refresh methods, never below zero, kept so tab switches can
		/// redraw badges and the button without new input.
		/// </summary>
		private int DailyMissionNum;
		private int MissionNum;
		public event Action onCancel;
		public event Action<IReward,bool,IMissionConfig>  onGetAward;
		public event Action onRefreshMissionNum;
		public event Action onMission;
		public event Action<bool>  onEnableMap;
		public event Action<int>  onGetAllAward;
		/// <summary>
		/// Label text that ready daily rows get; like progressStr it is read by SetMissionList, so
		/// it must be set before that call.
		/// </summary>
		public string timeTitleStr 
		{
			private get;
			set;
		}
		public string progressStr 
		{
			private get;
			set;
		}

		public string missionAwardStr 
		{
			private get;
			set;
		}


		/// <summary>
		/// Background and click collider stay hidden until OnMission first opens the panel.
		/// </summary>
		void Start()
		{
			bg.SetActive(false);
			colliderObj.SetActive(false);
		}

		/// <summary>
		/// Opening always lands on the daily tab with the countdown running.
		/// </summary>
		void Init()
		{
			ShowDailyList();
			missionNode.SetActive(true);
			doFresh = false;
			lastFreshTime = 0;
		}

		/// <summary>
		/// Counters are zeroed even when the lock is refused; in that case doFresh and onCancel are
		/// skipped.
		/// </summary>
		void Clear()
		{
			normalMissionNum = 0;
			dailyMissionNum = 0;
			if(!LockUI(0.4f))
			{
				return;
			}
			doFresh = false;
			onCancel();
		}

		const int OFFSET_X = 1100;



		/// <summary>
		/// Locks input for 0.8 seconds, then toggles on isOpen: closing runs the Mission clip
		/// backward from its end, opening runs it forward from zero.
		/// </summary>
		public void OnMission()
		{
			NGUIMask.CurrentInstance.LockUI(0.8f);

			if(isOpen)
			{
                onEnableMap(true);

				// Speed -1 with time set to the clip length makes the same clip play in reverse.
				animationController["Mission"].speed = -1;

				animationController["Mission"].time = animationController["Mission"].length;
				animationController.wrapMode = WrapMode.Once;
				animationController.Play("Mission");
				isOpen = false;
				// The collider returns to x 0 on close and moves to OFFSET_X on open, keeping its
				// y and z.
				colliderObj.transform.localPosition = new Vector3(0,colliderObj.transform.localPosition.y,colliderObj.transform.localPosition.z);
				colliderObj.SetActive(false);
				Clear();
				// bg is hidden 0.5 seconds later, so it is still shown while the reverse animation
				// plays.
				StartCoroutine(DelayInvoke(delegate
				{
					bg.SetActive(false);
				},0.5f));
			}
			else
			{
				bg.SetActive(true);
				Init();
                onEnableMap(false);
				onMission();
				animationController["Mission"].speed = 1;
				animationController["Mission"].time = 0;
				animationController.wrapMode = WrapMode.Once;
				animationController.Play("Mission");
				isOpen = true;
				scrollView.ResetPosition();
				colliderObj.transform.localPosition = new Vector3(OFFSET_X,colliderObj.transform.localPosition.y,colliderObj.transform.localPosition.z);
				colliderObj.SetActive(true);
			}
		}

		/// <summary>
		/// Rebuilds both grids from scratch each call; a state of 2000 or more gets no row, and
		/// 1000 or more marks a row as ready to claim.
		/// </summary>
		public void SetMissionList(IMissionConfigList missionConfigs,
								   MissionData missionData,
								   IRewardDic rewardDic,
								   ILocalizationService localServiceParam				                   
				                   )
		{
			missionDic = new Dictionary<int, GameObject>();
			freshList = new List<MissionItemView>();

			this.missionConfigs = missionConfigs;
			this.missionData = missionData;
			this.rewardDic = rewardDic;
			localService = localServiceParam;

			NGUITools.DestroyChildren(normalGrid.transform);

			IList<IMissionConfig> missionConfigList = missionConfigs.MissionConfigs;

			int state = 0;
			foreach(IMissionConfig missionConfig in missionConfigList)
			{
				state = missionData.GetMissionData(missionConfig.id);
				
				if (state >= 2000) {
					continue;
				}

				GameObject missionObj = NGUITools.AddChild(normalGrid.gameObject,missionPrefab);

				missionObj.transform.localScale = new Vector3(0.87f,0.87f,1);

				missionObj.SetActive(true);

				MissionItemView missionItemView = missionObj.GetComponent<MissionItemView>();

				missionItemView.getAward = OnGetAward;

                //get mission name from language table
                missionConfig.missionName = localService.GetText(missionConfig.missionKey, new object[0]);
                // missionName is written back into the shared config object before the row reads
                // it.
                missionItemView.SetMissionInfo(missionConfig, state, rewardDic.GetItemByID(missionConfig.packId), progressStr);
				
                // The row name records readiness: id 5 with state 1200 becomes "1005", with state
                // 300 it becomes "2005".
                missionObj.name = (missionConfig.id + (state >= 1000 ? 1000 : 2000)).ToString();

				missionDic[missionConfig.id] = missionObj;

				// These counters only grow here; Clear is where they are zeroed.
				normalMissionNum ++;
			}

			normalGrid.repositionNow = true;


			NGUITools.DestroyChildren(dailyGrid.transform);
			
			missionConfigList = missionConfigs.DailyMissionConfigs;
			foreach(IMissionConfig missionConfig in missionConfigList)
			{
				state = missionData.GetMissionData(missionConfig.id);
				
				if (state >= 2000) { //collected
					continue;
				}
				
				GameObject missionObj = NGUITools.AddChild(dailyGrid.gameObject,missionPrefab);
				
				missionObj.transform.localScale = new Vector3(0.87f,0.87f,1);
				
				missionObj.SetActive(true);
				
				MissionItemView missionItemView = missionObj.GetComponent<MissionItemView>();
				
				missionItemView.getAward = OnGetAward;

                //get mission name from language table
                missionConfig.missionName = localService.GetText(missionConfig.missionKey, new object[0]);
                // Ready daily rows show timeTitleStr instead of progress text and are also added
                // to freshList.
                missionItemView.SetMissionInfo(
                    missionConfig,
                    state,
                    rewardDic.GetItemByID(missionConfig.packId),
                    state >= 1000 ? timeTitleStr : progressStr);
				
				missionObj.name = (missionConfig.id + (state >= 1000 ? 1000 : 2000)).ToString();
				
				missionDic[missionConfig.id] = missionObj;
				
				if(state >= 1000)
				{
					freshList.Add(missionItemView);
				}

				dailyMissionNum ++;
			}
			
			dailyGrid.repositionNow = true;
			
			FreshTimeLabel();
		}

		/// <summary>
		/// Handler given to every row; ignores ids without a row and claims only when the 1.5
		/// second lock is granted.
		/// </summary>
		void OnGetAward(IMissionConfig mission,IReward reward)
		{
			int id = mission.id;
			if(!missionDic.ContainsKey(id))
			{
				return;
			}

			if (!LockUI(1.5f))
				return;

			// Both grids are repositioned because the hidden row may belong to either.
			missionData.SetMissionState(id, 2);

			missionDic[id].SetActive(false);
			normalGrid.repositionNow = true;
			dailyGrid.repositionNow = true;

			// onGetAward fires before onRefreshMissionNum, so counts are requested after the
			// reward is reported.
			onGetAward(reward,true, mission);
			onRefreshMissionNum();
		}

		/// <summary>
		/// Shows time left until midnight as hours:minutes, ignoring seconds: at 14:25 it gives 23
		/// - 14 = 9 and 59 - 25 = 34, so "09:34".
		/// </summary>
		void FreshTimeLabel()
		{
			lastFreshTime = Time.realtimeSinceStartup;

				DateTime curTime = System.DateTime.Now;
				string timeStr;
			int hour = 23 - curTime.Hour;
			timeStr = hour.ToString("D2") + ":" + (59 - curTime.Minute).ToString("D2");
				timeLabel.text = timeStr;
		}
		
		void FixedUpdate()
		{
			if(doFresh)
			{
				// Redraws only after more than 20 real seconds; realtimeSinceStartup is not
				// affected by Time.timeScale.
				if(Time.realtimeSinceStartup-lastFreshTime > 20)
				{
					FreshTimeLabel();
				}
			}
		}
		/// <summary>
		/// Claims every ready mission of the visible tab; after the 0.4 second lock the work runs
		/// through DelayInvoke with zero delay.
		/// </summary>
		public void GetAllAward()
		{
			if (!LockUI(0.4f))
			{
				return;
			}

			StartCoroutine(
				DelayInvoke(delegate()
               {
                    IList<IMissionConfig> missionConfigList;
                    if(dailyGrid.gameObject.activeSelf)
                    {
                        missionConfigList = missionConfigs.DailyMissionConfigs;
                    }
                    else
                    {
                        missionConfigList = missionConfigs.MissionConfigs;
                    }

                    int state = 0;

                    int num = 0;
                    foreach(IMissionConfig missionConfig in missionConfigList)
                    {
                        state = missionData.GetMissionData(missionConfig.id);

                        // Only states from 1000 to 1999 count as ready; the mission data is not
                        // changed here, rows are only hidden.
                        if(state < 1000 || state >= 2000)
                        {
                            continue;
                        }
                        if(missionDic.ContainsKey(missionConfig.id))
                        {
                            missionDic[missionConfig.id].SetActive(false);
                        }
                        num ++;
                    }

                    // With nothing ready no event fires and the grids are left as they were.
                    if(num == 0) return;

                    if(dailyGrid.gameObject.activeSelf)
                    {
                        dailyGrid.repositionNow = true;
                    }
                    else
                    {
                        normalGrid.repositionNow = true;
                    }
                    scrollView.ResetPosition();

                    // The event gets 0 when the normal grid is active and 1 for the daily one.
                    if(normalGrid.gameObject.activeInHierarchy)
                    {
                        onGetAllAward(0);
                    }
                    else
                    {
                        onGetAllAward(1);
                    }
               } ,0));



		}

		public void ShowMission()
		{

		}
		
		public void OnShowDailyList()
		{
			if(!isNormalMission) return;
			ShowDailyList();
			scrollView.ResetPosition();
		}
		public void OnShowNormalList()
		{
			if(isNormalMission) return;
			ShowNormalList();
			scrollView.ResetPosition();
		}

		/// <summary>
		/// Badge on tab1 for the daily count, shown only while the normal tab is active; 10 or more
		/// shows "9" plus ten_plus1, so 12 shows "9" and the marker.
		/// </summary>
		public void RefreshDailyMissionNum(int num)
		{
			if(num <= 0 || !isNormalMission)
			{
				num_tip1.SetActive(false);
				ten_plus1.SetActive(false);
				DailyMissionNum = Math.Max(0,num);
			}
			else
			{
				num_tip1.SetActive(true);
				num_label1.text = num.ToString();
				if(num >= 10)
				{
					num_label1.text = "9";
					ten_plus1.SetActive(true);
				}
				else
				{
					ten_plus1.SetActive(false);
				}
				DailyMissionNum = num;
			}

			// The get-all button follows the count of the tab being shown.
			getAllBt.SetActive(!isNormalMission?DailyMissionNum > 0:MissionNum > 0);

		}
		/// <summary>
		/// Same as RefreshDailyMissionNum for the normal count, its badge shown only while the
		/// daily tab is active.
		/// </summary>
		public void RefreshMissionNum(int num)
		{
			if(num <= 0 || isNormalMission)
			{
				num_tip2.SetActive(false);
				ten_plus2.SetActive(false);
				MissionNum = Math.Max(0,num);
			}
			else
			{
				num_tip2.SetActive(true);
				num_label2.text = num.ToString();
				if(num >= 10)
				{
					num_label2.text = "9";
					ten_plus2.SetActive(true);
				}
				else
				{
					ten_plus2.SetActive(false);
				}
				MissionNum = num;
			}
			getAllBt.SetActive(!isNormalMission?DailyMissionNum > 0:MissionNum > 0);
		}

		/// <summary>
		/// Calling both Refresh methods after flipping isNormalMission hides the badge of the tab
		/// now shown and redraws the other from stored counts.
		/// </summary>
		private void ShowNormalList()
		{
			isNormalMission = true;
			tab1.SetActive(false);
			tab2.SetActive(true);

			tabBg1.SetActive(true);
			tabBg2.SetActive(false);

			normalGrid.gameObject.SetActive(true);
			normalGrid.repositionNow = true;

			dailyGrid.gameObject.SetActive(false);
			doFresh = false;
			getAllBt.SetActive(!isNormalMission?DailyMissionNum > 0:MissionNum > 0);
			RefreshDailyMissionNum(DailyMissionNum);
			RefreshMissionNum(MissionNum);
			timeLabel.gameObject.SetActive(false);

		}

		private void ShowDailyList()
		{
			isNormalMission = false;
			tab1.SetActive(true);
			tab2.SetActive(false);
			
			tabBg1.SetActive(false);
			tabBg2.SetActive(true);

			normalGrid.gameObject.SetActive(false);
			
			dailyGrid.gameObject.SetActive(true);
			dailyGrid.repositionNow = true;
			doFresh = true;
			getAllBt.SetActive(!isNormalMission?DailyMissionNum > 0:MissionNum > 0);
			RefreshDailyMissionNum(DailyMissionNum);
			RefreshMissionNum(MissionNum);
			timeLabel.gameObject.SetActive(true);
		}

		/// <summary>
		/// Defers onCancel through DelayInvoke with zero delay, once the 0.4 second lock is
		/// granted.
		/// </summary>
		private void Close()
		{
			if(!LockUI(0.4f))
			{
				return;
			}

			StartCoroutine(
				DelayInvoke(onCancel,0)
			);
		}
	}
}
