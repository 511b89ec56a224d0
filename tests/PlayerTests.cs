/*
 * Plays walking, jumping, the HUD's layout and input handling, pause, damage, death and respawn
 * using held mouse points, touches, buttons and axes. Position reads the player's transform each
 * time it is used, and HighestDuring tracks how high a jump goes. On the floor the player stands
 * at y 1.5.
 */
using UnityEngine;
using Xunit;

/// <summary>The player, the HUD and pause, through the stand-in's mouse, touches and keys.</summary>
public class PlayerTests
{
	// Screen points (y from the bottom) of the HUD's buttons at 800 x 480.
	static readonly Vector2 Left = new Vector2(70, 50), Right = new Vector2(155, 50), Jump = new Vector2(730, 50);
	/// <summary>
	/// The inventory and pause buttons sit 40 px below the top of the 480-px screen.
	/// </summary>
	static readonly Vector2 Inventory = new Vector2(680, 440), Pause = new Vector2(760, 440);

	static Vector3 Position { get { return Play.Find("Player").transform.position; } }

	/// <summary>
	/// Runs the given number of frames and returns the highest y the player reaches, counting the
	/// start.
	/// </summary>
	static float HighestDuring(int frames)
	{
		float y = Position.y;
		for (int i = 0; i < frames; i++) { Play.Frames(1); y = System.Math.Max(y, Position.y); }
		return y;
	}

	[Fact]
	public void TheLeftAndRightButtonsWalkThePlayerOnTheFloor()
	{
		Play.Scene();
		Play.Hold(Left, 20);
		// About 20 frames at 0.1 units per frame take the player to x ≈ -2. The release frame
		// explains the slack in the range.
		Assert.InRange(Position.x, -2.1f, -1.8f);
		Assert.InRange(Position.y, 1.49f, 1.51f);
		Play.Hold(Right, 40);
		Assert.InRange(Position.x, 1.8f, 2.1f);
		Play.Frames(50);
		Assert.InRange(Position.y, 1.49f, 1.51f);
	}

	[Fact]
	public void TheJumpButtonTheKeyboardAndAutoJumpMakeThePlayerJump()
	{
		Play.Scene();
		Play.Hold(Jump);
		// A single press on the jump button lifts the player above y 2.5; the keyboard's Jump
		// button is checked next.
		Assert.True(HighestDuring(20) > 2.5f);
		Play.Frames(30);
		Input.buttons.Add("Jump");
		Assert.True(HighestDuring(20) > 2.5f);
		Input.buttons.Clear();
		Play.Frames(30);

		// A block in the way at foot level: walking into it climbs it.
		ExampleScene.Place(1, new Vector3(2, 1), null);
		Input.mousePosition = Right;
		Input.mouseHeld = true;
		float y = HighestDuring(40);
		// Walking into a block at foot level climbs it: the player goes above y 2.4 and past x
		// 2.5.
		Assert.True(y > 2.4f && Position.x > 2.5f);
	}

