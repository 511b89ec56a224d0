/*
 * Covers the bow and its arrows, the melee EnemyAI's stalking, attacking, giving up and being
 * thrown, RangedAI, EnemyRigidAI and the CreateEbony message. Tests that use the scene's enemy
 * call Play.Scene(true) and move it with Enemy. The other AIs are built on bare GameObjects
 * carrying only the components they read. Every timing assert counts frames of 0.02 s, so a reload
 * or timer of t seconds shows up as t / 0.02 frames.
 */
using UnityEngine;
using Xunit;

/// <summary>The bow, arrows and the enemies' AIs in the example's scene.</summary>
public class CombatTests
{
	/// <summary>
	/// Mouse point at the screen's mid height (240 of 480) and right of centre, so shots go level
	/// to the right.
	/// </summary>
	static readonly Vector2 AimRight = new Vector2(640, 240);

	/// <summary>
	/// Only valid after Play.Scene(true), because it moves the enemy clone the scene spawned.
	/// </summary>
	static EnemyAI Enemy(Vector3 position)
	{
		GameObject enemy = Play.Find("Ebony(Clone)");
		enemy.transform.position = position;
		return enemy.GetComponent<EnemyAI>();
	}

	[Fact]
	public void TheBowFiresArrowsWithTheReloadAndForceOfThePressAndTheBow()
	{
		Play.Scene();
		PlayerData.Instance.Inventory[3] = new ItemQty(202, 1);
		// Slot 3 sits at 80 × 3 + 40 = 280, so this click equips the bow just put there.
		Play.Click(280, 40);
		Input.mousePosition = AimRight;
		Input.mouseHeld = true;

		// Iron Bow: reload (0.5 + 0.3 * 2) * 0.8 = 0.88 s, force (500 + 300) * 1.2 = 960.
		int frames = Play.Until(() => Play.Find("arrow(Clone)"), 100);
		// 0.88 s / 0.02 s is 44 frames. The range allows for the frame of the press and the frame
		// of the shot.
		Assert.InRange(frames, 43, 46);
		Assert.Equal(0.3f, Play.Get<Bow>("Iron Bow").Distance, 3);
		// A force of 960 over one 0.02 s step shows up as a velocity of 19.2 along x.
		Assert.Equal(960 * 0.02f, Play.Get<Rigidbody>("arrow(Clone)").velocity.x, 2);

		// Letting go resets the reload.
		Play.Find("arrow(Clone)").name = "first arrow";
		Play.Frames(30);
		Input.mouseHeld = false;
		Play.Frames(1);
		Input.mouseHeld = true;
		Play.Frames(40);
		// The release restarted the reload, so 40 held frames are not enough; 46 frames are past
		// the 44 needed.
		Assert.False(Play.Find("arrow(Clone)"));
		Play.Frames(6);
		Assert.True(Play.Find("arrow(Clone)"));
	}

	[Fact]
	public void ArrowsDamageTheEnemyByTheHeldWeaponUntilItLeavesItsDeadPrefab()
	{
		Play.Scene(true);
		EnemyAI enemy = Enemy(new Vector3(3, 1.5f, 0));
		// With its AI off, the enemy stays still at x 3, in the arrows' path.
		enemy.enabled = false;
		DamageScript damage = enemy.GetComponent<DamageScript>();
		Play.Click(280, 40);
		Input.mousePosition = AimRight;
		Input.mouseHeld = true;

		Play.Until(() => damage.Health < 30, 100);
		// One arrow takes the enemy from 30 to 20, and the 10 damage appears as floating text.
		Assert.Equal(20, damage.Health);
		Assert.Equal("10", Play.Find("DamageText(Clone)").guiText.text);
		Assert.True(Play.Get<ParticleEmitter>("BloodParticles").emit);
		Play.Frames(10);
		// Blood only emits around a hit and stops within 10 frames.
		Assert.False(Play.Get<ParticleEmitter>("BloodParticles").emit);

		Play.Until(() => Play.Find("EbonyDead(Clone)"), 200);
		Assert.False(enemy);
		// Later hits kill the enemy. It is destroyed and its dead prefab takes its place at the
		// same position.
		Assert.Equal(new Vector3(3, 1.5f, 0), Play.Find("EbonyDead(Clone)").transform.position);
	}

