/*
 * Turns a destroyed build object back into a lootable item. OnNoHealth spawns the catalogue item
 * named after this object at its position plus spawnOffset, then destroys this object.
 */
using UnityEngine;

/*
 * SpawnBuildItem
 * 
 * spawns an item (ie: what was built)
*/
public class SpawnBuildItem : MonoBehaviour
{
    public Vector3 spawnOffset;
    
    Transform thisTransform;
    
    void Start ()
    {
        // Cached in Start, so Spawn must not run before Start.
        thisTransform = transform;
    }

    void OnNoHealth ()
    {
        Debug.Log ("Spawn build item");
        Spawn (thisTransform.name);
        Destroy (gameObject);
    }
    
    public void Spawn (string itemName)
    {
        Debug.Log ("Spawn: " + thisTransform.name);

        // An unknown name resolves to the ID 0 placeholder item.
        Item item = Items.instance.GetItemByName (itemName);
        GameObject instance_of = item.InstantiateGameObject (thisTransform.position + spawnOffset, Quaternion.identity);
        // InstantiateGameObject returns null when the mesh prefab cannot be loaded. In that case
        // looting is not enabled.
        if (instance_of) {
            Lootable loot = instance_of.GetComponent<Lootable> ();
            if (loot) {
                Debug.Log ("Enable looting");
                loot.LootingEnabled = true;
            }
        }
    }
}
