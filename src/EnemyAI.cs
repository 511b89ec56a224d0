/*
 * Moves an enemy with a CharacterController through three states. Stalking walks toward the player
 * and switches to attacking within attackDistance unless passive, then paces away after 10
 * seconds. Pacing walks left or right, re-rolling the direction every 2 to 3 seconds, and returns
 * to stalking after a few paces. Attacking stands still and damages the player each time the
 * attack clip completes. Each Update applies gravity, runs the state logic, turns the model, may
 * jump or reverse when blocked, then moves by the combined velocity. A player death message
 * switches it to pacing, and running out of health swaps in a "Dead" prefab.
 */
using UnityEngine;
using System;

[RequireComponent(typeof(CharacterController))]
public class EnemyAI : MonoBehaviour
{

	public AudioClip audioclip;

	private CharacterController controller;
	public Vector3 direction = Vector3.zero;
	public float verticalSpeed;
	public float springtrapSpeed;
	public Vector3 inAirVelocity = Vector3.zero;
	public CollisionFlags collisionFlags;
	public float gravity = 60f;
	public float walkSpeed = 3f;
	public float stalkSpeed = 4f;
	public float speed;
	public float rotationSmoothing = 10f;
	public int damage = 10;

	public AIStates aiState = AIStates.Stalking;
	public float attackDistance = 2.5f;
	/// <summary>
	/// Used only by OnAttacked, to decide whether a hit makes the enemy start stalking.
	/// </summary>
	private float viewDistance = 10.5f;
	/// <summary>
	/// The time the current stalk or pace interval started, compared against the timeouts in
	/// AIState.
	/// </summary>
	private float f_lastTime;
	public int paces;

	Player player;
	public bool playerAggressiveCheck;
	private bool enemyDead = false;
	protected Transform playerTransform;
	protected Transform thisTransform;
	Animation _animation;
	AnimationState attack;

	public bool rangedAttacker;
	private Transform arm_R_Transform;

	public enum AIStates
	{
		Stalking,
		Pacing,
		Attacking
	}
	void OnEnable()
	{
		Messenger.AddListener("PlayerDeadImmediate", OnPlayerDead);
	}
	void OnDisable()
	{
		Messenger.RemoveListener("PlayerDeadImmediate", OnPlayerDead);
	}
	public virtual void Awake()
	{
		controller = GetComponent<CharacterController>();
		direction = transform.TransformDirection(Vector3.forward);
		playerTransform = GameObject.Find("Player").transform;
		player = playerTransform.GetComponent<Player>();
		thisTransform = transform;
		enemyDead = false;
		arm_R_Transform = Utility.SearchHierarchyForBone(transform, "arm_R_0");
	}
	void OnSpringTrap(int power)
	{
		Debug.Log("Spring Trap sprung!!!");
		// The boost is added to verticalSpeed once in the next Update and then cleared, so power 5
		// gives a single 8 units/s upward push that gravity then slows.
		springtrapSpeed = power * 1.6f;
	}
	void OnNoHealth()
	{
		if (!enemyDead)
		{
			enemyDead = true;
			string enemyName = thisTransform.name;
			// Removing "(Clone)" turns an instance named "X(Clone)" into the resource name
			// "XDead".
			enemyName = enemyName.Replace("(Clone)", string.Empty);
			Instantiate((GameObject)Resources.Load(enemyName + "Dead"), thisTransform.position, thisTransform.rotation);
			Destroy(gameObject);
		}
	}
	void OnAttacked()
	{
		// Reacts only while the player is not yet aggressive. Within viewDistance it restarts
		// stalking; with playerAggressiveCheck set it also marks the player aggressive, so Passive
		// becomes false and attacks can start.
		if (!player.PlayerAggressive)
		{
			float distance = Vector3.Distance(playerTransform.position, thisTransform.position);
			if (distance < viewDistance)
			{
				aiState = AIStates.Stalking;
				f_lastTime = Time.time;

				if (playerAggressiveCheck)
				{
					player.PlayerAggressive = true;
				}
			}
		}
	}
	void Start()
	{
		_animation = GetComponentInChildren<Animation>();
		attack = _animation["attack"];
	}

