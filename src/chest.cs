/*
 * Implements a 24-slot storage container placed in the world. It exposes its slots through
 * IInventory for display. When a collider named "Body" enters or leaves, it plays the open or
 * close animation and sound and broadcasts ActiveChest or NonActiveChest. The slot array is
 * allocated in Awake, so it exists before Start and before any code fills it after instantiation.
 */
using UnityEngine;

public class Chest : MonoBehaviour, IInventory
{
    /// <summary>
    /// A null slot and a slot with Qty 0 both count as empty.
    /// </summary>
    private ItemQty[] _inventory;
    private int _inventorysize = 24;

    Animation _animation;
    AudioClip _door_open;
    AudioClip _door_close;
    
    // Need these to open and close world item Chest (?)
    public ItemQty[] Inventory { get { return _inventory;} set { _inventory = value;} }

    public int InventorySize { get { return _inventorysize;} }

    #region IInventory implementation
    public Item InventoryItem(int index)
    {
        if (index >= _inventorysize)
            Debug.Log ("Inventory Item error, index: " + index);

        // Both a null slot and a zero quantity give null, so callers treat either as an empty
        // slot.
        if (_inventory[index] == null)
            return null;
        
        int itemID = _inventory[index].ItemID;
        Item item = Items.instance.GetItemByID(itemID);
        if (_inventory[index].Qty == 0)
            return null;
        
        return item;
    }

    public string InventoryItemQty (int index)
    {
        // Quantities below 2 give an empty string, so a single item shows no count. Qty 1 gives
        // "", and Qty 5 gives "5".
        if (_inventory [index] == null || _inventory [index].Qty < 2)
            return string.Empty;

        return _inventory [index].Qty.ToString ();
    }


    public bool IsEmpty
    {
        // used to check to see whether we should delete non-used Chest containers (like wooden Chest's built in world)
        get {
            for (int i = 0; i < _inventorysize; i++) {
                // Any slot holding a positive quantity makes the chest non-empty.
                if (_inventory [i] != null && _inventory [i].Qty > 0)
                    return false;
            }
            return true;
        }
    }

    // constructor
    void Awake ()
    {
        _inventory = new ItemQty[InventorySize];
    }
    #endregion

    void Start ()
    {
        _animation = transform.GetComponentInChildren<Animation> ();
        _animation ["open"].speed = 2;
        _animation ["close"].speed = 2;
        
        _door_open = (AudioClip)Resources.Load ("Item/Audio/door_open");
        _door_close = (AudioClip)Resources.Load ("Item/Audio/door_close");
    }

    void OnTriggerEnter (Collider other)
    {
        Debug.Log ("Enter Door Trigger: " + other.name);

        if (other.name == "Body") {
            _animation.CrossFade ("open");
            audio.clip = _door_open;
            audio.Play ();

            // Passes this chest to listeners, so other code knows which container is open.
            Messenger<Chest>.Broadcast("ActiveChest", this);
        }
    }

    void OnTriggerExit (Collider other)
    {
        Debug.Log ("Exit Door Trigger: " + other.name);
		
        if (other.name == "Body") {
            _animation.CrossFade ("close");
            audio.clip = _door_close;
            audio.Play ();

            // Sends no chest, only the signal that no chest is active.
            Messenger.Broadcast("NonActiveChest");
        }
    }
}
