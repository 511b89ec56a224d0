/*
 * Rigidbody version of the enemy state logic, with the direction kept as an integer along X
 * (normally 1 or -1). Each Update runs the states, then writes the X velocity as direction *
 * speed, keeping the physics Y velocity and zeroing Z. Stalking attacks only an aggressive player
 * within 2.5 units and otherwise turns away. Entering any trigger except a trap reverses the
 * direction. Attack, ApplyMovement and OnSpringTrap change no state.
 */
using UnityEngine;

public class EnemyRigidAI : MonoBehaviour
{
	public int direction;
	private Transform playerTransform;

	public enum AIStates
	{
		Stalking,
		Pacing,
		Attacking
	}
	public AIStates aiState = AIStates.Stalking;
	Animation _animation;
	AnimationState attack;
	public AudioClip audioclip;
	Player player;
	private Transform thisTransform;
	private bool isMoving;
	public float walkSpeed = 3f;
	public float stalkSpeed = 4f;
	public float speed;
	public float rotationSmoothing = 10f;
	public CollisionFlags collisionFlags;
	public Vector3 curent_velocity; //for debugging purposes set public
	float f_lastTime;
	public int paces;
	void OnSpringTrap(int power)
	{
		Debug.Log("Spring Trap sprung!!!");
	}
	void Awake()
	{
		direction = 1;
		playerTransform = GameObject.Find("Player").transform;
		player = playerTransform.GetComponent<Player>();
		thisTransform = transform;
	}
	void Start()
	{
		_animation = GetComponentInChildren<Animation>();
		attack = _animation["attack"];
	}
	public void ApplyMovement()
	{
		Vector3 localMove = new Vector3(direction, 0, -0.5f);
	}
	void Update()
	{
		AIState();
		ApplyMovement();
		// Keeping the current Y velocity lets gravity and jumps act, while setting Z to 0 keeps
		// the body on the plane.
		rigidbody.velocity = new Vector3(direction * speed, rigidbody.velocity.y, 0);
		curent_velocity = rigidbody.velocity;
	}
	public void AIState()
	{
		float distance = Vector3.Distance(playerTransform.position, thisTransform.position);
		Vector3 realdirection = playerTransform.position - thisTransform.position;
		realdirection = new Vector3(realdirection.x, 0, 0);
		realdirection.Normalize();
		switch (aiState)
		{
			case AIStates.Pacing:
				speed = walkSpeed;
				if (paces > UnityEngine.Random.Range(2, 5))
				{
					aiState = AIStates.Stalking;
					speed = walkSpeed;
					_animation.CrossFade("walk");
					f_lastTime = Time.time;
					paces = 0;
					// Normalizing an X-only vector gives exactly 1 or -1, or 0 when the player is
					// straight above or below, which stops the enemy.
					direction = (int)realdirection.x;

				}
				if (Time.time >= f_lastTime + UnityEngine.Random.Range(2, 4))
				{
					paces++;
					f_lastTime = Time.time;
					aiState = AIStates.Pacing;
					_animation.CrossFade("walk");
					float randomChance = UnityEngine.Random.Range(0, 100);
					if (randomChance > 50)
					{
						direction = 1;
					}
					else
					{
						direction = -1;
					}
				}
				break;
			case AIStates.Stalking:
				speed = stalkSpeed;
				if (distance < 2.5f)
				{
					if (player.PlayerAggressive)
					{
						aiState = AIStates.Attacking;
					}
					else
					{
						// The enemy turns away from a non-aggressive player that comes within 2.5
						// units.
						direction = -(int)realdirection.x;
					}

				}
				if (Time.time >= f_lastTime + 10f)
				{
					aiState = AIStates.Pacing;
					_animation.CrossFade("walk");
					f_lastTime = Time.time;
					// A stalk that runs 10 seconds ends by reversing the current direction.
					direction = -direction;
				}
				break;
			case AIStates.Attacking:
				speed = 0;
				direction = (int)realdirection.x;
				Attack();
				if (distance > 2.5f)
				{
					aiState = AIStates.Stalking;
					speed = walkSpeed;
					_animation.CrossFade("walk");
				}
				break;
		}
	}
	public void Attack()
	{
		
	}
	void OnTriggerEnter(Collider other)
	{
		Debug.Log("Trigger enemyrigid: " + other.name);
		if (other.tag == "Trap")
			return;
		// Any trigger other than a trap reverses the walk, so triggers act as turn-around markers.
		direction = -direction;
	}
}