	public virtual void Update()
	{
		ApplyGravity();
		AIState();
		ApplyMovement();
		if (IsBlocked())
		{
			// The integer Range returns 0 to 99, so a blocked enemy reverses about 10% of frames
			// and jumps about another 10%.
			float randomChance = UnityEngine.Random.Range(0, 100);
			if (randomChance < 10)
			{
				direction = -direction;
			}
			else if (randomChance < 20)
			{
				ApplyJumping();
			}
		}
		// verticalSpeed is zeroed by ApplyGravity while grounded and otherwise falls by gravity
		// each frame.
		verticalSpeed += springtrapSpeed;
		Vector3 moveDirection = direction * speed + new Vector3(0, verticalSpeed, 0) + inAirVelocity;

		moveDirection *= Time.deltaTime;

		collisionFlags = controller.Move(moveDirection);
		springtrapSpeed = 0;
	}
	void FixedUpdate()
	{
		// Z is forced back to 0 every physics step, keeping the enemy on the game plane.
		transform.position = new Vector3(transform.position.x, transform.position.y, 0f);
	}

	public void ApplyGravity()
	{
		if (controller.isGrounded)
		{
			verticalSpeed = 0.0f;
		}
		else
		{
			verticalSpeed -= gravity * Time.deltaTime;
		}
	}
	public void OnPlayerDead()
	{
		aiState = AIStates.Pacing;
		_animation.CrossFade("walk");
		f_lastTime = Time.time;
		paces = 0;
	}
	public virtual void AIState()
	{
		float distance = Vector3.Distance(playerTransform.position, thisTransform.position);
		Vector3 realdirection = playerTransform.position - thisTransform.position;
		// The vertical component is dropped so steering never points up or down.
		realdirection = new Vector3(realdirection.x, 0, realdirection.z);
		realdirection.Normalize();
		switch (aiState)
		{
			case AIStates.Pacing:
				speed = walkSpeed;
				// Integer Range(2, 5) gives 2 to 4 and is rolled again every frame, so the pace
				// limit varies.
				if (paces > UnityEngine.Random.Range(2, 5))
				{
					aiState = AIStates.Stalking;
					speed = walkSpeed;
					_animation.CrossFade("walk");
					f_lastTime = Time.time;
					paces = 0;
					direction = realdirection;
				}
				// Integer Range(2, 4) gives an interval of 2 or 3 seconds.
				if (Time.time >= f_lastTime + UnityEngine.Random.Range(2, 4))
				{
					paces++;
					f_lastTime = Time.time;
					aiState = AIStates.Pacing;
					_animation.CrossFade("walk");
					float randomChance = UnityEngine.Random.Range(0, 100);
					if (randomChance > 50)
					{
						direction = new Vector3(1, 0, 0);
					}
					else
					{
						direction = new Vector3(-1, 0, 0);
					}
				}
				break;
			case AIStates.Stalking:
				speed = stalkSpeed;
				direction = realdirection;
				if (distance < attackDistance)
				{
					if (!Passive())
					{
						aiState = AIStates.Attacking;
					}

				}
				// The 10-second stalk limit counts from f_lastTime, which leaving the attacking
				// state does not reset.
				if (Time.time >= f_lastTime + 10f)
				{
					aiState = AIStates.Pacing;
					_animation.CrossFade("walk");
					f_lastTime = Time.time;
					direction = -realdirection;
				}
				break;
			case AIStates.Attacking:
				speed = 0;
				direction = realdirection;
				Attack();
				if (distance > attackDistance)
				{
					aiState = AIStates.Stalking;
					speed = walkSpeed;
					_animation.CrossFade("walk");
				}
				break;
		}
	}
	public void Attack_Ranged()
	{
		
	}
	void LateUpdate()
	{
		if (rangedAttacker && aiState == AIStates.Attacking)
		{
			Vector3 re = playerTransform.position - arm_R_Transform.position;
			// The arm bone is pointed at the player, then turned by fixed 90 degree offsets about
			// the up and left axes. Doing this in LateUpdate overrides the animated pose for that
			// frame.
			Quaternion rotation = Quaternion.LookRotation(re) * Quaternion.AngleAxis(90, Vector3.up) * Quaternion.AngleAxis(90, Vector3.left);
			arm_R_Transform.rotation = rotation;
			
		}
	}
	public void Attack()
	{
		if (player.PlayerDead)
			return;

		if (Passive())
			return;

		if (rangedAttacker)
		{
			Attack_Ranged();
			return;
		}
		_animation.CrossFade("attack");
		if (audioclip)
		{
			audio.clip = audioclip;
			if (!audio.isPlaying)
			{
				Debug.Log("PlaySound");
				audio.Play();
			}
		}
		// Damage lands once each time the attack clip reaches its end, and rewinding the clip
		// starts the next attack cycle.
		if (attack.time >= attack.length)
		{
			player.AttackPlayer(damage);
			attack.time = 0f;
		}
	}
	
