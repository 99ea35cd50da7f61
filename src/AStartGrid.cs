/*
 * Collects the tile nodes among its children and answers spatial questions about them, all in the
 * parent's local coordinates: the nearest tile, the nearest tile within a horizontal radius,
 * lookup by (i, j), a random tile, whether a point falls inside the tiled area, and a sorting
 * order from a height. Awake must run before any query, since it fills nodes and derives the
 * vertical band (farY, nearY) that the sorting order depends on. The nearest-tile searches build
 * DistanceIndexMap entries, sort them with DistanceCompare and take the first.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AStartGrid : MonoBehaviour {

	/// <summary>
	/// Filled once in Awake; children added later are not part of any query.
	/// </summary>
	private AStartIndex[] nodes;

	/// <summary>
	/// Top edge of the band, which is the highest node y plus half a tile; nearY is the bottom
	/// edge. Both stay 0 with no nodes, so the sorting order is then always 0.
	/// </summary>
	private float farY;
	private float nearY;

	// Use this for initialization
	void Awake () {
		nodes = GetComponentsInChildren<AStartIndex>();
		InitOrederInLayerArea();
	}

	// Use this for initialization
	void Start () {
		// Turns off the UITexture components under the grid at runtime.
		UITexture[] tmpbases = GetComponentsInChildren<UITexture>();
		foreach (UITexture tmpbase in tmpbases) {
			tmpbase.enabled = false;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	private void InitOrederInLayerArea() {
		List<float> posYList = new List<float>();
		for (int i = 0; i < nodes.Length; i++) {
			posYList.Add(nodes[i].transform.localPosition.y);
		}
		posYList.Sort();

		if (posYList.Count > 0) {
			// Example: nodes at y -100, 0 and 100 with GRID_HEIGHT 100 give farY 150 and nearY
			// -150.
			farY = posYList[posYList.Count - 1] + CharacterConstants.GRID_HEIGHT / 2;
			nearY = posYList[0] - CharacterConstants.GRID_HEIGHT / 2;
		}
	}

	public void Clear() {
		if (nodes != null) {
			for (int i = 0; i < nodes.Length; i++) {
				nodes[i].Clear();
			}
		}
	}

	/// <summary>
	/// Order rises as posY moves down from the top edge: floor((farY - posY) /
	/// ORDER_IN_LAYER_STEP). With farY 150 and posY 0, 150 / 20 = 7.5, giving 7. Exactly at farY,
	/// or above it by less than BIG_CHARACTER_HEIGHT, it returns 0; at or above that height it
	/// returns 100, and at or below nearY it returns 50.
	/// </summary>
	public int CaculateSortingOrderInLayer(float posY) {
		if (farY > nearY) {
			if (posY > nearY && posY < farY) {
				float tmpLength = Mathf.Abs(farY - posY);
				int order = Mathf.FloorToInt(tmpLength / CharacterConstants.ORDER_IN_LAYER_STEP);
				return order;
			} else if (posY >= farY + CharacterConstants.BIG_CHARACTER_HEIGHT) {
				return 100;
			} else if (posY <= nearY) {
				return 50;
			}
		} else {
			return 0;
		}

		return 0;
	}

	/// <summary>
	/// Uses Manhattan distance in local x and y. When includeBlock is false, occupied tiles are
	/// skipped. Returns null if nothing qualifies. List.Sort is unstable, so it is not fixed which
	/// of two equally near tiles is chosen.
	/// </summary>
	public AStartIndex getNearestNode(Vector3 pos, bool includeBlock) {
		List<DistanceIndexMap> diselist = new List<DistanceIndexMap>();
		for(int i = 0; i < nodes.Length; i++) {
			AStartIndex tmpnode = nodes[i];
			DistanceIndexMap tmpDis = new DistanceIndexMap();
			float disX = Mathf.Abs(pos.x - tmpnode.gameObject.transform.localPosition.x);
			float disY = Mathf.Abs(pos.y - tmpnode.gameObject.transform.localPosition.y);

			if (!includeBlock) {
				if (!tmpnode.isBlock) {
					tmpDis.distance = disX + disY;
					tmpDis.node = tmpnode;
					diselist.Add(tmpDis);
				}
			} else {
				tmpDis.distance = disX + disY;
				tmpDis.node = tmpnode;
				diselist.Add(tmpDis);
			}
		}

		diselist.Sort(new DistanceCompare());
		if (diselist.Count > 0) {
			return diselist[0].node;
		}

		return null;
	}

	/// <summary>
	/// Linear scan that returns the first node with a matching (i, j), or null.
	/// </summary>
	public AStartIndex getGridByIndex(int i, int j) {
		for (int m = 0; m < nodes.Length; m++) {
			if (nodes[m].i == i && nodes[m].j == j) {
				return nodes[m];
			}
		}

		return null;
	}

	/// <summary>
	/// Compares only horizontal distance, keeping nodes within radius (inclusive), so the chosen
	/// tile may be far above or below pos.
	/// </summary>
	public AStartIndex getNearestDropNode(Vector3 pos, bool includeBlock, float radius) {
		List<DistanceIndexMap> diselist = new List<DistanceIndexMap>();
		for (int i = 0; i < nodes.Length; i++) {
			AStartIndex tmpnode = nodes[i];
			DistanceIndexMap tmpDis = new DistanceIndexMap();
			float disX = Mathf.Abs(pos.x - tmpnode.gameObject.transform.localPosition.x);

			if (disX <= radius) {
				if (!includeBlock) {
					if (!tmpnode.isBlock) {
						tmpDis.distance = disX;
						tmpDis.node = tmpnode;
						diselist.Add(tmpDis);
					}
				} else {
					tmpDis.distance = disX;
					tmpDis.node = tmpnode;
					diselist.Add(tmpDis);
				}
			}
		}

		diselist.Sort(new DistanceCompare());
		if (diselist.Count > 0) {
			return diselist[0].node;
		}

		return null;
	}

	/// <summary>
	/// Returns null with no nodes. When blocked tiles are not allowed, it retries random picks
	/// until it has drawn len times, then scans in order for the first free tile, and returns null
	/// if every tile is blocked.
	/// </summary>
	public AStartIndex getRandomIndex(bool isBlockOK) {
		int len = nodes.Length;
		if (len == 0) {	// no child node
			return null;
		}

		int randomIndex = Random.Range(0, len);
		AStartIndex tmpnode = nodes[randomIndex];
		if (isBlockOK) {
			return tmpnode;
		}

		// ignore Block Item, so try to find next valid item.
		if (tmpnode.isBlock) {
			int count = 0;
			while (tmpnode.isBlock) {
				randomIndex = Random.Range(0, len);
				tmpnode = nodes[randomIndex];
				count++;
				if (count >= len) {
					for (int i = 0; i < len; i++) {
						tmpnode = nodes[i];
						if (!tmpnode.isBlock) {
							return tmpnode;
						}
					}
					return null;
				}
			}
			return tmpnode;
		} else {
			return tmpnode;
		}
	}

	/// <summary>
	/// Collects the y of nodes in pos's column (within half a tile width) and the x of nodes in its
	/// row (within half a tile height). pos counts as inside when it lies between two neighbouring
	/// values in both sorted lists. Example: nodes at x -200, 0 and 200 and y -100, 0 and 100, with
	/// pos (50, 30): 50 lies between 0 and 200, and 30 lies between 0 and 100, so the result is
	/// true.
	/// </summary>
	public bool isInGrid(Vector3 pos) {
		List<float> xList = new List<float>();
		List<float> yList = new List<float>();
		for (int i = 0; i < nodes.Length; i++) {
			AStartIndex mNode = nodes[i];
			if (Mathf.Abs(mNode.transform.localPosition.x - pos.x) <= CharacterConstants.GRID_WIDTH / 2) {
				yList.Add(mNode.transform.localPosition.y);
			} 

			if (Mathf.Abs(mNode.transform.localPosition.y - pos.y) <= CharacterConstants.GRID_HEIGHT / 2) {
				xList.Add(mNode.transform.localPosition.x);
			}
		}

		xList.Sort();
		yList.Sort();

		if (xList.Count == 0 || yList.Count == 0) {
			return false;
		}

		// A lone nearby node puts one value in each list, totalling 2, and that is rejected.
		if (xList.Count + yList.Count <= 2) {
			return false;
		}

		// With only one value on an axis, pos must be within a quarter tile of it.
		if (xList.Count == 1) {
			if (Mathf.Abs(xList[0] - pos.x) < CharacterConstants.GRID_WIDTH / 4) {
				return true;
			}
			return false;
		}

		if (yList.Count == 1) {
			if (Mathf.Abs(yList[0] - pos.y) < CharacterConstants.GRID_HEIGHT / 4) {
				return true;
			}
			return false;
		}

		int index_x = -1;
		int index_y = -1;
		for (int m = 0; m < xList.Count - 1; m++) {
			if (xList[m] <= pos.x && xList[m + 1] >= pos.x) {
				index_x = m;
				break;
			}
		}

		for (int m = 0; m < yList.Count - 1; m++) {
			if (yList[m] <= pos.y && yList[m + 1] >= pos.y) {
				index_y = m;
				break;
			}
		}
		if (index_x == -1 || index_y == -1) {
			return false;
		}

		return true;
	}
}

/// <summary>
/// Pairs a node with its computed distance for sorting.
/// </summary>
class DistanceIndexMap {
	public float distance;
	public AStartIndex node;
}

/// <summary>
/// Sorts in ascending order of distance, so index 0 is the nearest.
/// </summary>
class DistanceCompare : IComparer<DistanceIndexMap> {

	#region IComparer implementation
	public int Compare (DistanceIndexMap x, DistanceIndexMap y)
	{
		return x.distance.CompareTo(y.distance);
	}
	#endregion
}
