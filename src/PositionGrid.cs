/*
 * Keeps a row-by-column grid of numbered AStartIndex cells and picks random runs of free
 * consecutive cells within a row. Awake collects every child AStartIndex and the item slots,
 * sorting the slots by numeric name, and ResetGrid places each cell at its i, j and indexes it by
 * GameObject name. GetRandomPosition chooses among the starts from GetValidPositions;
 * RemovePosition then takes a run out of the grid and AddPosition puts a cell back. Cell names
 * must parse as integers, because forbidden positions are given as those numbers.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class CompareTransformName : IComparer<HidePositionField>
{
    /// <summary>
    /// Compares names as integers, so "2" sorts before "10"; a non-numeric name makes int.Parse
    /// throw.
    /// </summary>
    public int Compare(HidePositionField a, HidePositionField b)
    {
        int  numberA = int.Parse(a.name);
        int numberB = int.Parse(b.name);
        return Math.Sign(numberA - numberB);
    }
}

public class PositionGrid : MonoBehaviour {

    public int row;
    public int column;

    [HideInInspector]
    public HidePositionField[] itemPositions;
    public GameObject itemPositionGroup;
    public GameObject avatarPositionGroup;
    private AStartIndex[] indies;
    /// <summary>
    /// Indexed [i, j]; a null entry is a slot with no cell, or one taken by RemovePosition.
    /// </summary>
    private AStartIndex[,] grid;
    private List<string> index_keys = new List<string>();
    private Dictionary<string, AStartIndex> name_index_map = new Dictionary<string, AStartIndex>();
	void Awake () {

        indies = GetComponentsInChildren<AStartIndex>();

        itemPositions = itemPositionGroup.GetComponentsInChildren<HidePositionField>();
        Array.Sort(itemPositions, new CompareTransformName());

        ResetGrid();
	}

    /// <summary>
    /// Destroys the children of every item slot, keeping the slots themselves.
    /// </summary>
    public void ClearItems()
    {
        for (int i = 0; i < itemPositions.Length; i++)
        {
            HidePositionField hide = itemPositions[i];
            Transform tran = hide.transform;
            NGUITools.DestroyChildren(tran.transform);
        }
    }

    /// <summary>
    /// Destroys whatever is parented under each grid cell; the cells stay.
    /// </summary>
    public void ClearAvatar()
    {
        for (int i = 0; i < indies.Length; i++)
        {
            AStartIndex index = indies[i];
            NGUITools.DestroyChildren(index.transform);
        }
    }

    public void ResetGrid()
    {
        grid = null;
        grid = new AStartIndex[row, column];
        
        for (int i = 0; i < row; i++)
        {
            for (int j = 0; j < column; j++)
            {
                grid[i, j] = null;
            }
        }

        name_index_map.Clear();
        index_keys.Clear();
        for (int i = 0; i < indies.Length; i++)
        {
            AStartIndex index = indies[i];
            // A cell whose i or j is outside row by column makes this throw.
            grid[index.i, index.j] = index;

            string pos = index.gameObject.name;

            name_index_map[pos] = index;
            index_keys.Add(pos);
        }
        // Ordinal string sort, so "10" comes before "2"; IsContainForbiddenPos walks grid columns
        // from the start key, not this order.
        index_keys.Sort();
    }

    /// <summary>
    /// A start qualifies when its own number is not forbidden, all num cells from it rightward are
    /// still in grid, and none of their numbers is forbidden. For example, num 3 at j 5 with column
    /// 7 fails, since j 7 is past the row.
    /// </summary>
    public List<AStartIndex> GetValidPositions(int num, List<int> forbiddenPos)
    {
        List<AStartIndex> res = new List<AStartIndex>();
        for (int i = 0; i < index_keys.Count; i++)
        {
            AStartIndex start = GetPositionByName(index_keys[i]);
            bool isOK = IsSpaceOKByNum(start, num, forbiddenPos);
            if (isOK)
            {
                if (!IsContainForbiddenPos(i, num, forbiddenPos))
                {
                    res.Add(start);
                }
            }
        }
        return res;
    }


    /// <summary>
    /// Checks the num grid cells to the right of the cell named by index_keys[start]; cells past
    /// the row end or already freed are skipped rather than treated as forbidden.
    /// </summary>
    private bool IsContainForbiddenPos(int start, int num, List<int> forbiddenPos)
    {
        AStartIndex first = GetPositionByName(index_keys[start]);
        for (int i = 0; i < num; i++)
        {
            int cur = first.j + i;

            if (cur < column && grid[first.i, cur] != null)
            {
                int value = int.Parse(grid[first.i, cur].gameObject.name.Trim());

                if (forbiddenPos != null && forbiddenPos.Contains(value))
                {
                    return true;
                }
            }
        }
        return false;
    }

    public AStartIndex GetPositionByName(string name)
    {
        return name_index_map[name];
    }
    private bool IsSpaceOKByNum(AStartIndex start, int num, List<int> forbiddenPos)
    {
        // The component's name is its GameObject name, parsed as the cell number that is compared
        // against forbiddenPos.
        int nom = int.Parse(start.name.Trim());
        if (forbiddenPos != null && forbiddenPos.Contains(nom))
        {
            return false;
        }

        int i = start.i;
        int j = start.j;

        for (int k = 0; k < num; k++)
        {
            int cur = j + k;
            if (cur >= column)
            {
                return false;
            }
            if (grid[i, cur] == null)
            {
                return false;
            }
     
        }
        return true;
    }

    
    //return the index of the begining of the space
    public AStartIndex GetRandomPosition(int num, List<int> forbiddenPos)
    {
        List<AStartIndex> res = GetValidPositions(num, forbiddenPos);

        if (res.Count == 0)
        {
            return null;
        }

        // The int overload excludes the upper bound, so each index from 0 to Count - 1 can be
        // picked.
        int index = UnityEngine.Random.Range(0, res.Count);
        return (AStartIndex)res[index];

    }

    public void RemovePosition(AStartIndex start, int num)
    {
        int i = start.i;
        int j = start.j;

        for (int index = 0; index < num; index++)
        {
            int cur = j + index;
            if (cur >= column)
            {
                break;
            }
            // Only the start's name leaves index_keys, and later passes find nothing more to
            // remove. The other cells keep their keys but fail as starts because their grid slots
            // are null.
            index_keys.Remove(start.gameObject.name);
            grid[i, cur] = null;
          
        }
    }

    /// <summary>
    /// Undoes RemovePosition for one cell. A re-added name goes at the end, so index_keys is no
    /// longer sorted, which GetRandomPosition does not depend on.
    /// </summary>
    public void AddPosition(int i, int j)
    {
        AStartIndex index = GetIndex(i, j);
        grid[i, j] = index;
    
        if (!index_keys.Contains(index.gameObject.name))
        {
            index_keys.Add(index.gameObject.name);
        }
    }

    private AStartIndex GetIndex(int i, int j)
    {
        AStartIndex index = null;
        for (int k = 0; k < indies.Length; k++)
        {
            index = indies[k];
            if (index.i == i && index.j == j)
            {
                return index;
            }
        }

        return index;
    }

	void Start () {
	
	}
}
