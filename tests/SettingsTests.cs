/*
 * Checks settings, high scores, game states and elapsed time, the progress bar, the door, and
 * small scene components. Settings and scores go through the GameSettings statics and are applied
 * to the main camera and its audio. The last test captures Console output to see what the
 * collision logger writes.
 */
using System.IO;
using UnityEngine;
using Xunit;

/// <summary>Settings, scores, game state and the small scene components.</summary>
public class SettingsTests
{
	[Fact]
	public void SettingsLoadApplyAndSaveToTheCameraAndMusic()
	{
		Play.Scene();
		Camera camera = Camera.mainCamera;
		Assert.Equal(5f, camera.orthographicSize);
		Assert.Equal(0.2f, camera.audio.volume);
		Assert.True(camera.audio.enabled);

		GameSettings.CameraSize = 7;
		GameSettings.MusicVolume = 0;
		GameSettings.SaveOptions();
		Assert.Equal(7f, camera.orthographicSize);
		// SaveOptions applies the values at once: size 7, and a volume of 0 turns the music source
		// off.
		Assert.False(camera.audio.enabled);

		GameSettings.CameraSize = 0;
		GameSettings.LoadOptions();
		// LoadOptions replaces the in-memory 0 with the saved 7.
		Assert.Equal(7f, GameSettings.CameraSize);
		Assert.Equal(0f, GameSettings.MusicVolume);
	}

	[Fact]
	public void ScoresKeepTheTopTenInDescendingTimeWithTiesAfter()
	{
		// Engine.Reset clears what earlier tests stored, so the score list starts empty.
		Engine.Reset();
		Assert.Equal(string.Empty, GameSettings.GetScores());
		GameSettings.SaveScore("Ann", 100);
		GameSettings.SaveScore("Bob", 125);
		GameSettings.SaveScore("Cy", 100);
		// Times are shown as mm:ss, so 125 s reads 02:05. Higher times come first, and an equal
		// time goes after the one saved earlier.
		Assert.Equal("02:05\tBob\n01:40\tAnn\n01:40\tCy\n", GameSettings.GetScores());

		for (int i = 0; i < 7; i++) GameSettings.SaveScore("n" + i, 50);
		GameSettings.SaveScore("Low", 10);
		GameSettings.SaveScore("Top", 600);
		string[] lines = GameSettings.GetScores().TrimEnd('\n').Split('\n');
		Assert.Equal(10, lines.Length);
		Assert.Equal("10:00\tTop", lines[0]);
		// Twelve scores were saved and only ten are kept. The last of these is n5, so n6 and Low
		// are dropped.
		Assert.Equal("00:50\tn5", lines[9]);

		GameSettings.SavePlayerName("Ann");
		GameSettings.SavePlayerTime(12.5f);
		Assert.Equal("Ann", GameSettings.GetPlayerName());
		Assert.Equal(12.5f, GameSettings.GetPlayerTime());
	}

	[Fact]
	public void GameStatesAndElapsedGameTime()
	{
		Play.Scene();
		GameStateManager.GameBeginning();
		Assert.True(GameStateManager.IsBeginning() && !GameStateManager.IsGameRunning());
		GameStateManager.GameRunning();
		Assert.True(GameStateManager.IsGameRunning() && !GameStateManager.IsGameOver());
		GameStateManager.GameOver();
		Assert.True(GameStateManager.IsGameOver() && !GameStateManager.IsBeginning());

		GameStateManager.ResetGameTime();
		Play.Frames(45);
		Assert.Equal(0, GameStateManager.ElapsedGameTime());
		Play.Frames(10);
		// Elapsed time counts whole seconds: 45 frames are 0.9 s and read 0, and 55 frames are 1.1
		// s and read 1.
		Assert.Equal(1, GameStateManager.ElapsedGameTime());
	}

