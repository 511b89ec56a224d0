/*
 * Opens and closes a door when a collider named "Body" enters or leaves this trigger. Start caches
 * the door's Animation, a sibling object named "boxcollider" and the two sounds. The trigger
 * handlers play the matching clip and sound, and hide or show that collider object so the doorway
 * is passable only while open.
 */
using UnityEngine;

public class Door : MonoBehaviour
{
    Animation _animation;
    GameObject _boxcollider;
    AudioClip _door_open;
    AudioClip _door_close;

    // Use this for initialization
    void Start ()
    {
        _animation = transform.parent.GetComponentInChildren<Animation> ();
        // Both clips play at double speed, so the door finishes moving in half its authored time.
        _animation ["open"].speed = 2;
        _animation ["close"].speed = 2;
        
        _boxcollider = transform.parent.FindChild ("boxcollider").gameObject;
        
        _door_open = (AudioClip)Resources.Load ("Item/Audio/door_open");
        _door_close = (AudioClip)Resources.Load ("Item/Audio/door_close");
    }

    void OnTriggerEnter (Collider other)
    {
        Debug.Log ("Enter Door Trigger: " + other.name);

        if (other.name == "Body") {
            _animation.CrossFade ("open");
            // Deactivating the sibling collider object removes the physical block while the door
            // is open; OnTriggerExit reactivates it.
            _boxcollider.active = false;
            audio.clip = _door_open;
            audio.Play ();
        }
    }

    void OnTriggerExit (Collider other)
    {
        Debug.Log ("Exit Door Trigger: " + other.name);
		
        if (other.name == "Body") {
            _animation.CrossFade ("close");
            _boxcollider.active = true;
            audio.clip = _door_close;
            audio.Play ();
        }
    }
}
