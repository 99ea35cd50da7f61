/*
 * Builds the level nodes of one world map page and answers position and progress queries for it.
 * Start walks the children of the WorldMapPathNodes object, each named by its 1-based number on
 * the page. It puts a lock node, a boss node or a new prefab copy inside an "_offset" holder under
 * each child and stores the views in _levelViews by that number. The query methods take a
 * zero-based level index and add one before comparing with startLevel. Most methods index
 * _levelViews, which Start fills; only ResetNodeState checks isInit.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Alsanor.Hex4
{
	public class WorldMapPath_New : MonoBehaviour
	{
		[HideInInspector]
		public bool _isLevelUnlockInited = false;
		/// <summary>
		/// Indexed by page-local number minus one; slot i holds level number startLevel + i.
		/// </summary>
		private WorldMapLevelView_New[] _levelViews;

		[UnityEngine.SerializeField]
		public int startLevel;
		[UnityEngine.SerializeField]
		public int levelNum;
		
		private GameObject nodes;
		
		[HideInInspector]
		public bool isInit = false;
		[HideInInspector]
		public WorldMapMiniLevelView miniLevel;
		private bool mapFriendChecked = false;
		
		[HideInInspector]
		public WorldMapAvatar _avatar;
		private float ANIMATION_INTERVAL = 0.1f;
		
		public WorldMapLevelLockView[] unlockLevelNodes;
		public WorldMapBossLevelView[] bossNodes;	
		
		public GameObject[] miniAnimation;	

		/// <summary>
		/// Parallel to _levelViews: one friend head per level slot, or null.
		/// </summary>
		private ScoreRankPlayer[] friends;

		public void HideMiniAnimation()
		{
			if(miniAnimation != null)
			{				
				for(var i = 0; i < miniAnimation.Length; i++)
				{				
					GameObject animationObj = miniAnimation[i];
					if(animationObj != null)
					{						
						miniAnimation[i].SetActive(false);	
					}				
				}	
			}
		}
	
		public void ShowMiniAnimation()
		{
			if(miniAnimation != null)
			{		
				for(var i = 0; i < miniAnimation.Length; i++)
				{					
					var animationObj = miniAnimation[i];
					if(animationObj != null)
					{						
						miniAnimation[i].SetActive(true);	
					}				
				}	
			}
		}
	
		public WorldMapLevelLockView GetLockLevelNodeByLevel(int level)
		{		
			// Linear search by levelNum; returns null when no lock node matches.
			// GetBossNodeByLevel works the same way on bossNodes.
			for(int i = 0 ; i < unlockLevelNodes.Length; i++)
			{						
				WorldMapLevelLockView node = unlockLevelNodes[i];
				if(node.levelNum == level) return node;
			}
			return null;
		}
		
		public WorldMapBossLevelView GetBossNodeByLevel(int level)
		{
			
			for(int i = 0 ; i < bossNodes.Length; i++)
			{						
				WorldMapBossLevelView node = bossNodes[i];
				if(node.levelNum == level) return node;
			}
			return null;
		}
		
		private void Start()
		{
			nodes = GetComponentInChildren<WorldMapPathNodes>().gameObject;				
			Transform container = nodes.transform;
			WorldMapList worldMapList = transform.GetComponentInParent<WorldMapList>();			
			GameObject prefab = worldMapList.levelNode;
			_levelViews = new WorldMapLevelView_New[container.childCount];
			Transform trans = null;			
			GameObject nodeObject = null;
			UISprite uiSprite = null;
			WorldMapLevelView_New levelViewComponent = null;
			WorldMapLevelView_New levelLockComponent = null;
			GameObject node = new GameObject();
			
			int index = 0;
			int realLevel = 0;
			for(int i = 0; i < container.childCount; i++)
			{
				trans = container.GetChild(i);				
				// Child names must parse as integers or int.Parse throws; for example, startLevel
				// 21 and child "3" give realLevel 23.
				realLevel = startLevel + int.Parse(trans.name) - 1;
				levelLockComponent = GetLockLevelNodeByLevel(realLevel);
				// A lock node is used first, then a boss node, and otherwise a fresh copy of the
				// levelNode prefab from WorldMapList.
				if(levelLockComponent == null) levelLockComponent = GetBossNodeByLevel(realLevel);					
				if(levelLockComponent == null)
					nodeObject = (GameObject)GameObject.Instantiate(prefab);
		    	else
					nodeObject = levelLockComponent.gameObject;
				
				uiSprite = trans.GetComponent<UISprite>();
				// Clears the placeholder sprite so only the node view is drawn.
				uiSprite.spriteName = string.Empty;
				nodeObject.name = trans.name;
				nodeObject.gameObject.SetActive(true);
				// The holder sits between the placeholder and the node, so node_offset can shift
				// the node without moving the placeholder.
				node = new GameObject();
				node.transform.SetParent(trans);
				node.transform.localScale = Vector3.one;
				node.name = nodeObject.name + "_offset";
				node.layer = nodeObject.layer;
				
				nodeObject.transform.SetParent(node.transform);
				nodeObject.transform.localPosition = Vector3.one;
				nodeObject.transform.localScale = Vector3.one;
				
				// The name was copied from the placeholder, so this is its page-local number; a
				// repeated number overwrites a slot, and a number above the child count throws.
				index = int.Parse(nodeObject.name);			
				levelViewComponent = nodeObject.GetComponent<WorldMapLevelView_New>();
				node.transform.localPosition = levelViewComponent.node_offset;	
				if(ANIMATION_INTERVAL != levelViewComponent.ANIMATION_INTERVAL)
					ANIMATION_INTERVAL = levelViewComponent.ANIMATION_INTERVAL;				
				_levelViews[index - 1] = levelViewComponent;
			}
		
			levelNum = _levelViews.Length;	
			// Picks up the first mini-level view under this page, or null if there is none.
			miniLevel = GetComponentInChildren<WorldMapMiniLevelView>();
			UpdateLevelNum();
			isInit = true;
		}
		
		public void OnLevelLockClicked(WorldMapLevelLockView lockNode)
		{
			WorldMapView_New worldMaView = transform.GetComponentInParent<WorldMapView_New>();
			if(worldMaView != null)
			{
				lockNode.PlayClickAnimation();
				worldMaView.OnLevelLockClicked(lockNode.levelNum);
			}
		}
	
		public void OnBossLevelClicked(WorldMapBossLevelView bossNode)
		{
			WorldMapView_New worldMaView = transform.GetComponentInParent<WorldMapView_New>();
			if(worldMaView != null)
			{
				bossNode.PlayClickAnimation();
				// Boss clicks go to the level-click handler with levelNum - 1, while lock clicks
				// above pass levelNum unchanged to a separate handler.
				worldMaView.OnLevelClicked(bossNode.levelNum-1);
			}
		}
		
		public void ResetNodeState()
		{			
			if(!isInit)return;		
			int count = _levelViews.Length;
			WorldMapLevelView_New level;
			for(int i = 0; i < count; i++)
			{
				level = _levelViews[i];				
				level.SetStars(0);
			}
		}
		
		void ResetMapLayers(WorldMapPath_New map)
		{
			foreach (WorldMapLayer layer in map.GetComponentsInChildren<WorldMapLayer>())
				layer.Reset();
		}
		
		public void UpdateLevelNum()
		{
			WorldMapPath_New map = GetComponent<WorldMapPath_New>();
			int start = map.startLevel;
			for (int i = 0; i < _levelViews.Length; i++)
			{
				WorldMapLevelView_New _levelView = _levelViews[i];
				// Example: startLevel 21 gives levelIndex 21, 22 and so on for slots 0, 1 and
				// onward.
				_levelView.levelIndex = start + i;
				_levelView.RefreshLevelNumber();
			}
		}
		
		public bool isLevelInMap(int level)
		{
			// level is zero-based. Example: with startLevel 21 and levelNum 20, indexes 20 through
			// 39 (numbers 21 to 40) are in the map.
			int curLevel = level + 1;
			int max = startLevel + levelNum;
			if (curLevel >= startLevel && curLevel < max)
				return true;
			
			return false;
		}
		
		public void PlayNewLevelAnimation(int newLevel, int newStarNum)
		{
			WorldMapLevelView_New level;
			for (int i = 0; i < _levelViews.Length; i++)
			{
				level = _levelViews[i];
				if (newLevel == level.levelIndex)
				{
					level.PlayGAFAnimation(newStarNum);
				}			
			}
		}
		
		public void UpdateLevelProgress(int maxLevel, int[] starsPerLevel, int newLevel,int maxUnlockLevel)
		{			
			WorldMapLevelView_New level;
			for (int i = 0, count = _levelViews.Length; i < count; i++)
			{				
				level = _levelViews[i];				
				// Zero-based index into starsPerLevel; slot 0 of a page that starts at 21 reads
				// starsPerLevel[20].
				var levelIndex = startLevel + i - 1;
				if (levelIndex < starsPerLevel.Length)
				{
					// The node whose levelIndex equals newLevel keeps its current stars here;
					// PlayNewLevelAnimation targets that same node.
					if(newLevel != level.levelIndex)
					{
						level.SetStars(starsPerLevel[levelIndex]);
					}
				}
				else
				{					
					// For levels without a star record, the one right after maxLevel gets 8 or 7
					// if it is a lock node (depending on whether maxUnlockLevel reaches it) or 4
					// otherwise; every later one gets 0.
					int plus = 0;
					if (level.levelIndex == maxLevel + 1)
					{
						if(level.nodeType == LEVEL_TYPE.LOCK)
						{
							if(maxUnlockLevel >= level.levelIndex)							
								plus = 8;							
							else
								plus = 7;
						}
						else
						{
							plus = 4;
						}
					}
					
					level.SetStars(plus);
				}
			}
		}
		
		public Vector3 GetMaxLevelNodePosition(int maxLevel, int maxLockLevel)
		{
			// If the next level is a lock node whose levelIndex is beyond maxLockLevel, the target
			// steps back one level, never below 0. Example: maxLevel 30, a lock at 31 and
			// maxLockLevel 30 give the node for level 30.
			WorldMapLevelLockView lockNode =  GetLockLevelNodeByLevel(maxLevel + 1);
			if(lockNode != null && lockNode.levelIndex > maxLockLevel)		
				maxLevel = maxLevel - 1 < 0 ? 0 : maxLevel - 1;
				
			int curLevel = maxLevel + 1;
			if(_levelViews != null && maxLevel >= 0)
			{
				// Slot for level number maxLevel + 1; an index outside this page, or a negative
				// maxLevel, returns Vector3.zero.
				int index = curLevel - startLevel;
				if(index >= 0 && index < _levelViews.Length)
				{
					// Takes the "_offset" holder's position in this page's local space and raises
					// it by 140 units.
					Transform trans = _levelViews[index].transform.parent.transform;				
					Vector3 pos = 	transform.InverseTransformPoint(trans.position);
					Vector3 newPos = new Vector3(pos.x, pos.y + 140, pos.z);
					return newPos;
				}
				else
				{
					return Vector3.zero;
				}
			}
			else
			{
				return Vector3.zero;
			}
		}
		
		public Vector3 GetPassedLevelNodePosition(int maxLevel)
		{
			// Same lookup as GetMaxLevelNodePosition, without the lock-node step back.
			int curLevel = maxLevel + 1;
			if(_levelViews != null && maxLevel >= 0)
			{
				int index = curLevel - startLevel;
				if(index >= 0 && index < _levelViews.Length)
				{					
					Transform trans = _levelViews[index].transform.parent.transform;				
					Vector3 pos = 	transform.InverseTransformPoint(trans.position);
					Vector3 newPos = new Vector3(pos.x, pos.y + 140, pos.z);					
					return newPos;
				}
				else
				{
					return Vector3.zero;
				}
			}
			else
			{
				return Vector3.zero;
			}	
		}
		
		public void ClearMapFriends()
		{
			// Clearing the flag lets the next SetMapFriends call place heads again.
			mapFriendChecked = false;
			if(friends == null) return;
			for(int i = 0; i < friends.Length; i++)
			{
				if(friends[i] == null) continue;
				Destroy(friends[i].gameObject);
				friends[i] = null;
			}
		}
		
		public void SetMapFriends(Dictionary<int, List<FriendData>> friendsDic, GameObject prefab ,IImageCachingService imageCache)
		{			
			// Runs once until ClearMapFriends is called; slots that already hold a head are
			// skipped.
			if(mapFriendChecked) return;
			mapFriendChecked = true;
			if(friends == null) friends = new ScoreRankPlayer[_levelViews.Length];
			GameObject node = null;
			for(int i = 0; i < _levelViews.Length; i++)
			{				
				if(!friendsDic.ContainsKey(i + startLevel)) continue;
				if(friends[i] != null) continue;
				// Keys are level numbers (startLevel + slot); only the first friend listed for a
				// level gets a head, so each list must be non-empty.
				FriendData friendData = friendsDic[i+startLevel][0];
				WorldMapLevelView_New levelView = _levelViews[i];
				node = (GameObject)GameObject.Instantiate(prefab);
				ScoreRankPlayer player = node.GetComponent<ScoreRankPlayer>();
				Sprite sprite = null;
				if(!string.IsNullOrEmpty(friendData.fb_id))
					sprite = imageCache.GetImage("fb" + friendData.fb_id);
				node.SetActive(true);
				player.SetHead(friendData.avatar.ToString(), sprite);
				Transform trans = node.transform;
				trans.SetParent(levelView.transform.parent);
				trans.localScale = Vector3.one;
				// Parented to the node's offset holder and placed at a fixed offset beside it.
				trans.localPosition = new Vector3(-122, -10);
				friends[i] = player;
			}
		}
	}
}