	public void ApplyMovement()
	{
		// The model turns toward the X direction with a fixed -0.5 Z, and Slerp by deltaTime * 10
		// smooths the turn.
		Vector3 localMove = new Vector3(direction.x, 0, -0.5f);

		transform.rotation = Quaternion.Slerp(thisTransform.rotation, Quaternion.LookRotation(localMove), Time.deltaTime * rotationSmoothing);
	}
	public void ApplyMovementOLD()
	{
		Vector3 realdirection = playerTransform.position - thisTransform.position;

		//fix direction to be only left and right
		realdirection = new Vector3(realdirection.x, 0, 0);
		float distance = Vector3.Distance(playerTransform.position, thisTransform.position);
		if (distance < 2.5f)
		{
			direction = Vector3.zero;
			_animation.CrossFade("attack");
			audio.clip = audioclip;
			if (!audio.isPlaying)
			{
				Debug.Log("PlaySound");
				audio.Play();
			}

			if (attack.time >= attack.length)
			{
				player.AttackPlayer(10);
				attack.time = 0f;
			}
		}
		else if (realdirection.magnitude < 1f)
		{
			_animation.CrossFade("walk");
			realdirection.Normalize();
			direction = -realdirection;
		}
		else
		{
			_animation.CrossFade("walk");
			realdirection.Normalize();
			direction = realdirection;
			if (IsBlocked())
			{
				ApplyJumping();
			}
		}
		speed = walkSpeed;
		Vector3 localMove = new Vector3(realdirection.x, 0, -0.5f);

		transform.rotation = Quaternion.Slerp(thisTransform.rotation, Quaternion.LookRotation(localMove), Time.deltaTime * rotationSmoothing);
	}

	void ApplyJumping()
	{
		// Start jump with vertical velocity
		verticalSpeed = CalculateJumpVerticalSpeed(1f);

	}

	bool IsBlocked()
	{
		// Blocked means touching something at the sides while nothing is overhead.
		return ((collisionFlags & CollisionFlags.Sides) != 0 && (collisionFlags & CollisionFlags.Above) == 0);
	}
	bool IsBlockedold1()
	{
		return false;
	}
	float CalculateJumpVerticalSpeed(float targetJumpHeight)
	{
		// From the jump height and gravity we deduce the upwards speed 
		// for the character to reach at the apex.
		return Mathf.Sqrt(2 * targetJumpHeight * gravity);
	}
	bool Passive()
	{
		// An enemy that waits for player aggression stays passive until the player is marked
		// aggressive.
		return(playerAggressiveCheck && !player.PlayerAggressive);
	}
}
