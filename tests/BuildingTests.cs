/*
 * Checks building, digging, loot, tool limits, cutting a cube out of a combined mesh, and cloud
 * drift by playing the example scene with mouse presses and touches. A test selects an item with
 * HoldItem, which clicks the action-bar slot holding it. It swings with PressAt, which turns a
 * world point into a screen point and holds the mouse there for one frame before a release frame.
 * Results are read back through BlockAt, a raycast for the diggable object in a cell, and Map, the
 * world's cell grid. Inventory and world state live in the PlayerData and WorldData singletons, so
 * the tests run one at a time.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Building, digging, loot and clouds, played with the stand-in's mouse.</summary>
public class BuildingTests
{
	/// <summary>
	/// Screen point, measured from the bottom, of the touch the auto-dig test holds while a second
	/// touch on the right button picks a direction.
	/// </summary>
	static readonly Vector2 Action = new Vector2(560, 50);

	/// <summary>Puts the item in the active slot and the player's hand, as a click on the action bar does.</summary>
	static void HoldItem(int itemID)
	{
		// The item must already be in the inventory; the first slot holding it is the one clicked.
		int slot = System.Array.FindIndex(PlayerData.Instance.Inventory, q => q != null && q.ItemID == itemID);
		// Slots are 80 px wide from x 0, so the click lands on a slot's centre. For example, slot
		// 2 is clicked at x 200, y 40 from the top.
		Play.Click(80 * slot + 40, 40);
	}

	/// <summary>One swing at a world point: a press in the action zone over it.</summary>
	static void PressAt(float x, float y) { Play.Hold(Play.OnScreen(new Vector3(x, y))); }

	/// <summary>
	/// Casts from z -10 along +z through the cell and returns the first hit carrying a DigScript,
	/// or null. Hits without a DigScript, such as loot, are passed over.
	/// </summary>
	static GameObject BlockAt(float x, float y)
	{
		return Physics.RaycastAll(new Ray(new Vector3(x, y, -10), Vector3.forward)).Select(h => h.transform.gameObject).FirstOrDefault(g => g.GetComponent<DigScript>());
	}

	/// <summary>
	/// The value stored for an integer cell: 1 after item 1 is built there, 0 after the cell is dug
	/// out.
	/// </summary>
	static int Map(int x, int y) { return WorldData.Instance.Map[new Vector2(x, y)]; }

	[Fact]
	public void TheHeldItemIsBuiltAtTheTappedCellWithinReachUnlessTheCellIsRefused()
	{
		Play.Scene();
		HoldItem(1);
		// The press at (1.2, 0.9) lands in cell (1, 1), and the block is placed on the
		// whole-number position asserted below.
		PressAt(1.2f, 0.9f);
		GameObject block = BlockAt(1, 1);
		Assert.Equal("Mud Block", block.name);
		Assert.Equal(new Vector3(1, 1, 0), block.transform.position);
		// Built blocks go under a parent named after the block with "_Parent" appended.
		Assert.Equal("Mud Block_Parent", block.transform.parent.name);
		Assert.Equal(1, Map(1, 1));
		// Building uses up one Mud Block from the stack, leaving 9.
		Assert.Equal(9, Play.Count(1));

		// The cell at (1, 1) is now taken and (4, 3) is refused by the reach rule, so neither
		// press spends a block.
		PressAt(1, 1);
		PressAt(4, 3);
		Assert.Equal(9, Play.Count(1));

		// A chest needs a block below; a door needs its three cells free.
		PlayerData.Instance.Add(54);
		PlayerData.Instance.Add(51);
		HoldItem(54);
		// Nothing sits under (-1, 3), so the chest stays in the inventory. (-1, 1) rests on the
		// floor row at y 0 and is accepted.
		PressAt(-1, 3);
		Assert.Equal(1, Play.Count(54));
		PressAt(-1, 1);
		Assert.Equal(0, Play.Count(54));
		Assert.Equal("Wooden Chest", BlockAt(-1, 1).name);
		HoldItem(51);
		// Column 1 holds the Mud Block built earlier, so the door is refused here and accepted one
		// column to the right.
		PressAt(1, 2);
		Assert.Equal(1, Play.Count(51));
		PressAt(2, 2);
		Assert.Equal(0, Play.Count(51));
	}

	[Fact]
	public void APickaxeCracksABlockAndDestroysItOnceAtZeroDroppingLoot()
	{
		Play.Scene();
		HoldItem(80);
		GameObject block = BlockAt(1, 0);
		PressAt(1, 0);
		// Full health is 30, and one pickaxe swing takes 10 off it.
		Assert.Equal(20, block.GetComponent<DigScript>().Health);
		// Damage moves the texture offset along x, showing a crack frame on the block.
		Assert.Equal(new Vector2(0.25f, 0), block.renderer.material.mainTextureOffset);
		PressAt(1, 0);
		PressAt(1, 0);
		// The three swings take health from 30 to 20, 10 and 0, and the block is destroyed at 0. A
		// destroyed Unity object compares as false.
		Assert.False(block);
		Assert.Equal(0, Map(1, 0));
		// Once the block is gone, the first object on the ray through the cell is the loot. It is
		// named after the dug block and can be picked up.
		GameObject loot = Physics.RaycastAll(new Ray(new Vector3(1, 0, -10), Vector3.forward))[0].transform.gameObject;
		Assert.Equal("Grass Block", loot.name);
		Assert.True(loot.GetComponent<Lootable>().LootingEnabled);
		Assert.Equal(new Vector3(1, 0, 0), loot.transform.position);
	}

	[Fact]
	public void EachToolDigsOnlyItsOwnKindAndAFullChestIsRefused()
	{
		Play.Scene();
		Transform parent = Play.Find("Grass Block_Parent").transform;
		// Place builds objects directly without the build rules, so a tree, a wall and a chest can
		// stand next to the floor.
		DigScript tree = ExampleScene.Place(3, new Vector3(1, 1), parent).GetComponent<DigScript>();
		DigScript wall = ExampleScene.Place(70, new Vector3(-1, 1), parent).GetComponent<DigScript>();
		DigScript chest = ExampleScene.Place(54, new Vector3(-1, 2), parent).GetComponent<DigScript>();
		// One item in the chest keeps the pickaxe from digging it below.
		chest.GetComponent<Chest>().Inventory[0] = new ItemQty(10, 1);
		DigScript floor = BlockAt(0, 0).GetComponent<DigScript>();
		// One frame lets the placed objects set themselves up before any swing.
		Play.Frames(1);

		HoldItem(100);
		PressAt(0, 0);
		PressAt(1, 1);
		// Item 100 damages the tree to 20 but leaves the floor at 30.
		Assert.Equal(30, floor.Health);
		Assert.Equal(20, tree.Health);
		HoldItem(110);
		PressAt(0, 0);
		PressAt(-1, 1);
		// Item 110 damages the wall but not the floor.
		Assert.Equal(30, floor.Health);
		Assert.Equal(20, wall.Health);
		HoldItem(80);
		PressAt(-1, 2);
		// The pickaxe dug the floor in the test above, yet it leaves the filled chest at full
		// health.
		Assert.Equal(30, chest.Health);

		// The tree's renderer is on a child: the crack material goes on as a second material.
		Assert.Equal(2, tree.GetComponentInChildren<MeshRenderer>().materials.Length);
	}

	[Fact]
	public void AutoDigDigsBesideOrBelowAndTheLootFallsToThePlayer()
	{
		Play.Scene();
		HoldItem(80);
		DigScript right = BlockAt(1, 0).GetComponent<DigScript>();
		// Two stationary touches: one at Action and one on the right button at (155, 50). After
		// two frames the right touch is lifted.
		Input.touches.Add(new Touch { position = Action, phase = TouchPhase.Stationary });
		Input.touches.Add(new Touch { position = new Vector2(155, 50), phase = TouchPhase.Stationary });
		Play.Frames(2);
		Input.touches.RemoveAt(1);
		Play.Frames(1);
		// The single hit went sideways, to the block right of the player.
		Assert.Equal(20, right.Health);
		// Moves the player over cell (0, 0). With only the action touch left, digging goes
		// downward.
		Play.Find("Player").transform.position = new Vector3(0, 1.5f, 0);

		// With no direction it digs below; the player falls into the hole onto the loot.
		Play.Until(() => Play.Count(2) > 0, 300);
		Input.touches.Clear();
		Assert.Equal(1, Play.Count(2));
		// The loot was picked up, so nothing lootable is left in the hole.
		Assert.DoesNotContain(Physics.RaycastAll(new Ray(new Vector3(0, 0, -10), Vector3.forward)), h => h.transform.GetComponent<Lootable>());
	}

	[Fact]
	public void DiggingACombinedMeshCutsOneCubeAndPlacesARealBlock()
	{
		Play.Scene();
		GameObject combined = new GameObject("CombinedMesh");
		combined.transform.parent = new GameObject("Mud Block_Parent").transform;
		Mesh mesh = new Mesh();
		// Seventy-two vertices form three 24-vertex cubes, with cube k (k = i / 24) centred at x 1
		// + k and y 1. This gives cubes at x 1, 2 and 3.
		mesh.vertices = Enumerable.Range(0, 72).Select(i => new Vector3(1 + i / 24 + ((i & 1) == 0 ? -0.5f : 0.5f), 1 + ((i & 2) == 0 ? -0.5f : 0.5f), -0.5f)).ToArray();
		// There are 108 indices: 36 per cube, six quads of two triangles. Each cube's indices are
		// shifted by 24, so they point only into its own vertices.
		mesh.triangles = Enumerable.Range(0, 108).Select(i => (i / 36) * 24 + new[] { 0, 2, 1, 1, 2, 3 }[i % 6] + 4 * ((i % 36) / 6)).ToArray();
		// Each UV's x equals its vertex's original index, so after the cut the UVs show which
		// vertices moved where.
		mesh.uv = Enumerable.Range(0, 72).Select(i => new Vector2(i, 0)).ToArray();
		combined.AddComponent<MeshCollider>().sharedMesh = mesh;
		combined.AddComponent<MeshFilter>().mesh = mesh;
		HoldItem(80);

		// The press at (2.2, 1.1) hits cell (2, 1), the middle cube.
		PressAt(2.2f, 1.1f);
		// One cube is removed: 72 - 24 = 48 vertices and 108 - 36 = 72 indices.
		Assert.Equal(48, mesh.vertices.Length);
		Assert.Equal(72, mesh.triangles.Length);
		Assert.Equal(0.5f, mesh.vertices[0].x);
		// The first cube keeps index 0 (x 0.5). The third cube's first vertex (x 2.5, UV 48) now
		// sits at index 24.
		Assert.Equal(2.5f, mesh.vertices[24].x);
		Assert.Equal(new Vector2(48, 0), mesh.uv[24]);
		GameObject placed = Play.Find("Mud Block");
		Assert.Equal(new Vector3(2, 1, 0), placed.transform.position);
		// The cut cube becomes a real Mud Block, named after the combined mesh's parent and placed
		// under that same parent.
		Assert.Same(combined.transform.parent, placed.transform.parent);
	}

	[Fact]
	public void CloudsReshapeOnceDriftRightAndWrapAtTheRightBound()
	{
		Play.Scene();
		// The cloud's spline was reshaped on the first frame, so point 1 no longer has its
		// starting value.
		Assert.NotEqual(new Vector3(0, 1, 0), Play.Get<RageSpline>("_Cloud").points[1]);
		Transform cloud = Play.Find("Cloud").transform;
		float x = cloud.position.x;
		Play.Frames(50);
		// Fifty frames of 0.02 s give 1 s of drift, which moves the cloud 0.5 to the right.
		Assert.Equal(x + 0.5f, cloud.position.x, 3);
		cloud.position = new Vector3(10.3f, 6, 5);
		Play.Frames(50);
		// Starting past the right bound, the cloud wraps to the left side and ends at x -10.5.
		Assert.Equal(-10.5f, cloud.position.x, 3);
	}
}
