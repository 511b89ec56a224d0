/*
 * Builds and owns the catalogue of every Item, keyed by numeric ID, and lists which items the
 * player can currently craft. Awake publishes the component as Items.instance and fills the
 * dictionary, so other code can look up items only after Awake has run. Lookups go by ID through
 * the dictionary, or by name through a linear scan. Crafting availability is checked against
 * PlayerData.Instance.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/*
 * Items
 * 
 * There may not be a reason to have a seperate Items class
 * 
 * This class is a dictionary of Item Name and Item Type.
 * 'What am I?'
*/
public class Items: MonoBehaviour
{
    /// <summary>
    /// Set in Awake. Until then it is null, and any later Items component that wakes replaces it.
    /// </summary>
    public static Items instance;
    public Dictionary<int, Item> itemsdictionary;
	
	public Items()
	{
		// default constructor
		
	}
	
    // Use this for initialization
    void Awake()
    {
        instance = this;
        
        // Create New Items Dictionary
        GenerateItemsDictionary();
    }
    
    private void GenerateItemsDictionary()
    {
		Debug.Log ("GenerateItemsDictionary");
		
        // A new dictionary is built on each call, discarding any previous contents.
        itemsdictionary = new Dictionary<int, Item>();	
        // ID 0 is a placeholder entry. ItemNameToID also returns 0 for unknown names, so failed
        // name lookups resolve to this item.
        Add(new Item(0, "null", "null", "null"));
        
        // Blocks
        Add(new Item(1, "Mud Block", "block", "matMud"));
        Add(new Item(2, "Grass Block", "block", "matGrass"));
		// An empty material name makes Item skip applying a material, so the prefab keeps its own.
		Add(new Item(3, "Tree", "Tree", string.Empty));
        
        // Resources
        Add(new Item(10, "Wood", "block", "matWood"));
        Add(new Item(11, "Stone", "block", "matStone"));
        
        // Buildables
        Add(new Item(50, "Wooden Platform", "platform", "matWoodPlatform").AddCrafting(10, 1));
        Add(new Item(51, "Wooden Door", "door", "matWoodDoor").AddCrafting(10, 3));
        Add(new Item(52, "Wooden Table", "table", string.Empty).AddCrafting(10, 3));
        Add(new Item(53, "Cat Bowl", "catbowl", string.Empty).AddCrafting(10, 2));
        // The chest needs 3 Wood (ID 10) and 2 Iron Ore (ID 61). Both must be owned for it to
        // appear in CraftedItems.
        Add(new Item(54, "Wooden Chest", "chest", string.Empty).AddCrafting(10, 3).AddCrafting(61, 2));
		
		// Minerals
        Add(new Item(60, "Copper Ore", "ore", "matCopper"));
        Add(new Item(61, "Iron Ore", "ore", "matIron"));
        Add(new Item(62, "Silver Ore", "ore", "matSilver"));
        Add(new Item(63, "Gold Ore", "ore", "matGold"));
		
		// Wall blocks
        Add(new Item(70, "Wooden Wall", "wall", "matWoodWall").AddCrafting(10, 2));
        Add(new Item(71, "Stone Wall", "wall", "matStoneWall").AddCrafting(11, 2));
        Add(new Item(72, "Copper Wall", "wall", "matCopperWall").AddCrafting(60, 2));
        Add(new Item(73, "Iron Wall", "wall", "matIronWall").AddCrafting(61, 2));
        Add(new Item(74, "Silver Wall", "wall", "matSilverWall").AddCrafting(62, 2));
        Add(new Item(75, "Gold Wall", "wall", "matGoldWall").AddCrafting(63, 2));
        
        // Tools
        Add(new Item_DigTool(80, "Wooden Pickaxe", "pickaxe", "matWood", 10).AddCrafting(10, 8));
        Add(new Item_DigTool(81, "Copper Pickaxe", "pickaxe", "matCopper", 20).AddCrafting(60, 8).AddCrafting(10, 2));
        Add(new Item_DigTool(82, "Iron Pickaxe", "pickaxe", "matIron", 30).AddCrafting(61, 8).AddCrafting(10, 2));
        Add(new Item_DigTool(83, "Silver Pickaxe", "pickaxe", "matSilver", 40).AddCrafting(62, 8).AddCrafting(10, 2));
        Add(new Item_DigTool(84, "Gold Pickaxe", "pickaxe", "matGold", 50).AddCrafting(63, 8).AddCrafting(10, 2));
        
        Add(new Item_Weapon(100, "Wooden Axe", "axe", "matWood", 10).AddCrafting(10, 8));
        Add(new Item_Weapon(101, "Copper Axe", "axe", "matCopper", 20).AddCrafting(60, 8).AddCrafting(10, 2));
        Add(new Item_Weapon(102, "Iron Axe", "axe", "matIron", 30).AddCrafting(61, 8).AddCrafting(10, 2));
        Add(new Item_Weapon(103, "Silver Axe", "axe", "matSilver", 40).AddCrafting(62, 8).AddCrafting(10, 2));
        Add(new Item_Weapon(104, "Gold Axe", "axe", "matGold", 50).AddCrafting(63, 8).AddCrafting(10, 2));

        Add(new Item_Weapon(110, "Wooden Hammer", "hammer", "matWood", 10).AddCrafting(10, 8));
        Add(new Item_Weapon(111, "Copper Hammer", "hammer", "matCopper", 20).AddCrafting(60, 8).AddCrafting(10, 2));
        Add(new Item_Weapon(112, "Iron Hammer", "hammer", "matIron", 30).AddCrafting(61, 8).AddCrafting(10, 2));
        Add(new Item_Weapon(113, "Silver Hammer", "hammer", "matSilver", 40).AddCrafting(62, 8).AddCrafting(10, 2));
        Add(new Item_Weapon(114, "Gold Hammer", "hammer", "matGold", 50).AddCrafting(63, 8).AddCrafting(10, 2));
        
        // Weapons
        Add(new Item_Weapon(200, "Wooden Bow", "bow", "matWood", 10, 1f, 1f).AddCrafting(10, 8));
        Add(new Item_Weapon(201, "Copper Bow", "bow", "matCopper", 20, 0.9f, 1.1f).AddCrafting(60, 8));
        Add(new Item_Weapon(202, "Iron Bow", "bow", "matIron", 30, 0.8f, 1.2f).AddCrafting(61, 8));
        Add(new Item_Weapon(203, "Silver Bow", "bow", "matSilver", 40, 0.7f, 1.3f).AddCrafting(62, 8));
        Add(new Item_Weapon(204, "Gold Bow", "bow", "matGold", 50, 0.6f, 1.4f).AddCrafting(63, 8));
		
		Add(new Item(210, "Spring Trap", "trap_spring", string.Empty).AddCrafting(61, 4).AddCrafting(10, 2));
		Add(new Item(211, "Spike Trap", "trap_spike", string.Empty).AddCrafting(10, 4));
    }

