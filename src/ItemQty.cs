/*
 * Pairs an item ID with a quantity. It serves both as a crafting requirement and as a chest slot.
 */
using UnityEngine;

public class ItemQty
{
    private int _itemID;
    private int _itemQty;
	
	/// <summary>
	/// Both fields stay 0.
	/// </summary>
	public ItemQty ()
	{
		// default constructor
	}
	
	public ItemQty (int itemID, int qty)
	{
		_itemID = itemID;
        _itemQty = qty;
	}
    public int ItemID { get { return _itemID;} set { _itemID = value;} }

    public int Qty { get { return _itemQty;} set { _itemQty = value;} }
}
