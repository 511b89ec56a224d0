/*
 * Plays the inventory, crafting, action-bar drags, chest transfers and chest saving with GUI
 * clicks and drags whose points are measured from the top of the screen. Play.Give replaces the
 * whole inventory with the listed items, and Slot and ChestSlot0 give the cell centres to aim at.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Inventory, crafting and chests, played through the example's scene with the mouse.</summary>
public class InventoryTests
{
	// GUI points (y from the top): the inventory button, a slot of the action bar, the first chest slot.
	static readonly Vector2 InventoryButton = new Vector2(680, 40);
	/// <summary>
	/// Eight 80-px slots per row, aimed at their centres. For example, index 9 maps to (120, 120).
	/// </summary>
	static Vector2 Slot(int index) { return new Vector2(80 * (index % 8) + 40, 80 * (index / 8) + 40); }
	static readonly Vector2 ChestSlot0 = new Vector2(40, 298);

	[Fact]
	public void CraftingListsWhatThePlayerCanAffordAndAClickCraftsIt()
	{
		Play.Scene();
		Play.Give(10, 10, 61, 61);
		// Two of item 10 and two of item 61 do not cover the chest recipe; three of item 10 do.
		Assert.DoesNotContain(Items.instance.CraftedItems, i => i.Name == "Wooden Chest");
		Play.Give(10, 10, 10, 61, 61);
		Play.Click(InventoryButton.x, InventoryButton.y);
		Assert.True(GameStateManager.InventoryOpen);
		Assert.Equal(new[] { "Wooden Platform", "Wooden Door", "Wooden Table", "Cat Bowl", "Wooden Chest", "Wooden Wall", "Iron Wall" }, Items.instance.CraftedItems.Select(i => i.Name));

		// The Wooden Chest is the fifth recipe: scroll down with the scrollbar, then click it.
		Play.Click(600, 348);
		Play.Click(50, 300);
		Assert.Equal(1, Play.Count(54));
		Assert.Equal(0, Play.Count(10));
		// Crafting used up all three of item 10 and both of item 61 and added one chest.
		Assert.Equal(0, Play.Count(61));
		Assert.Equal("You have crafted a Wooden Chest", GameStateManager.GameStatusMessage);
	}

	[Fact]
	public void RemoveTakesNothingWhenThePlayerHoldsTooFewAndEmptiesSlotsAtZero()
	{
		Play.Scene();
		Play.Give(10, 61, 10, 10);
		// Add stacks a repeated ID into its existing slot: three 10s go into slot 0, and 61 takes
		// slot 1.
		Assert.Equal(3, PlayerData.Instance.Inventory[0].Qty);
		Assert.Equal(61, PlayerData.Instance.Inventory[1].ItemID);
		// Asking for more than is held fails and removes nothing.
		Assert.False(PlayerData.Instance.Remove(10, 4));
		Assert.Equal(3, Play.Count(10));
		Assert.True(PlayerData.Instance.Remove(10, 3));
		// A slot that reaches 0 is emptied to null, not left with a zero count.
		Assert.Null(PlayerData.Instance.Inventory[0]);
		Assert.Null(PlayerData.Instance.InventoryItem(0));
		PlayerData.Instance.Add(11);
		// Add fills the first empty slot, which is slot 0 again.
		Assert.Equal(11, PlayerData.Instance.Inventory[0].ItemID);
		// A quantity of 1 is shown as an empty label.
		Assert.Equal(string.Empty, PlayerData.Instance.InventoryItemQty(0));
	}

	[Fact]
	public void ActionBarClickHoldsTheItemAndDragMovesOnlyIntoAnEmptySlot()
	{
		Play.Scene();
		Play.Click(Slot(1).x, Slot(1).y);
		Assert.Equal(1, PlayerData.Instance.InventoryActiveSlot);
		// Clicking slot 1 makes it active and puts its item, the Wooden Axe, in the player's right
		// hand.
		Assert.Equal("Wooden Axe", Play.Find("PlayerHand_R").transform.GetChild(0).name);

		Play.Drag(Slot(0), Slot(6));
		Assert.Null(PlayerData.Instance.Inventory[0]);
		Assert.Equal(80, PlayerData.Instance.Inventory[6].ItemID);

		// A drag onto a full slot is refused, and both items stay where they were.
		Play.Drag(Slot(6), Slot(1));
		Assert.Equal(80, PlayerData.Instance.Inventory[6].ItemID);
		Assert.Equal(100, PlayerData.Instance.Inventory[1].ItemID);
	}

	/// <summary>
	/// Holds the mouse on a HUD button (x 155 walks right, 70 left; y 50 from the bottom) until the
	/// condition holds or 100 frames pass, then releases it.
	/// </summary>
	static void WalkUntil(float buttonX, System.Func<bool> done)
	{
		Input.mousePosition = new Vector2(buttonX, 50);
		Input.mouseHeld = true;
		Play.Until(done, 100);
		Input.mouseHeld = false;
		Play.Frames(1);
	}

	[Fact]
	public void WalkingIntoAChestOpensItAndItemsDragBothWays()
	{
		Play.Scene();
		Chest chest = Play.Get<Chest>("Wooden Chest");
		// The scene's chest lies to the player's right, so walking right reaches it and makes it
		// the active chest.
		WalkUntil(155, () => PlayerData.Instance.ActiveChest != null);
		Assert.Same(chest, PlayerData.Instance.ActiveChest);

		// The chest's slots can only be dragged to while the inventory is open.
		Play.Click(InventoryButton.x, InventoryButton.y);
		Play.Drag(Slot(0), ChestSlot0);
		Assert.Null(PlayerData.Instance.Inventory[0]);
		Assert.Equal(80, chest.Inventory[0].ItemID);

		Play.Drag(ChestSlot0, Slot(7));
		Assert.Null(chest.Inventory[0]);
		Assert.Equal(80, PlayerData.Instance.Inventory[7].ItemID);

		// Walking back left far enough clears the active chest.
		WalkUntil(70, () => PlayerData.Instance.ActiveChest == null);
		Assert.Null(PlayerData.Instance.ActiveChest);
	}

	[Fact]
	public void ASavedChestIsRebuiltWithItsContents()
	{
		Play.Scene();
		GameObject chest = Play.Find("Wooden Chest");
		chest.GetComponent<Chest>().Inventory[2] = new ItemQty(61, 5);
		// The save is taken before the chest is destroyed, so it keeps its position and contents.
		SaveItemChest save = new SaveItemChest(chest);
		Object.Destroy(chest);
		save.CreateChest();

		GameObject copy = Play.Find("Wooden Chest");
		Assert.True(copy && copy != chest);
		Assert.Equal(new Vector3(4, 1, 0), copy.transform.position);
		// The rebuilt chest is a new object at (4, 1, 0), and slot 2 still holds five of item 61.
		Assert.Equal(5, copy.GetComponent<Chest>().Inventory[2].Qty);
		Assert.Equal(61, copy.GetComponent<Chest>().Inventory[2].ItemID);
	}
}
