/*
 * Keeps the world maps around the player's current map loaded, keyed by map number, and places
 * them in the middle, left (-2048) or right (2048). UpdateShowMap turns a level into a map number
 * at 12 levels per map, counting from 1. It chooses the current map and up to two neighbours,
 * creates missing ones from Resources, positions them, and deactivates loaded maps that are no
 * longer shown. Deactivated maps stay in the dictionary and are reactivated when shown again.
 * preMap, nextMap and currentMap look up the dictionary around currentMapIndex, and CanMovePre and
 * CanMoveNext test the first two.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Alsanor.Hex4;

public class WorldMapList : MonoBehaviour
{
	public WorldMapTween worldMapTween;

	public const int SHOW_MAP_NUM = 3;

	public const int LEVEL_NUM_PER_MAP = 12;

	public const float WORLD_MPA_POS_LEFT = -2048f;

	public const float WORLD_MPA_POS_RIGHT = 2048f;

	public int MAX_MAP_NUM;

	[HideInInspector]
	public int currentMapIndex;

	[HideInInspector]
	public Dictionary<int, GameObject> currentMapList = new Dictionary<int, GameObject>();

	[SerializeField]
	public GameObject levelNode;

	private void Awake()
	{
		// -1 until UpdateShowMap runs; no key is below 1, since CreateMap returns null for such
		// indices.
		this.currentMapIndex = -1;
	}

	public void UpdateShowMap(int level, int maxLevel)
	{
		// Example: level 25 with maxLevel 30 gives maxMapSlot 2, mapSlot 2 and currentMapIndex 3.
		int maxMapSlot = maxLevel / LEVEL_NUM_PER_MAP;
		int mapSlot = level / LEVEL_NUM_PER_MAP;
		// The clamp keeps currentMapIndex between 1 and MAX_MAP_NUM.
		mapSlot = Mathf.Clamp(mapSlot, 0, this.MAX_MAP_NUM - 1);
		this.currentMapIndex = mapSlot + 1;
		int range = 1;
		List<int> showIndices = new List<int>();
		showIndices.Add(this.currentMapIndex);
		for (int i = 1; i <= range; i++)
		{
			int neighborIndex = this.currentMapIndex + i;
			// Neighbours are skipped if past maxLevel / 12 + 1; e.g. maxLevel 30 gives 3, so map 4 is
			// not loaded for map 3.
			if (neighborIndex <= maxMapSlot + 1)
			{
				showIndices.Add(this.currentMapIndex + i);
			}
			neighborIndex = this.currentMapIndex - i;
			// The left neighbour is dropped only when the level lies beyond maxLevel, e.g. level
			// 40 with maxLevel 10 gives current 4 and left 3 > 0; index 0 passes but CreateMap
			// returns null for it.
			if (neighborIndex <= maxMapSlot)
			{
				showIndices.Add(this.currentMapIndex - i);
			}
		}
		int mapIndex;
		GameObject map;
		// On the first call the dictionary is empty, so every shown index is created without a
		// ContainsKey check.
		if (this.currentMapList.Count == 0)
		{
			for (int j = 0; j < showIndices.Count; j++)
			{
				mapIndex = showIndices[j];
				map = this.CreateMap(mapIndex);
				if (map != null)
				{
					this.AddMap(mapIndex, map);
					if (mapIndex == this.currentMapIndex)
					{
						this.PlaceMiddle(map);
					}
					else if (mapIndex > this.currentMapIndex)
					{
						this.PlaceRight(map);
					}
					else
					{
						this.PlaceLeft(map);
					}
				}
			}
		}
		else
		{
			for (int k = 0; k < showIndices.Count; k++)
			{
				mapIndex = showIndices[k];
				if (!this.currentMapList.ContainsKey(mapIndex))
				{
					map = this.CreateMap(mapIndex);
					if (map != null)
					{
						this.AddMap(mapIndex, map);
					}
				}
				else
				{
					// A map deactivated earlier is still stored here and is reactivated by the
					// Place call below.
					map = this.currentMapList[mapIndex];
				}
				if (map != null)
				{
					if (mapIndex == this.currentMapIndex)
					{
						this.PlaceMiddle(map);
					}
					else if (mapIndex > this.currentMapIndex)
					{
						this.PlaceRight(map);
					}
					else
					{
						this.PlaceLeft(map);
					}
				}
			}
			List<int> loadedIndices = new List<int>();
			loadedIndices.AddRange(this.currentMapList.Keys);
			for (int k = 0; k < loadedIndices.Count; k++)
			{
				int loadedIndex = loadedIndices[k];
				// Maps outside the shown set are only deactivated; their entries stay for later
				// reuse.
				if (!showIndices.Contains(loadedIndex))
				{
					this.RemoveMap(loadedIndex);
				}
			}
		}
	}

	private void PlaceMiddle(GameObject map)
	{
		map.SetActive(true);
		map.transform.localPosition = Vector3.zero;
		map.transform.localScale = Vector3.one;
	}

	public void PlaceRight(GameObject map)
	{
		map.SetActive(true);
		map.transform.localPosition = new Vector3(WORLD_MPA_POS_RIGHT, 0f, 0f);
		map.transform.localScale = Vector3.one;
	}

	public void PlaceLeft(GameObject map)
	{
		map.SetActive(true);
		map.transform.localPosition = new Vector3(WORLD_MPA_POS_LEFT, 0f, 0f);
		map.transform.localScale = Vector3.one;
	}

	public bool CanMovePre()
	{
		return this.preMap != null;
	}

	public bool CanMoveNext()
	{
		return this.nextMap != null;
	}

	public GameObject preMap
	{
		get
		{
			GameObject result = null;
			this.currentMapList.TryGetValue(this.currentMapIndex - 1, out result);
			return result;
		}
	}

	public GameObject nextMap
	{
		get
		{
			GameObject result = null;
			this.currentMapList.TryGetValue(this.currentMapIndex + 1, out result);
			return result;
		}
	}

	public GameObject currentMap
	{
		get
		{
			GameObject result = null;
			this.currentMapList.TryGetValue(this.currentMapIndex, out result);
			return result;
		}
	}

	private void AddMap(int index, GameObject map)
	{
		// Dictionary.Add throws on a duplicate key; callers add only indices missing from the
		// dictionary, and the shown indices are distinct.
		this.currentMapList.Add(index, map);
		map.transform.SetParent(base.transform);
	}

	private void RemoveMap(int index)
	{
		GameObject go = null;
		this.currentMapList.TryGetValue(index, out go);
		if (go != null)
		{
			WorldMapPath_New component = go.GetComponent<WorldMapPath_New>();
			if (component._avatar != null)
			{
				// The avatar moves up to this list's parent and is hidden, so it is not carried
				// along with the deactivated map.
				component._avatar.transform.SetParent(base.transform.parent);
				component._avatar.gameObject.SetActive(false);
				component._avatar = null;
			}
			go.SetActive(false);
		}
	}

	private GameObject CreateMap(int index)
	{
		// Map numbers start at 1, so the left neighbour of map 1 gets nothing.
		if (index < 1)
		{
			return null;
		}
		// Index 3 loads "Prefabs/UI/NGUI/WorldMap/Map3"; if no prefab is found, null is returned
		// and that index is skipped.
		string path = "Prefabs/UI/NGUI/WorldMap/Map" + index;
		GameObject original = Resources.Load(path) as GameObject;
		if (original == null)
		{
			return null;
		}
		GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(original);
		gameObject.name = "Map" + index;
		return gameObject;
	}
}
