/*
 * Sends OnDeath to whatever enters this trigger and to its parent if it has one.
 * DontRequireReceiver lets objects without a handler pass silently.
 */
using UnityEngine;

public class DeathTrigger : MonoBehaviour
{
    void OnTriggerEnter(Collider other)
    {
        Debug.Log("Death!!!" + other.name);

        other.gameObject.SendMessage("OnDeath", SendMessageOptions.DontRequireReceiver);
        if (other.transform.parent) {
            other.transform.parent.gameObject.SendMessage("OnDeath", SendMessageOptions.DontRequireReceiver);    
        }
    }
}