	[Fact]
	public void TheEnemyStalksAttacksOncePerClipAndPacesWhenThePlayerDies()
	{
		Play.Scene(true);
		EnemyAI enemy = Enemy(new Vector3(6, 1.5f, 0));
		Play.Frames(25);
		// In 25 frames (0.5 s) the enemy moves from x 6 to about 4, toward the player at 0. The
		// next assert checks the same thing from the left side.
		Assert.Equal(4f, enemy.transform.position.x, 1);
		enemy.transform.position = new Vector3(-6, 1.5f, 0);
		Play.Frames(25);
		Assert.Equal(-4f, enemy.transform.position.x, 1);
		Play.Until(() => enemy.aiState == EnemyAI.AIStates.Attacking, 50);
		Play.Frames(45);
		Assert.Equal(100, Play.Player.health);
		Play.Frames(10);
		// The hit lands between frames 45 and 55 of the attack and takes 10 health.
		Assert.Equal(90, Play.Player.health);
		Play.Frames(45);
		// No second hit in the next 45 frames: only one hit per attack clip.
		Assert.Equal(90, Play.Player.health);

		Play.Player.AttackPlayer(90);
		// The enemy switches to Pacing as soon as the player dies.
		Assert.Equal(EnemyAI.AIStates.Pacing, enemy.aiState);
	}

	[Fact]
	public void TheEnemyGivesUpAfterTenSecondsAndAPassiveOneWaitsToBeAttacked()
	{
		Play.Scene(true);
		EnemyAI enemy = Enemy(new Vector3(-2, 1.5f, 0));
		// The passive enemy stalks but does not strike until the player has attacked it; zero
		// speeds keep it in reach at x -2.
		enemy.playerAggressiveCheck = true;
		enemy.walkSpeed = enemy.stalkSpeed = 0;
		Play.Frames(100);
		Assert.Equal(EnemyAI.AIStates.Stalking, enemy.aiState);
		Assert.Equal(100, Play.Player.health);

		// Taking damage marks the player as aggressive, and the enemy's next attack lands within
		// 60 frames.
		enemy.SendMessage("OnDamageTaken", 5);
		Assert.True(Play.Player.PlayerAggressive);
		Play.Frames(60);
		Assert.Equal(90, Play.Player.health);

		enemy.transform.position = new Vector3(-8, 1.5f, 0);
		// Moved out of reach to x -8, the enemy returns to Stalking within 5 frames.
		Play.Until(() => enemy.aiState == EnemyAI.AIStates.Stalking, 5);
		Assert.Equal(EnemyAI.AIStates.Stalking, enemy.aiState);
		// Ten seconds from the attack, which restarted the stalking timer.
		float left = 10 - (Time.time - 2.04f);
		// The seconds left are turned into frames at 0.02 s each, with 2 frames of slack on either
		// side.
		Assert.InRange(Play.Until(() => enemy.aiState == EnemyAI.AIStates.Pacing, 600), left / 0.02f - 2, left / 0.02f + 2);
	}

	[Fact]
	public void ABlockedEnemyJumpsOrTurnsAndASpringTrapThrowsItUp()
	{
		Play.Scene(true);
		// A block at (-4, 1) stands between the enemy at x -5 and the player.
		ExampleScene.Place(1, new Vector3(-4, 1), null);
		EnemyAI enemy = Enemy(new Vector3(-5, 1.5f, 0));
		Play.Until(() => enemy.direction.x < 0 || enemy.transform.position.y > 1.8f, 200);
		// Either outcome passes: the enemy turned back (negative direction) or jumped above y 1.8.
		Assert.True(enemy.direction.x < 0 || enemy.transform.position.y > 1.8f);

		enemy.transform.position = new Vector3(-8, 1.5f, 0);
		Play.Frames(10);
		// A spring trap of 10 lifts the enemy above y 3 within ten frames.
		enemy.SendMessage("OnSpringTrap", 10);
		Play.Frames(10);
		Assert.True(enemy.transform.position.y > 3f);
	}

