using System;
using System.Collections.Generic;
using UnityEngine;

/*
 * Item
 * Base class for storable items
*/
public class Item
{
    private int _itemID;
    private string _name;
    private string _meshname;
    private string _materialname;
    private List<ItemQty> _craftlist;
    private GameObject _gameObjectBuildBlock;
    private Material _material; // used to render a new material
	
	/// <summary>
	/// Initializes a new instance of the <see cref="Item"/> class.
	/// </summary>
	/// <param name='itemID'>
	/// Item ID.
	/// </param>
	/// <param name='name'>
	/// Name.
	/// </param>
	/// <param name='meshname'>
	/// Meshname.
	/// </param>
	/// <param name='materialname'>
	/// Materialname.
	/// </param>
    public Item (int itemID, string name, string meshname, string materialname)
    {
        _itemID = itemID;
        _name = name;
        _meshname = meshname;
        _materialname = materialname;

        // Loaded once per item. A missing prefab leaves this null, and ItemBuildBlock and
        // InstantiateBlock then return null.
        _gameObjectBuildBlock = (GameObject)Resources.Load("Item/Build/" + _meshname);
        _material = (Material)Resources.Load("Item/Material/" + _materialname);
    }
	
	/// <summary>
	/// Initializes a new instance of the <see cref="Item"/> class.
	/// </summary>
	public Item ()
	{
		// default constructor
		_name = string.Empty;
	}

    public int ItemID { get { return _itemID;} }

    public string Name { get { return _name;} set { _name = value;} }

    public string MeshName { get { return _meshname;} set { _meshname = value;} }

    public string MaterialName { get { return _materialname;} set { _materialname = value;} }

    public List<ItemQty> CraftList { get { return _craftlist;} set { _craftlist = value;} }

    public Texture ItemTexture {
        // Used to show image in InventoryUI
		get {
			// The icon path uses the display name, not the mesh name, so icons must be named like
			// "Item/Icon/Wooden Door".
			return (Texture)Resources.Load ("Item/Icon/" + _name);		
		}
    }

    public GameObject ItemGameObject {
        // Non-buildable item
		get {
			// Reloaded on every access; InstantiateGameObject reads this property several times.
			return (GameObject)Resources.Load ("Item/Mesh/" + _meshname);
		}
    }

    public GameObject ItemBuildBlock {
        // Used to show build blocks
		get {
			if (_gameObjectBuildBlock == null)
				return null;
			
			// Apply material
			if (_materialname != string.Empty) {
				// Several items load the same prefab (every "block" item, for example), so the
				// material is reassigned on each access. This makes the shared prefab carry this
				// item's material at the moment it is instantiated.
				Renderer rend = _gameObjectBuildBlock.renderer;
				
				// Check child for renderer if not found on parent
				if (rend == null) {
					// Precondition: a build prefab without a renderer on its root must have one on
					// its first child.
					Transform child = _gameObjectBuildBlock.transform.GetChild (0);
					rend = child.renderer;
				}

				if (_gameObjectBuildBlock != null && rend != null && _material != null) {
					rend.material = _material;
				}
			}
			return _gameObjectBuildBlock;
		}
    }

    public string Layer {
        // check to see if is wall or foreground layer
		get {
			// Only the "wall" mesh goes on the Wall layer. BuildCheck compares this result with
			// the tags of hit objects.
			if (_meshname == "wall")
				return "Wall";
			else
				return "Foreground";
		}
    }
    
    /// <summary>
    /// Grid cells relative to the build position: x,y is the offset and width,height is the size. A
    /// door covers the cell below through the cell above, a table covers 2x2, and a chest sits one
    /// cell to the left.
    /// </summary>
    public Rect Bounds {
        // Check to see if build area is clear
		get {
			if (Name == "Wooden Door")
				return new Rect (0, -1, 1, 3);
			if (Name == "Wooden Table")
				return new Rect (0, 0, 2, 2);
			if (Name == "Wooden Chest")
				return new Rect (-1, 0, 1, 1);
			else
				return new Rect (0, 0, 1, 1);
		}
    }
    
    public GameObject InstantiateBlock (Vector3 position)
    {
        // 'Build' item
        if (ItemBuildBlock == null) {
			Debug.Log ("Error instantiating: Item/Build/" + _meshname);
            return null;
        }

        // The prefab's own position acts as an offset from the requested position.
        GameObject _gameObject = (GameObject)GameObject.Instantiate (
            ItemBuildBlock, 
            position + ItemBuildBlock.transform.position,
            ItemBuildBlock.transform.rotation);
        _gameObject.name = Name;
		
        return _gameObject;
    }
    
