/*
 * Defines serialisable records for saving placed objects. SaveItem holds a name, position and
 * rotation, and SaveItemChest adds a chest's slot array. SaveItemChest can be built from a live
 * chest object. CreateChest rebuilds it on load through the Items catalogue, so Items.instance
 * must exist first.
 */
using UnityEngine;
using System;
using System.Runtime.Serialization;

/*
 * SaveManager
 * 
 * prepares data to be saved
 */
[Serializable]
public class SaveItem : ISerializable
{
	// saveable item
	private string _name;
	private Vector3 _position;
	private Quaternion _rotation;
	
	/// <summary>
	/// Position and rotation keep their zero defaults.
	/// </summary>
	public SaveItem ()
	{
		_name = string.Empty;
	}

	public SaveItem (string name, Vector3 position, Quaternion rotation)
	{
		_name = name;
        _position = position;
        _rotation = rotation;
	}

	public string Name { get { return _name;} set { _name = value;} }

    public Vector3 Position { get { return _position;} set { _position = value;} }

    public Quaternion Rotation { get { return _rotation;} set { _rotation = value;} }
	
	// used for passing extra data to save
	public void GetObjectData (SerializationInfo info, StreamingContext ctxt)
	{
	}

}

[Serializable]
public class SaveItemChest : SaveItem
{
	// for more custom data saving (ie: chest inventory)
	
	// saveable item
    private ItemQty[] _inventory;

    public SaveItemChest ()
    {

    }

    /// <summary>
    /// Name, position and rotation are taken from the scene object at the moment of construction.
    /// </summary>
    public SaveItemChest (GameObject gameObject) : base(gameObject.name, gameObject.transform.position, gameObject.transform.rotation)
    {
        Chest chest = gameObject.GetComponent<Chest> ();
        // Without a Chest component, Inventory stays null.
        if (chest) {
            // This stores the chest's own array reference.
            _inventory = chest.Inventory;
        }
    }

    public ItemQty[] Inventory { get { return _inventory;} set { _inventory = value;} }

    // called when creating objects from a saved file
    public void CreateChest ()
    {
        // 54 is the "Wooden Chest" entry in the Items catalogue.
        const int ITEM_ID_CHEST = 54;
        Item item = Items.instance.GetItemByID (ITEM_ID_CHEST);

        // InstantiateBlock adds the build prefab's own position offset to the saved Position.
        Transform objecttransform = item.InstantiateBlock (Position).transform;
        objecttransform.rotation = Rotation;
        objecttransform.name = Name;

        Chest objectchest = objecttransform.gameObject.GetComponent<Chest> ();
        if (objectchest) {
            // Slots are copied one by one into the array the new chest allocated in Awake.
            // Inventory must be non-null and no longer than that array, which holds 24 slots.
            for (int i = 0; i < Inventory.Length; i++) {
                objectchest.Inventory [i] = Inventory [i];
            }
        }
    }

    // override to retrieve chest-specific data
    public new void GetObjectData (SerializationInfo info, StreamingContext ctxt)
    {
        // Declared with new, so this version hides the base method and runs only when called
        // through a SaveItemChest reference.
        base.GetObjectData(info, ctxt);
    }
}