	[Fact]
	public void TheHudLaysOutItsButtonsAndTurnsTouchesMouseAndKeysIntoInputs()
	{
		Play.Scene();
		float[] xs = { 30, 115, -110, -195, -280 };
		string[] names = { "LeftButton", "RightButton", "JumpButton", "DownButton", "ActionButton" };
		for (int i = 0; i < xs.Length; i++)
		{
			Rect inset = Play.Get<GUITexture>(names[i]).pixelInset;
			// Positive insets count from the left edge and negative ones from the right. The jump
			// button's centre is 800 - 110 + 40 = 730, its screen x above.
			Assert.Equal(new Rect(xs[i], 10, 80, 80), inset);
		}

		// Held for many frames, the inventory button toggles once; so does a touch.
		Play.Hold(Inventory, 10);
		// Ten held frames still open the inventory only once.
		Assert.True(GameStateManager.InventoryOpen);
		Input.touches.Add(new Touch { position = Inventory, phase = TouchPhase.Began });
		Play.Frames(1);
		Input.touches[0] = new Touch { position = Inventory, phase = TouchPhase.Stationary };
		Play.Frames(5);
		// A touch that begins and then stays put also toggles once, closing the inventory.
		Assert.False(GameStateManager.InventoryOpen);
		Input.touches[0] = new Touch { position = Left, phase = TouchPhase.Stationary };
		Play.Frames(1);
		Assert.True(GameStateManager.GetInput(GameStateManager.InputButtons.Left));
		Input.touches.Clear();

		// A Vertical axis of -1 is read as Down. A mouse hold away from every button counts as the
		// action zone, and its point is reported.
		Input.axes["Vertical"] = -1;
		Input.mousePosition = new Vector2(400, 240);
		Input.mouseHeld = true;
		Play.Frames(1);
		Assert.True(GameStateManager.GetInput(GameStateManager.InputButtons.Down));
		Assert.True(GameStateManager.GetInput(GameStateManager.InputButtons.ActionZone));
		Assert.Equal(new Vector3(400, 240, 0), GameStateManager.GetZone(GameStateManager.InputButtons.ActionZone));

		// Not while the inventory is open.
		GameStateManager.InventoryOpen = true;
		Play.Frames(1);
		Assert.False(GameStateManager.GetInput(GameStateManager.InputButtons.ActionZone));
	}

	[Fact]
	public void ThePauseButtonStopsTimeClosesTheInventoryAndStopsTheTools()
	{
		Play.Scene();
		Play.Click(40, 40);
		Play.Hold(Inventory);
		Assert.True(GameStateManager.InventoryOpen);
		Play.Hold(Pause);
		Assert.True(GameStateManager.IsGamePaused);
		Assert.False(GameStateManager.InventoryOpen);

		// The pickaxe digs nothing and the inventory does not open while paused.
		Play.Hold(Play.OnScreen(new Vector3(1, 0)), 60);
		Play.Hold(Inventory);
		Assert.False(GameStateManager.InventoryOpen);
		foreach (DigScript block in Play.Find("Grass Block_Parent").GetComponentsInChildren<DigScript>())
			Assert.Equal(30, block.Health);

		Play.Hold(Pause);
		Assert.False(GameStateManager.IsGamePaused);
		Assert.Equal(1f, Time.timeScale);
	}

	[Fact]
	public void DamageShowsAndShortensTheBarDeathShowsTheMessageAndInputRespawns()
	{
		Play.Scene();
		Vector3 start = Position;
		Play.Player.AttackPlayer(30);
		Assert.Equal("30", Play.Find("DamageText(Clone)").guiText.text);
		// 30 damage shortens the 200-px bar to 140, at 2 px per health point.
		Assert.Equal(140, Play.Get<GUITexture>("HealthBar").pixelInset.width);

		Play.Player.AttackPlayer(70);
		Assert.True(Play.Player.PlayerDead);
		Assert.True(Play.Get<GUIText>("PlayerDeadMessage").enabled);
		// When the player dies, the top boundary becomes a trigger.
		Assert.True(Play.Get<Collider>("TopBoundary").isTrigger);

		Play.Frames(2);
		Play.Hold(Right);
		// After death, any held input respawns the player at full health with the bar and message
		// reset.
		Assert.False(Play.Player.PlayerDead);
		Assert.Equal(100, Play.Player.health);
		Assert.Equal(200, Play.Get<GUITexture>("HealthBar").pixelInset.width);
		Assert.False(Play.Get<GUIText>("PlayerDeadMessage").enabled);

		// Off the floor's end, the player falls into the DeathTrigger.
		Play.Find("Player").transform.position = new Vector3(13, 1.5f, 0);
		Play.Frames(40);
		Assert.True(Play.Player.PlayerDead);
		Assert.Equal(0, Play.Player.health);
	}
}
