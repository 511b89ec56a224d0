/*
 * Keeps a projectile pointed along its velocity and, on its first trigger contact, sticks it to
 * the hit object and sends that object one damage message.
 */
using UnityEngine;

public class Arrow : MonoBehaviour {
	private Rigidbody rb;
	private bool msgSent;
	// Use this for initialization
	void Start () {
		rb = rigidbody;
		msgSent = false;
	}

	void FixedUpdate(){
		if (rb.velocity.magnitude>5) {
			rb.rotation = Quaternion.LookRotation(rb.velocity);
		}
	}

	void OnTriggerEnter(Collider other ){
		if (!msgSent) {

			int damage = 10;
			Debug.Log("Arrow Collided with " + other.name);
			rb.velocity = Vector3.zero;
			rb.useGravity = false;
			transform.parent = other.transform;
			Item item = PlayerData.Instance.ActiveItem;
			// Damage stays 10 unless the player's active item is an Item_Weapon.
			if(item is Item_Weapon)
				damage = ((Item_Weapon)item).Damage;
			other.SendMessage("OnDamageTaken", damage , SendMessageOptions.DontRequireReceiver);
			msgSent = true;
		}
	}
}
