using System.Collections.Generic;
using UnityEngine;

/*
 * WorldData
 * 
 * The world's extent and a map of what stands in each grid cell
*/
public class WorldData
{
    private static WorldData _instance;

    /// <summary>
    /// The world's x extent, set by the scene.
    /// </summary>
    public float LeftBound;
    public float RightBound;

    /// <summary>
    /// Item ID by grid cell; 0 is an emptied cell.
    /// </summary>
    public Dictionary<Vector2, int> Map = new Dictionary<Vector2, int> ();

    public static WorldData Instance {
        get {
            if (_instance == null)
                _instance = new WorldData ();
            return _instance;
        }
    }

    /// <summary>
    /// Records the item's ID (0 for null) at the position's rounded cell.
    /// </summary>
    public static void UpdateMap (Vector3 position, Item item)
    {
        Vector2 cell = new Vector2 (Mathf.RoundToInt (position.x), Mathf.RoundToInt (position.y));
        Instance.Map [cell] = (item == null) ? 0 : item.ItemID;
    }
}
