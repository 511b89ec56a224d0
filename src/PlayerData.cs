using UnityEngine;

/*
 * PlayerData
 * 
 * The player's inventory, its active slot and the chest the player stands at
*/
public class PlayerData : IInventory
{
    private static PlayerData _instance;
    private int _inventorysize = 24;
    private ItemQty[] _inventory;
    private int _inventoryactiveslot;
    private Chest _activechest;

    public PlayerData ()
    {
        _inventory = new ItemQty[_inventorysize];
    }

    public static PlayerData Instance {
        get {
            if (_instance == null)
                _instance = new PlayerData ();
            return _instance;
        }
    }

    public ItemQty[] Inventory { get { return _inventory;} set { _inventory = value;} }

    public int InventorySize { get { return _inventorysize;} }

    public int InventoryActiveSlot { get { return _inventoryactiveslot;} set { _inventoryactiveslot = value;} }

    /// <summary>
    /// Set by GameManager while the player stands at a chest; null otherwise.
    /// </summary>
    public Chest ActiveChest { get { return _activechest;} set { _activechest = value;} }

    /// <summary>
    /// The item in the active slot, null when that slot is empty.
    /// </summary>
    public Item ActiveItem { get { return InventoryItem (_inventoryactiveslot);} }

    #region IInventory implementation
    public Item InventoryItem (int index)
    {
        // Same rules as Chest: an empty slot, or one holding 0, gives null.
        if (_inventory [index] == null || _inventory [index].Qty == 0)
            return null;

        return Items.instance.GetItemByID (_inventory [index].ItemID);
    }

    public string InventoryItemQty (int index)
    {
        if (_inventory [index] == null || _inventory [index].Qty < 2)
            return string.Empty;

        return _inventory [index].Qty.ToString ();
    }
    #endregion

    /// <summary>
    /// True when the player holds at least that many of that item, over all slots.
    /// </summary>
    public bool ItemQtyExists (ItemQty itemQty)
    {
        int total = 0;
        foreach (ItemQty slot in _inventory) {
            if (slot != null && slot.ItemID == itemQty.ItemID)
                total += slot.Qty;
        }
        return total >= itemQty.Qty;
    }

    /// <summary>
    /// Removes nothing and returns false when the player holds fewer. A slot that reaches 0
    /// becomes empty, so that items can be moved into it.
    /// </summary>
    public bool Remove (int itemID, int qty)
    {
        if (!ItemQtyExists (new ItemQty (itemID, qty)))
            return false;

        for (int i = 0; i < _inventorysize && qty > 0; i++) {
            if (_inventory [i] == null || _inventory [i].ItemID != itemID)
                continue;
            int taken = System.Math.Min (qty, _inventory [i].Qty);
            _inventory [i].Qty -= taken;
            qty -= taken;
            if (_inventory [i].Qty == 0)
                _inventory [i] = null;
        }
        return true;
    }

    /// <summary>
    /// One more of the item: into the slot that already holds it, else into the first empty slot.
    /// </summary>
    public void Add (int itemID)
    {
        int empty = -1;
        for (int i = 0; i < _inventorysize; i++) {
            if (_inventory [i] != null && _inventory [i].ItemID == itemID) {
                _inventory [i].Qty++;
                return;
            }
            if (_inventory [i] == null && empty == -1)
                empty = i;
        }
        if (empty != -1)
            _inventory [empty] = new ItemQty (itemID, 1);
        else
            Debug.Log ("Inventory full, item lost: " + itemID);
    }
}
