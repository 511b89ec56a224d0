using UnityEngine;

/*
 * Lootable
 * 
 * An item in the world that the player picks up. Held items never loot; SpawnBuildItem turns
 * looting on for dropped ones.
*/
public class Lootable : MonoBehaviour
{
    private bool _lootingEnabled = false;

    public bool LootingEnabled { get { return _lootingEnabled;} set { _lootingEnabled = value;} }

    void OnTriggerEnter (Collider other)
    {
        // The object is named after its item (Item.InstantiateGameObject).
        if (_lootingEnabled && other.name == "Body") {
            Debug.Log ("Looted: " + name);
            _lootingEnabled = false;
            PlayerData.Instance.Add (Items.instance.GetItemByName (name).ItemID);
            Destroy (gameObject);
        }
    }
}
