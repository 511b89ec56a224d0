using UnityEngine;

// Simply attach this script to a GameObject of your choice and the rigidbody's
// velocity will be set to your initialVelocity.

public class InitialVelocity : MonoBehaviour
{
	// The initial velocity of the projectile(s)
	public Vector3 initialVelocity;

	// Use this for initialization
	void Start()
	{
		// Set the rigidbody's velocity. This velocity persists with no need for an
		// updater script.
		transform.rigidbody.velocity = initialVelocity;
	}

	// Update is called once per frame
	void Update()
	{
	}
}
