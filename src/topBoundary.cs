/*
 * Switches this boundary's collider between passable and solid. When the player dies, it becomes a
 * trigger so objects can pass through. When a collider whose parent is named "Player" leaves it,
 * the boundary becomes solid again.
 */
using UnityEngine;

public class TopBoundary : MonoBehaviour
{
    void OnEnable ()
    {
        // Each listener added here is removed in OnDisable, so a disabled boundary receives no
        // death events.
        Messenger.AddListener ("PlayerDeadImmediate", OnPlayerDead);
        Messenger.AddListener ("PlayerDead", OnPlayerDead);
    }
	
    void OnDisable ()
    {
        Messenger.RemoveListener ("PlayerDeadImmediate", OnPlayerDead);
        Messenger.RemoveListener ("PlayerDead", OnPlayerDead);
    }

    void OnPlayerDead ()
    {
        Debug.Log ("Player left TOP BOUNDARY - trigger true");
        
        GetComponent<Collider>().isTrigger = true;
    }

    void OnTriggerExit (Collider other) //essentially top of the camera
    {
        if (other.transform.parent) {
			
            Debug.Log ("Player left TOP BOUNDARY - triger false - " + other.transform.parent.name);
			
            // Only children of an object named "Player" restore the solid collider. Other objects
            // leaving have no effect.
            if (other.transform.parent.name == "Player") {
                GetComponent<Collider>().isTrigger = false;
            }
        }
    }
}
