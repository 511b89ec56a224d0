using UnityEngine;

/// <summary>
/// The player: walks and jumps by GameStateManager's inputs, swings the held item, takes damage,
/// dies and respawns.
/// </summary>
[RequireComponent(typeof(CharacterController))]
public class Player : MonoBehaviour
{
	public int health = 100;
	public int MaxPlayerHealth = 100;
	public float walkSpeed = 5f;
	public float gravity = 60f;
	public float jumpHeight = 1.5f;

	private CharacterController controller;
	private Animation _animation;
	private Transform playerHand_R;
	private Vector3 startPosition;
	private float verticalSpeed;
	private bool swinging;
	private bool playerAggressive;
	private bool playerDead;
	private bool respawnReady;

	public bool PlayerAggressive { get { return playerAggressive; } set { playerAggressive = value; } }
	public bool PlayerDead { get { return playerDead; } }

	void Awake()
	{
		controller = GetComponent<CharacterController>();
		_animation = GetComponent<Animation>();
		playerHand_R = transform.Find("PlayerHand_R");
		startPosition = transform.position;
	}

	void Update()
	{
		if (playerDead)
		{
			// Respawns on the first input after a frame with none.
			if (!GameStateManager.GetAnyInput())
				respawnReady = true;
			else if (respawnReady)
				Respawn();
			return;
		}

		float x = 0;
		if (GameStateManager.GetInput(GameStateManager.InputButtons.Left))
			x -= 1;
		if (GameStateManager.GetInput(GameStateManager.InputButtons.Right))
			x += 1;
		if (controller.isGrounded)
		{
			verticalSpeed = 0f;
			if (GameStateManager.GetInput(GameStateManager.InputButtons.Jump))
				verticalSpeed = Mathf.Sqrt(2 * jumpHeight * gravity);
		}
		// Gravity acts every frame, so a grounded player keeps touching the ground.
		verticalSpeed -= gravity * Time.deltaTime;
		controller.Move(new Vector3(x * walkSpeed, verticalSpeed, 0) * Time.deltaTime);

		Attack();
	}

	/// <summary>
	/// A swing starts on the press and again each time the attack clip has run its length; the
	/// tools act on "AttackAnimationStart".
	/// </summary>
	void Attack()
	{
		bool attacking = GameStateManager.GetInput(GameStateManager.InputButtons.Action) || GameStateManager.GetInput(GameStateManager.InputButtons.ActionZone);
		if (!attacking || GameStateManager.IsGamePaused)
		{
			swinging = false;
			return;
		}
		AnimationState attack = _animation["attack"];
		if (!swinging || attack.time >= attack.length)
		{
			swinging = true;
			_animation.CrossFade("attack");
			attack.time = 0f;
			Messenger.Broadcast("AttackAnimationStart");
		}
	}

	/// <summary>
	/// Replaces whatever is in the hand with the item's mesh; null leaves the hand empty.
	/// </summary>
	public void HoldItem(Item item)
	{
		for (int i = playerHand_R.childCount - 1; i >= 0; i--)
			Destroy(playerHand_R.GetChild(i).gameObject);
		if (item == null)
			return;
		GameObject held = item.InstantiateGameObject(playerHand_R.position, playerHand_R.rotation);
		if (held)
			held.transform.parent = playerHand_R;
	}

	public void AttackPlayer(int damage)
	{
		if (playerDead)
			return;
		health -= damage;
		Messenger<int, Player>.Broadcast("PlayerDamage", damage, this);
		if (health <= 0)
			Die();
	}

	/// <summary>
	/// Sent by DeathTrigger.
	/// </summary>
	void OnDeath()
	{
		if (playerDead)
			return;
		health = 0;
		Die();
	}

	void Die()
	{
		playerDead = true;
		respawnReady = false;
		Messenger.Broadcast("PlayerDeadImmediate");
		Messenger.Broadcast("PlayerDead");
	}

	void Respawn()
	{
		health = MaxPlayerHealth;
		playerDead = false;
		verticalSpeed = 0f;
		transform.position = startPosition;
		Messenger.Broadcast("PlayerRespawn");
	}
}
