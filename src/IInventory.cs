using UnityEngine;

/// <summary>
/// A set of item slots: a chest's, or the player's own (PlayerData). A slot is null when empty.
/// </summary>
public interface IInventory
{
    ItemQty[] Inventory { get; set; }

    int InventorySize { get; }

    Item InventoryItem(int index);

    string InventoryItemQty(int index);
}
