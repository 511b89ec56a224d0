/*
 * Component that stores an item ID on a scene object, through ItemID.
 */
using UnityEngine;

public class GameObjectX : MonoBehaviour
{
	public int _itemID;

	public GameObjectX ()
	{
	}

	public int ItemID { get { return _itemID;} set { _itemID = value;} }
}
