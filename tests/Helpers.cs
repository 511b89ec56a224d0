using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Drives the example scene through the stand-in engine's input, as a player would.</summary>
static class Play
{
	/// <summary>The example scene after its first frame; without its enemy unless asked.</summary>
	public static void Scene(bool keepEnemy = false)
	{
		ExampleScene.Build();
		if (!keepEnemy) Object.Destroy(Find("Ebony(Clone)"));
		Engine.Run(1);
	}
	public static void Frames(int n) { Engine.Run(n); }
	public static GameObject Find(string name) { return GameObject.Find(name); }
	public static T Get<T>(string name) where T : Component { return GameObject.Find(name).GetComponent<T>(); }
	public static Player Player { get { return Get<Player>("Player"); } }

	/// <summary>Frames until the condition holds, at most the given number; how many it took.</summary>
	public static int Until(System.Func<bool> done, int most)
	{
		int n = 0;
		while (!done() && n < most) { Engine.Run(1); n++; }
		return n;
	}

	/// <summary>Holds the mouse at a screen point (y from the bottom) for the given frames, then lets go for one.</summary>
	public static void Hold(Vector2 at, int frames = 1)
	{
		Input.mousePosition = at;
		Input.mouseHeld = true;
		Engine.Run(frames);
		Input.mouseHeld = false;
		Engine.Run(1);
	}

	/// <summary>A click at a GUI point (y from the top).</summary>
	public static void Click(float x, float y) { Hold(new Vector2(x, Screen.height - y)); }

	/// <summary>Presses at a GUI point, moves to another while held, and lets go there.</summary>
	public static void Drag(Vector2 from, Vector2 to)
	{
		Input.mousePosition = new Vector2(from.x, Screen.height - from.y);
		Input.mouseHeld = true;
		Engine.Run(1);
		Input.mousePosition = new Vector2(to.x, Screen.height - to.y);
		Engine.Run(1);
		Input.mouseHeld = false;
		Engine.Run(1);
	}

	/// <summary>The screen point (y from the bottom) over a world point.</summary>
	public static Vector2 OnScreen(Vector3 world)
	{
		Vector3 v = Camera.mainCamera.WorldToViewportPoint(world);
		return new Vector2(v.x * Screen.width, v.y * Screen.height);
	}

	public static int Count(int itemID)
	{
		int n = 0;
		foreach (ItemQty q in PlayerData.Instance.Inventory)
			if (q != null && q.ItemID == itemID) n += q.Qty;
		return n;
	}

	public static void Give(params int[] itemIDs)
	{
		PlayerData.Instance.Inventory = new ItemQty[PlayerData.Instance.InventorySize];
		foreach (int id in itemIDs) PlayerData.Instance.Add(id);
	}
}