	[Fact]
	public void RangedAIAttacksAndAimsItsArmWithinEightUnitsAndPacesFarther()
	{
		Play.Scene();
		GameObject ranged = new GameObject("Ranged");
		ranged.transform.position = new Vector3(5, 1.5f, 0);
		GameObject arm = new GameObject("arm_R_0");
		arm.transform.parent = new GameObject("Armature").transform;
		// RangedAI rotates the arm found under Armature/arm_R_0; the Animation component is there
		// for the clips it plays.
		arm.transform.parent.parent = ranged.transform;
		ranged.AddComponent<Animation>();
		RangedAI ai = ranged.AddComponent<RangedAI>();
		Play.Frames(2);
		// Five units from the player is within eight, so the enemy attacks.
		Assert.Equal(EnemyAI.AIStates.Attacking, ai.aiState);
		// The expected arm rotation looks along the aim direction, then turns 90° about up and 90°
		// about left. Only its y and w are compared.
		Quaternion aim = Quaternion.LookRotation(ai.rangeddirection) * Quaternion.AngleAxis(90, Vector3.up) * Quaternion.AngleAxis(90, Vector3.left);
		Assert.Equal(aim.y, arm.transform.rotation.y, 4);
		Assert.Equal(aim.w, arm.transform.rotation.w, 4);
		// The aim direction runs from the enemy to the player: 0 - 5 = -5 along x.
		Assert.Equal(-5f, ai.rangeddirection.x, 1);

		ranged.transform.position = new Vector3(9, 1.5f, 0);
		Play.Frames(1);
		// Nine units away is past eight, so the enemy paces.
		Assert.Equal(EnemyAI.AIStates.Pacing, ai.aiState);
	}

	[Fact]
	public void TheRigidbodyEnemyWalksBacksAwayPacesAndTurnsAtTriggersButTraps()
	{
		Play.Scene();
		GameObject go = new GameObject("Rigid");
		go.transform.position = new Vector3(-5, 1.5f, 0);
		go.AddComponent<BoxCollider>().size = new Vector3(0.8f, 2, 0.8f);
		go.AddComponent<Rigidbody>();
		go.AddComponent<Animation>();
		EnemyRigidAI ai = go.AddComponent<EnemyRigidAI>();
		Play.Frames(11);
		// It walks at 4 units/s: -5 + 0.02 × 4 × 11 = -4.12. It stays at y 1.5 on the floor.
		Assert.Equal(-5 + 0.02f * 4 * 11, go.transform.position.x, 2);
		Assert.Equal(1.5f, go.transform.position.y, 2);
		Play.Until(() => ai.direction == -1, 50);
		// It turns back at about x -2.5, short of the player at 0.
		Assert.InRange(go.transform.position.x, -2.6f, -2.4f);

		ai.aiState = EnemyRigidAI.AIStates.Pacing;
		Play.Until(() => ai.paces > 0, 200);
		// Forcing Pacing makes it count a pace within 200 frames.
		Assert.Equal(1, ai.paces);

		go.transform.position = new Vector3(-7, 1.5f, 0);
		ai.aiState = EnemyRigidAI.AIStates.Stalking;
		ai.direction = 1;
		GameObject trap = new GameObject("trap");
		trap.tag = "Trap";
		trap.transform.position = new Vector3(-5.5f, 1.5f, 0);
		trap.AddComponent<BoxCollider>().isTrigger = true;
		GameObject wall = new GameObject("turn");
		wall.transform.position = new Vector3(-3.5f, 1.5f, 0);
		wall.AddComponent<BoxCollider>().isTrigger = true;
		Play.Until(() => go.transform.position.x > -5f, 50);
		// The trigger tagged Trap at -5.5 does not turn it, so it is still heading right after
		// passing x -5.
		Assert.Equal(1, ai.direction);
		Play.Until(() => ai.direction == -1, 50);
		// The untagged trigger, a unit box spanning x -4 to -3, turns it on contact. With its
		// 0.8-wide box the enemy's centre is then at -4 - 0.4 = -4.4.
		Assert.InRange(go.transform.position.x, -4.5f, -4.3f);
	}

	[Fact]
	public void CreateEbonySpawnsOneEbonyAndNeverTwo()
	{
		Play.Scene();
		Messenger<Vector3>.Broadcast("CreateEbony", new Vector3(2, 0, 0));
		GameObject ebony = Play.Find("Ebony");
		// The Ebony is spawned 1.5 above the broadcast point.
		Assert.Equal(new Vector3(2, 1.5f, 0), ebony.transform.position);
		Messenger<Vector3>.Broadcast("CreateEbony", new Vector3(-2, 0, 0));
		Object.Destroy(ebony);
		// The second broadcast spawned no Ebony, so none is left once the first is destroyed.
		Assert.False(Play.Find("Ebony"));
	}
}
