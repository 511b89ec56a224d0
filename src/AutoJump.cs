/*
 * Sets the jump input on entering a non-trigger Block collider, unless the action input is held.
 */
using UnityEngine;

public class AutoJump : MonoBehaviour {

	private void OnTriggerEnter(Collider other) {
		if (other.tag == "Block" && !other.isTrigger)
		if(!GameStateManager.GetInput(GameStateManager.InputButtons.Action))
		GameStateManager.SetInput(GameStateManager.InputButtons.Jump,true);
	}
}