    public GameObject InstantiateGameObject (Vector3 position, Quaternion rotation)
    {
        // Instantiate game item, also will auto-apply material
        if (ItemGameObject == null) {
            Debug.Log ("Error instantiating: Item/Mesh/" + _meshname);
            return null;
        }

        GameObject _gameObject = (GameObject)GameObject.Instantiate (
            ItemGameObject, 
            ItemGameObject.transform.position + position,
            rotation);
        _gameObject.name = Name;
		
		// Apply material
		if  (_materialname != string.Empty) {
			
			Renderer[] renderers = _gameObject.GetComponentsInChildren<Renderer>();
			Debug.Log ("RendCount: " + renderers.Length + " : Item: " + _gameObject.name);
			
			foreach (Renderer r in renderers) {
				
				Debug.Log ("RendName: " + r.gameObject.name + "Mats: " + r.materials.Length);
				
				// use object with a '(applymat)' narker in the name, or;
				// if only one mesh
				if (r.gameObject.name.IndexOf ("(applymat)") != -1 || renderers.Length == 1) {
					
					Material[] mats = new Material[r.materials.Length];
		            for (int i = 0; i < r.materials.Length; i++) {
		                mats[i] = (Material)Resources.Load ("Item/Material/" + _materialname);
		            }
		            r.materials = mats;
				}
			}
		}
        return _gameObject;
    }
    
    /// <summary>
    /// Returns this so catalogue entries can chain ingredients. Repeating an ID adds a separate
    /// entry rather than merging quantities.
    /// </summary>
    public Item AddCrafting (int itemID, int qty)
    {
        if (_craftlist == null)
            _craftlist = new List<ItemQty> ();
        
        _craftlist.Add (new ItemQty (itemID, qty));
        return this;
    }

    /// <summary>
    /// Only Spring Trap and Wooden Chest need support; every other item passes. A block with the
    /// same name below does not count, so a chest cannot stand on a chest.
    /// </summary>
    private bool BlockBelow (Vector3 buildPos)
    {
        // Must be a block below
        if (Name == "Spring Trap" || Name == "Wooden Chest") {
            
            // Check whether this is a buildable block
            bool buildable = false;

            Vector3 position = new Vector3 (buildPos.x, buildPos.y-1, buildPos.z);
            // Only colliders reached by a ray along +z from the cell centre count as hits.
            Ray ray = new Ray (position, Vector3.forward);
            RaycastHit[] hits = Physics.RaycastAll (ray);

            foreach (RaycastHit hit in hits) {
                if (hit.transform.gameObject.tag == "Block" && hit.transform.gameObject.name != Name) {
                    Debug.Log ("hit: " + hit.transform.gameObject.name + " hit tag: " + hit.transform.gameObject.tag + " itemLayer: " + Layer);
                    buildable = true;
                }
            }
            
            if (buildable) {
                Debug.Log("Block BELOW!");
                return true;
            } else {
                Debug.Log("NO Block BELOW!");
                return false;
            }
        }
        return true;
    }
    
    /// <summary>
    /// Returns true when no cell in Bounds is blocked. A Wall-layer item is blocked only by
    /// "Wall"-tagged objects. A Foreground item is blocked by anything except Wall, Player or Loot
    /// tags, so it can overlap walls.
    /// </summary>
    public bool BuildCheck (Vector3 buildPos)
    {
        bool buildable = false;
        
        // must be something below
        if (!BlockBelow (buildPos))
            return false;
        
        Rect bounds = Bounds;
        // Example: a door built at (5,5) checks cells (5,4), (5,5) and (5,6).
        for (int y = 0; y < bounds.height; y++) {
            for (int x = 0; x < bounds.width; x++) {

                // Check whether this is a buildable block
                Vector3 position = new Vector3 (buildPos.x + bounds.x + x, buildPos.y + bounds.y + y, buildPos.z);
                Ray ray = new Ray (position, Vector3.forward);
                RaycastHit[] hits = Physics.RaycastAll (ray);
                
                foreach (RaycastHit hit in hits) {
                    // can build a chest on top of stone wall
                    if (hit.transform.gameObject.tag == this.Layer || (hit.transform.gameObject.tag != "Wall" && this.Layer == "Foreground" && hit.transform.gameObject.tag != "Player" && hit.transform.gameObject.tag != "Loot")) {
                        Debug.Log ("hit: " + hit.transform.gameObject.name + " hit tag: " + hit.transform.gameObject.tag + " itemLayer: " + this.Layer);
                        buildable = true;
                    }
                }
            }
        }
        
        return !buildable;
    }
}
