/*
 * Extends EnemyAI so the enemy stops and attacks within 8 units of the player and paces otherwise,
 * turning its right arm toward the player after animation each frame.
 */
using UnityEngine;

public class RangedAI : EnemyAI {
	private Transform armRTransform;
	public Vector3 rangeddirection = Vector3.zero;
	public RangedAI ()
	{
		

	}
	public override void Awake ()
	{


		base.Awake ();		
		
		armRTransform = Utility.SearchHierarchyForBone(transform,"arm_R_0").transform;
	}
	
	public override void Update ()
	{
		base.Update ();

	}
	public void LateUpdate(){

		if (aiState != AIStates.Attacking)
			return;

		Quaternion armRotation = Quaternion.LookRotation(rangeddirection)*Quaternion.AngleAxis(90,Vector3.up) * Quaternion.AngleAxis(90,Vector3.left);
		armRTransform.rotation=armRotation;
	}
	public override void AIState ()
	{
		base.AIState ();
		

		float distance = Vector3.Distance(playerTransform.position, thisTransform.position);

		if (distance < 8)
			aiState = AIStates.Attacking;
		else
			aiState = AIStates.Pacing;

		Vector3 direction;
		switch (aiState) {
		case AIStates.Attacking:
			
			direction = playerTransform.position - thisTransform.position;
			// rangeddirection keeps the full offset to the player, height included, for aiming the
			// arm.
			rangeddirection = direction;
			
			direction = new Vector3 (direction.x, 0, direction.z); // vector that can only move left and right on the screen
			direction.Normalize();
			// Zero speed holds the enemy in place while attacking, though its facing direction
			// still follows the player.
			speed = 0;
			this.direction = direction;
			break;
			
		}

	}

}