    private void Add(Item item)
    {
		// Dictionary.Add throws on a duplicate ID, so each ID in the list above must be unique.
		itemsdictionary.Add(item.ItemID, item);
    }

    // iterate craftlist
    public IEnumerable<Item> CraftableItems()
	{
		// Only items that had at least one AddCrafting call are returned. The filter is lazy and
		// runs again on each enumeration.
		return itemsdictionary.Values.Where(i => i.CraftList != null);
    }

    public List<Item> CraftedItems {
		get
		{
			List<Item> items = new List<Item>();
			
			foreach (Item item in CraftableItems()) {
				// hasall holds the result of the last requirement checked, and the loop stops at
				// the first missing one. For example, the chest with Wood but no Iron Ore ends
				// false.
				bool hasall = false;
				foreach (ItemQty iqty in item.CraftList) {
					
					hasall = PlayerData.Instance.ItemQtyExists(iqty);

                    if (!hasall)
                        break;
				}
				
				// An empty CraftList leaves hasall false, so such an item is never offered.
				if (hasall) {
					// can craft
					items.Add(item);
				}
			}
			
            return items;
			
		}
	}
	
	public Item GetItemByID (int i)
	{
		// The dictionary indexer throws KeyNotFoundException for an ID that is not registered.
		return itemsdictionary[i];
	}
	
	public bool ItemExists (string itemname)
	{
		// This also returns false for the placeholder named "null", since its ID is 0.
		if (ItemNameToID (itemname) == 0)
			return false;
		else
			return true;
	}
	
	public Item GetItemByName (string itemname)
	{
		return this.GetItemByID (ItemNameToID (itemname));
	}
	
	public int ItemNameToID (string itemname)
	{
		// Scans every item. If several items share a name, the first one in dictionary enumeration
		// order wins.
		foreach (Item i in itemsdictionary.Values) {
			if (i.Name == itemname)
				return i.ItemID;
		}
		
		return 0;
	}
}
