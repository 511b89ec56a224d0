/*
 * Logs collisions and trigger entries for this object and draws each contact normal as a white
 * debug ray.
 */
using UnityEngine;

public class CollisionDetection : MonoBehaviour {

	void OnCollisionEnter(Collision collision) {
		Debug.Log(transform.name + " Collided with: "+collision.transform.name);
		foreach (ContactPoint contact in collision.contacts) {
			Debug.DrawRay(contact.point, contact.normal, Color.white);
		}
	}
	void OnTriggerEnter(Collider other) {
		Debug.Log("Trigger hit : "+ other.name);
	}
}
