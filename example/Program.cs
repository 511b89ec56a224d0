using UnityEngine;

/// <summary>
/// The start: builds the example scene and runs it for a number of frames (the first argument;
/// 250 frames, five seconds of game time, by default). The scripts' Debug.Log lines are its output.
/// </summary>
public static class Program
{
	public static int Main(string[] args)
	{
		int frames = args.Length > 0 ? int.Parse(args[0]) : 250;
		ExampleScene.Build();
		Engine.Run(frames);
		Engine.Quit();
		Debug.Log("Ran " + frames + " frames, " + Time.time + " s of game time; the player's health: " + GameObject.Find("Player").GetComponent<Player>().health);
		return 0;
	}
}
