/*
 * Runs the scrolling world map screen. It relays clicks from the map and its pages as events,
 * gating most of them with LockUI; it slides between neighbouring pages on horizontal drags; it
 * places the avatar and friend pictures on the current page; and it plays corner animations. A
 * drag moves the page with the finger up to a 110 unit limit, and releasing past that limit starts
 * an automatic tween toward the previous or next page. When the fade-in ends, OnFadeInTweenEnd
 * takes that page's start level and refreshes progress and the avatar. It reuses the level, stars
 * and lock values stored by UpdateLevelProgress. Only one corner animation plays at a time,
 * tracked by movie, and while it plays the Android back key skips it instead of quitting.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Alsanor.Hex4
{
	public class WorldMapView_New : WireableView, IWorldMapView
	{
		private const string ANIMATION_STATE_TRIGGER_HIDE = "Hide";

		private const string ANIMATION_STATE_TRIGGER_SHOW = "Show";

		public WorldMapRoot_New worldmap;

		public WorldMapTween mapTween;

		public DragRecognizer dragRecogizer;

		public GameObject blackTochNode;

		public GameObject animNode;
		public GameObject friendPrefab;

		/// <summary>
		/// Non-null while a corner animation plays; this blocks a second ShowCornerAnim and
		/// redirects the back key in Update.
		/// </summary>
		private GAF.Core.GAFMovieClip movie;
		/// <summary>
		/// Indexed by star count minus one in GetFlyStarByID.
		/// </summary>
		public GAF.Core.GAFMovieClip[] flyStarsCache;
		public Transform flyStarsCacheContainer;

		[HideInInspector]
		public IAudioService audioService { get; set; }

		[HideInInspector]
		public IImageCachingService imageCache { get; set; }

		/// <summary>
		/// Friends grouped by their level number, handed to the current page in RefreshFriends.
		/// </summary>
		private Dictionary<int,List<FriendData>> friendsDic = new Dictionary<int, List<FriendData>>();

		/// <summary>
		/// When true, Update ignores the Android back key entirely.
		/// </summary>
		public static bool NoEscape = false;

		public event Action<int> onLevelClicked;

		public event Action onUnlockAnimationFinished;

		public event Action mapLoaded;

		public event Action<KeyCode> onLevelKey;

		public event Action<int> onLevelLockClicked;

		public event Action<int> updateMap;

		public event Action<int> updateCurrentMapLevelNum;

		public event Action<WorldMapMiniLevelView> onRefreshMiniLevel;

		public event Action<WorldMapMiniLevelView> onMiniLevelClick;

		public event Action<WorldMapCorner> onRefreshCorner;

		public event Action onApplicationQuit;

		public event Action<int> onMiniLockClick;

		public event Action<int> onGotMini;

		public event Action<WorldMapMiniLevelView> onShowMiniLevelView;

		public event Action onDelayAction;

		public event Action<bool, string> onForceSetWorldMapDrag;

		public event Action<bool> onCornerAnimationStop;

		public event Action<int> onReachLockLevel;

		public WorldMapList mapList;

		public WorldMapUserCollection _userCollection;

		/// <summary>
		/// Becomes true on the first non-null picture; after that SetUserPicture only sets the head
		/// by id.
		/// </summary>
		private bool _isLoggedIn;
		public int miniState{ get; set; }
		public string miniRequireStars{ get; set; }
		public int miniProgressLevel{ get; set; }
		public int miniID{ get; set; }
		public string comingSoonText{ private get; set; }
		public int _maxLockLevelNum { get; set; }

		public int _maxLevel { get; set; }

		public int[] _starsPerLevel { get; set; }

		public int _crrentLevel { get; set; }

		public int maxLevelNum { get; set; }


		public WorldMapAvatar _avatar;

		/// <summary>
		/// Set by StopCornerAnim so the stop handler can report the animation as skipped through
		/// onCornerAnimationStop.
		/// </summary>
		private bool isCornerAnimationSkip = false;

		/// <summary>
		/// Seconds after Refresh before onDelayAction is raised.
		/// </summary>
		public float delay_action_time = 3.0f;

		private void Start()
		{
			mapTween.onDragEnd += OnDragMapEnd;
			mapTween.onFadeInTweenEnd += OnFadeInTweenEnd;
			// The avatar callback is assigned, not added, so it replaces any earlier handler, and
			// OnDestroy does not detach it.
			_avatar.animationFinished = OnUnlockAnimationFinished;
			worldmap.onLevelClicked += OnLevelClicked;
			worldmap.onUnlockAnimationFinished += OnUnlockAnimationFinished;
		}

		private void OnDestroy()
		{
			mapTween.onDragEnd -= OnDragMapEnd;
			mapTween.onFadeInTweenEnd -= OnFadeInTweenEnd;
			worldmap.onLevelClicked -= OnLevelClicked;
			worldmap.onUnlockAnimationFinished -= OnUnlockAnimationFinished;
			ResourcesReloadManager.RemoveAllGafMovies(gameObject);
		}

		public void HideWhenLoading()
		{
			// Moves the view 10000 units aside while leaving it active; ShowAfterLoading puts it
			// back at the origin.
			transform.localPosition = new Vector3(10000, 0, 0);
		}

		public void ShowAfterLoading()
		{
			transform.localPosition = Vector3.zero;
		}

		void Update()
		{
			// GetKey is true on every frame the key is held. A playing corner animation is skipped
			// first; otherwise the quit event is raised only when LockUI(0.5f) returns true.
			if (Application.platform == RuntimePlatform.Android && Input.GetKey(KeyCode.Escape) && !NoEscape)
			{
				if (movie != null)
				{
					StopCornerAnim();
					return;
				}
				else if (LockUI(0.5f))
				{
					onApplicationQuit();
				}
			}
		}

		public override void Refresh()
		{
			worldmap.gameObject.SetActive(true);

			// DelayAction is called by name, so renaming that method silently breaks this timer.
			Invoke("DelayAction", delay_action_time);
			blackTochNode.SetActive(false);
		}

		public override void Remove()
		{
			worldmap.gameObject.SetActive(false);
		}

		private void DelayAction()
		{
			onDelayAction();
		}

		public void ShowFriendOnMap(List<FriendData> allFriends)
        {
            // An empty list returns before refreshing, so pictures that are already placed stay as
            // they are.
            if (allFriends.Count == 0) return;

            // The grouping is built only while empty, so a later list is ignored until
            // ClearMapFriends empties it.
            if(friendsDic.Count == 0)
			{
                foreach (var friend in allFriends)
                {
					if(!friendsDic.ContainsKey(friend.level))
					{
						friendsDic[friend.level] = new List<FriendData>();
					}
					friendsDic[friend.level].Add(friend);
                }
            }

			RefreshFriends();
        }

		/// <summary>
		/// Clears pictures from every loaded page, then clears the grouping so the next
		/// ShowFriendOnMap rebuilds it.
		/// </summary>
		public void ClearMapFriends()
		{
			foreach (var map in mapList.currentMapList.Values)
			{
				map.GetComponent<WorldMapPath_New>().ClearMapFriends();
			}
			friendsDic.Clear();
		}

		private void RefreshFriends()
		{
			if (friendsDic == null)
				return;
			
			// Only the current page receives the friend pictures.
			WorldMapPath_New path_New = mapList.currentMap.GetComponent<WorldMapPath_New>();
			path_New.SetMapFriends(friendsDic, friendPrefab, imageCache);
		}

		private void OnDrag(DragGesture dragGesture)
		{
			// Gestures are ignored during an automatic page tween, and the Started phase is
			// skipped, so movement begins with the first update.
			if (mapTween.currentTweenState == WorldMapTween.TweenState.Auto)
			{
				return;
			}
				
			if (dragGesture.Phase == ContinuousGesturePhase.Started)
			{
				return;
			}

			if (dragGesture.Phase == ContinuousGesturePhase.Updated)
			{
				mapTween.currentTweenState = WorldMapTween.TweenState.Dragging;

				mapTween.dragMap = mapList.currentMap.GetComponent<WorldMapPath_New>();
				// Clamps the drag to plus or minus 110, e.g. 150 becomes 110, which
				// CaculateDragPos doubles to a target x of 220.
				float totalDist = dragGesture.TotalMove.x;
				if (Mathf.Abs(totalDist) < 110)
				{
					CaculateDragPos(totalDist);
				}
				else
				{
					float tempDis = totalDist > 0 ? 110 : -110;
					CaculateDragPos(tempDis);
				}
			}
			else if (dragGesture.Phase == ContinuousGesturePhase.Ended)
			{
				float distance = dragGesture.TotalMove.x;
				// Releasing under 110 springs the page back; a positive, rightward drag goes to
				// the previous page and a negative one to the next.
				if (Mathf.Abs(distance) < 110)
				{
					Undo();
				}
				else
				{
					if (distance > 0)
						GoPreMap();
					else
						GoNextMap();

					// Runs after either page change, including when GoPreMap or GoNextMap find no
					// neighbour and fall back to Undo.
					RefreshFriends();
				}
					
			}
		}

		private void CaculateDragPos(float distance)
		{
			// Moves of 0.1 or less keep the previous target instead of setting a near-zero one.
			if(Mathf.Abs(distance) <= 0.1f)
			{
				return;
			}

			// The page travels twice as far as the finger, e.g. a 50 unit drag targets x = 100.
			Vector3 dragTargetPos = new Vector3(distance * 2, 0, 0);
			mapTween.dragTargetPos = dragTargetPos;
		}

		public void Undo()
		{
			// Tweens the current page back to zero offset using the Dragging state.
			mapTween.dragMap = mapList.currentMap.GetComponent<WorldMapPath_New>();
			mapTween.currentTweenState = WorldMapTween.TweenState.Dragging;
			mapTween.dragTargetPos = Vector3.zero;
		}

		public void GoPreMap()
		{
			var preMap = mapList.preMap;

			if (preMap == null)
			{
				Undo();
				return;
			}
				
			WorldMapPath_New curMapPath = mapList.currentMap.GetComponent<WorldMapPath_New>();
			WorldMapPath_New preMapPath = mapList.preMap.GetComponent<WorldMapPath_New>();

			audioService.Play(AudioId.MapSlide, true);

			// Direction 1 tells OnFadeInTweenEnd to take preMap as the page that was faded in.
			mapTween.direction = 1;
			mapTween.InitFadeInMap(preMapPath);
			mapTween.InitFadeOutMap(curMapPath);
			// Stops the outgoing page's coroutines and hides its mini tip and animation before the
			// automatic tween takes over.
			curMapPath.StopAllCoroutines();
			if (curMapPath.miniLevel != null)
			{
				curMapPath.miniLevel.HideTip();
			}
			// While in Auto state, OnDrag ignores further gestures.
			mapTween.currentTweenState = WorldMapTween.TweenState.Auto;
			curMapPath.HideMiniAnimation();
			preMapPath.ShowMiniAnimation();
		}

		public void GoNextMap()
		{
			var nextMap = mapList.nextMap;

			if (nextMap == null)
			{
				Undo();
				return;
			}

			WorldMapPath_New nextMapPath = nextMap.GetComponent<WorldMapPath_New>();
			WorldMapPath_New curMapPath = mapList.currentMap.GetComponent<WorldMapPath_New>();

			audioService.Play(AudioId.MapSlide, true);


			// Direction -1 makes OnFadeInTweenEnd pick nextMap.
			mapTween.direction = -1;
			mapTween.InitFadeInMap(nextMapPath);
			mapTween.InitFadeOutMap(curMapPath);
			curMapPath.StopAllCoroutines();
			if (curMapPath.miniLevel != null)
			{
				curMapPath.miniLevel.HideTip();
			}
			mapTween.currentTweenState = WorldMapTween.TweenState.Auto;

			curMapPath.HideMiniAnimation();
			nextMapPath.ShowMiniAnimation();
		}

		/// <summary>
		/// A positive dir asks about the previous page and a negative dir about the next page; zero
		/// yields false.
		/// </summary>
		public bool canMove(int dir)
		{
			if(dir > 0)
			{
				if(mapList.CanMovePre())
				{
					return true;
				}
				else
				{
					return false;
				}
			}
			else if(dir < 0)
			{
				if (mapList.CanMoveNext())
				{
					return true;
				}
				else
				{
					return false;
				}
			}
			return false;
		}

		public void RemoveUserPictures()
		{
			_userCollection.RemoveAll();
		}

		public void SetUserPicture(Sprite picture, int h_id)
		{
			// A real picture is used only once; later calls, and any call without a picture, fall
			// back to the head id.
			if (!_isLoggedIn && picture != null)
			{
				_isLoggedIn = true;
				_avatar.SetUserPicture(picture);
			}
			else
			{
				_avatar.SetUserHead(h_id);
			}
		}

		/// <summary>
		/// Runs as a coroutine but completes within its first step.
		/// </summary>
		public IEnumerator UpdateAvatar(int maxLevel, bool animated, int maxLockLevel)
		{
			var currentMap = mapList.currentMap.GetComponent<WorldMapPath_New>();
			var currentLevelNodePosition = currentMap.GetMaxLevelNodePosition(maxLevel, maxLockLevel);

			// Raises a negative maxLevel to 0, e.g. -3 gives 0, and leaves other values unchanged.
			var level = Mathf.Clamp(maxLevel, 0, maxLevel);
			if (currentMap.isLevelInMap(level))
			{
				_avatar.transform.SetParent(currentMap.transform);
				var lastPosition = Vector3.zero;
				if (animated)
				{
					// If the page starts right after maxLevel, e.g. startLevel 13 and maxLevel 12,
					// the avatar enters from 2000 units left of its node; otherwise it walks from
					// the previous level's node.
					if (maxLevel+1 == currentMap.startLevel)
					{
						lastPosition = currentLevelNodePosition + new Vector3(-2000, 0, 0);
					}
					else
					{
						lastPosition = currentMap.GetPassedLevelNodePosition(maxLevel - 1);
					}
				}
				else
				{
					lastPosition = currentLevelNodePosition;
				}
				currentMap._avatar = _avatar;
				_avatar.SetPosition(lastPosition, currentLevelNodePosition, animated);
			}
			else
			{
				// The avatar is hidden when the level lies on another page.
				_avatar.gameObject.SetActive(false);
			}

			yield break;
		}

		public void OnDragMapEnd()
		{
	
		}

		public void OnFadeInTweenEnd()
		{
			// Direction tells which page faded in: positive means preMap, negative means nextMap,
			// and zero means the current page.
			WorldMapPath_New map = mapList.currentMap.GetComponent<WorldMapPath_New>();
			if (mapTween.direction > 0)
			{
				map = mapList.preMap.GetComponent<WorldMapPath_New>();
			}
			else if (mapTween.direction < 0)
			{
				map = mapList.nextMap.GetComponent<WorldMapPath_New>();
			}

			var level = map.startLevel;

			updateCurrentMapLevelNum(level);

			_crrentLevel = level;

			// The page is fetched again after UpdateShowMap, so progress and the avatar go to
			// whatever mapList now holds as current.
			mapList.UpdateShowMap(_crrentLevel, maxLevelNum);

			mapTween.direction = 0;
			map = mapList.currentMap.GetComponent<WorldMapPath_New>();

			// Passes 0 as the new level, the value DelayUpdateLevelProgress treats as no newly
			// finished level.
			map.UpdateLevelProgress(_maxLevel, _starsPerLevel, 0, _maxLockLevelNum);
			StartCoroutine(UpdateAvatar(_maxLevel, false, _maxLockLevelNum));
		}

		private void OnUnlockAnimationFinished()
		{
			// Unlock, level and lock clicks are forwarded only when LockUI(0.8f) returns true.
			if (!LockUI(0.8f))
			{
				return;
			}

			onUnlockAnimationFinished();
		}

		public void OnLevelClicked(int index)
		{
			if (!LockUI(0.8f))
			{
				return;
			}

			onLevelClicked(index);
		}

		public void OnLevelLockClicked(int index)
		{
			if (!LockUI(0.8f))
			{
				return;
			}

			onLevelLockClicked(index);
		}

		public void RemoveFriendPictures()
		{
			if (worldmap != null)
			{
				this.RemoveUserPictures();
			}
		}

		public void UpdateLevelProgress(int currentLevel, int maxLevel, int[] starsPerLevel, bool avatarAnimated, int newLevel, int newStars, int maxLockNum)
		{
			// Stores the progress values for reuse by OnFadeInTweenEnd, chooses the page to show,
			// then finishes in a coroutine once that page is ready.
			_maxLevel = maxLevel;
			_starsPerLevel = starsPerLevel;
			_crrentLevel = currentLevel;
			_maxLockLevelNum = maxLockNum;
			mapList.UpdateShowMap(_crrentLevel, maxLevelNum);

			StartCoroutine(DelayUpdateLevelProgress(avatarAnimated, newLevel, newStars));
		}

		private IEnumerator DelayUpdateLevelProgress(bool avatarAnimated, int newLevel, int newStar)
		{
			var currentMap = mapList.currentMap.GetComponent<WorldMapPath_New>();

			updateCurrentMapLevelNum(currentMap.startLevel);

			// Waits frame by frame until the page reports that it is initialised.
			while (!currentMap.isInit)
			{
				yield return null;
			}

			currentMap.UpdateLevelProgress(_maxLevel, _starsPerLevel, newLevel, _maxLockLevelNum);

			// Looks for a lock node just past the max level. E.g. with maxLevel 24, newLevel 24, a
			// lock at 25 and a stored lock level below 25, the reached-lock event fires and the
			// avatar is placed without walking.
			WorldMapLevelLockView lockLevel = currentMap.GetLockLevelNodeByLevel(_maxLevel + 1);

			if (lockLevel != null
				&& newLevel > 0
			    && newLevel + 1 == lockLevel.levelNum
			    && this._maxLockLevelNum < lockLevel.levelNum)
			{
				onReachLockLevel(lockLevel.levelNum);

				avatarAnimated = false;
			}
				
			StartCoroutine(UpdateAvatar(_maxLevel, avatarAnimated, _maxLockLevelNum));

			// Pauses half a second after placing the avatar before the new-level animation plays.
			yield return new WaitForSeconds(0.5f);

			if (newLevel > 0)
			{
				currentMap.PlayNewLevelAnimation(newLevel, newStar);
			}
		}

		public void SetFingerGesture(bool value)
		{
			if (dragRecogizer != null)
			{
				dragRecogizer.enabled = value;
			}
		}

		private void TriggerAnimation(GameObject obj, string trigger)
		{
			var animator = obj.GetComponent<Animator>();
			if (animator == null)
			{
				return;
			}

			obj.SetActive(true);
			// Animator triggers stay set until consumed, so both are cleared first to keep a
			// pending opposite trigger from firing afterwards.
			animator.ResetTrigger(ANIMATION_STATE_TRIGGER_HIDE);
			animator.ResetTrigger(ANIMATION_STATE_TRIGGER_SHOW);
			animator.SetTrigger(trigger);
		}

		public void ShowCornerAnim(int index, Action callback)
		{
			if (movie != null)
			{
				return;
			}

			isCornerAnimationSkip = false;
			// Each 60 indices pick the first number and each 12 within those pick the second. E.g.
			// index 75: 74 / 60 + 1 = 2 and 74 % 60 / 12 + 1 = 2, giving corner_2_2.
			string path = "Prefabs/Story/corner_" + ((index-1) / 60 + 1) + "_" + ((index-1) % 60 / 12 + 1);

			GameObject obj = Resources.Load(path) as GameObject;
			// If the prefab is missing, the callback runs at once and nothing else changes.
			if (obj == null)
			{

				if (callback != null)
				{
					callback();
				}
				return;
			}

			GameObject gafObj = (GameObject)GameObject.Instantiate(obj);

			if (onForceSetWorldMapDrag != null)
			{
				onForceSetWorldMapDrag(false, "CORNER_ANIM");
			}

			// blackTochNode stays active for the whole animation; every exit path below
			// deactivates it again.
			blackTochNode.SetActive(true);

			Transform lut = gafObj.transform;
			lut.parent = animNode.transform;
			movie = gafObj.GetComponent<GAF.Core.GAFMovieClip>();

			// Without a GAFMovieClip, the instance is destroyed and the drag lock, blackTochNode
			// and callback are undone as though nothing played.
			if (movie == null)
			{
				UnityEngine.Object.Destroy(gafObj);
				blackTochNode.SetActive(false);
				if (onForceSetWorldMapDrag != null)
				{
					onForceSetWorldMapDrag(true, "CORNER_ANIM");
				}
				if (callback != null)
				{
					callback();
				}
				return;
			}

			TriggerAnimation(animNode, ANIMATION_STATE_TRIGGER_SHOW);

			movie.settings.playAutomatically = true;
			// Fires when playback stops, either at its end or through StopCornerAnim. Cleanup is
			// queued on the main thread with 0.3f; clearing movie there is what allows the next
			// corner animation.
			movie.on_stop_play += (GAFInternal.Core.IGAFMovieClip clip) =>
			{
				TriggerAnimation(animNode, ANIMATION_STATE_TRIGGER_HIDE);

				Loom.QueueOnMainThread(() =>
					{
						movie.asset.dropLoadedTexturesReferences();
						GameObject.DestroyImmediate(movie.gameObject);
						movie = null;
						blackTochNode.SetActive(false);

						if (onForceSetWorldMapDrag != null)
						{
							onForceSetWorldMapDrag(true, "CORNER_ANIM");
						}

						if (callback != null)
						{
							callback();
						}

						if (onCornerAnimationStop != null)
						{
							onCornerAnimationStop(isCornerAnimationSkip);
						}

						// Music crosses back to the world map stream, mirroring the crossfade made
						// when the animation started.
						audioService.Crossfade(MusicStreamId.Story, MusicStreamId.WorldMap);
						Resources.UnloadUnusedAssets();
					}, 0.3f);
			};
			lut.localScale = Vector3.one;
			lut.localPosition = new Vector3(-484f, 608f);

			audioService.Crossfade(MusicStreamId.WorldMap, MusicStreamId.Story);
		}

		public void StopCornerAnim()
		{
			if (movie == null)
			{
				return;
			}

			// A skip proceeds only when LockUI(0.6f) returns true; the flag is set before stop so
			// the stop handler sees it.
			if (!LockUI(0.6f))
			{
				return;
			}
			isCornerAnimationSkip = true;
			movie.stop();
		}

		public void OnRefreshMiniLevel(WorldMapMiniLevelView miniLevel)
		{
			// These relays raise their event only when it has subscribers, unlike the click and
			// quit events above.
			if (onRefreshMiniLevel != null)
			{
				onRefreshMiniLevel(miniLevel);
			}
		}

		public void OnMiniLevelClick(WorldMapMiniLevelView miniLevel)
		{
			if (onMiniLevelClick != null)
			{
				onMiniLevelClick(miniLevel);
			}
		}

		public void OnRefreshMapCorner(WorldMapCorner corner)
		{
			if (onRefreshCorner != null)
			{
				onRefreshCorner(corner);
			}
		}

		public void OnMiniLockClick(int miniID)
		{
			if (onMiniLockClick != null)
			{
				onMiniLockClick(miniID);
			}
		}

		public void OnDelayShowMiniLevelView(WorldMapMiniLevelView miniLevel)
		{
			if(onShowMiniLevelView != null)
			{
				onShowMiniLevelView(miniLevel);
			}
		}

		public void OnGotMini(int miniID)
		{
			if (onGotMini != null)
			{
				onGotMini(miniID);
			}
		}

		public GAF.Core.GAFMovieClip GetFlyStarByID(int starNum)
		{
			// Star counts map to cache slots starting from 1; an out-of-range count or a null
			// array ends in the catch and returns null.
			try
			{
				GAF.Core.GAFMovieClip cache = flyStarsCache[starNum - 1];
				return cache;
			}
			catch
			{
				return null;
			}
		}

		public void ResumeFlyStar(GAF.Core.GAFMovieClip cache)
		{
			// Reparents a clip taken from the cache back under the cache container.
			cache.transform.SetParent(flyStarsCacheContainer);
		}
	}
}