	[Fact]
	public void ProgressUpdateDrawsTheBarAndShowsLoadingWorld()
	{
		Play.Scene();
		Messenger<int>.Broadcast("ProgressUpdate", 40);
		// Progress 40 draws an 80-px bar, the same 2 px per point as health.
		Assert.Equal(80, Play.Get<GUITexture>("HealthBar").pixelInset.width);
		Assert.Equal("Loading World...", Play.Find("DamageText(Clone)").guiText.text);
	}

	[Fact]
	public void TheDoorOpensForThePlayersBodyAndClosesBehindIt()
	{
		Play.Scene();
		GameObject door = ExampleScene.Place(51, new Vector3(3, 2), null);
		GameObject boxcollider = door.transform.Find("boxcollider").gameObject;
		Play.Frames(1);
		Input.mousePosition = new Vector2(155, 50);
		Input.mouseHeld = true;
		Play.Until(() => Play.Find("Player").transform.position.x >= 3, 100);
		// When the player's body reaches the door, its blocking collider is switched off and the
		// open clip plays; walking back past x 1 restores both.
		Assert.False(boxcollider.active);
		Assert.True(door.GetComponent<Animation>().IsPlaying("open"));

		Input.mousePosition = new Vector2(70, 50);
		Play.Until(() => Play.Find("Player").transform.position.x <= 1, 100);
		Assert.True(boxcollider.active);
		Assert.True(door.GetComponent<Animation>().IsPlaying("close"));
	}

	[Fact]
	public void SmallComponentsFadeStepTheSheetSetVelocityAndLog()
	{
		Play.Scene();
		GameObject sheet = new GameObject("sheet");
		sheet.AddComponent<MeshRenderer>();
		sheet.AddComponent<AnimatedTextureExtendedUV>().rowCount = 2;
		while (Time.time < 0.215f) Play.Frames(1);
		Assert.Equal(new Vector2(2 / 3f, 0.5f), sheet.renderer.material.mainTextureOffset);
		while (Time.time < 0.355f) Play.Frames(1);
		Assert.Equal(new Vector2(0, 0), sheet.renderer.material.mainTextureOffset);
		// A scale of 1/3 by 0.5 means a sheet of three columns and two rows. Offsets step through
		// the frames and go back to (0, 0).
		Assert.Equal(new Vector2(1 / 3f, 0.5f), sheet.renderer.material.mainTextureScale);

		GameObject text = (GameObject)Object.Instantiate(Resources.Load("DamageText"), new Vector3(0.5f, 0.5f), Quaternion.identity);
		Play.Frames(25);
		Assert.InRange(text.transform.position.y, 0.58f, 0.59f);
		// After 25 frames the text has risen about 0.08 and faded to half alpha.
		Assert.Equal(0.5f, text.guiText.material.color.a, 1);
		Material faded = text.guiText.material;
		Play.Frames(1);
		// The fade changes the same material each frame rather than making a new one.
		Assert.Same(faded, text.guiText.material);
		Play.Frames(29);
		// Fifty-five frames after it was created, the text has destroyed itself.
		Assert.False(text);

		GameObject crate = new GameObject("Crate");
		crate.transform.position = new Vector3(6, 3, 0);
		crate.AddComponent<BoxCollider>();
		Rigidbody body = crate.AddComponent<Rigidbody>();
		crate.AddComponent<InitialVelocity>().initialVelocity = new Vector3(0, -1, 0);
		crate.AddComponent<CollisionDetection>();
		StringWriter log = new StringWriter();
		TextWriter console = System.Console.Out;
		System.Console.SetOut(log);
		try
		{
			Play.Frames(1);
			// After one frame the velocity is the initial -1 plus one 0.02 s step of gravity:
			// about -1 - 9.81 × 0.02 = -1.196.
			Assert.True(body.velocity.y < -1 && body.velocity.y > -1.3f);
			Play.Frames(60);
			// Moved to x 12, beyond the floor, the crate falls into the DeathTrigger.
			crate.transform.position = new Vector3(12, 3, 0);
			Play.Frames(80);
		}
		finally { System.Console.SetOut(console); }
		Assert.Contains("Crate Collided with: Grass Block", log.ToString());
		Assert.Contains("Trigger hit : DeathTrigger", log.ToString());
	}
}
