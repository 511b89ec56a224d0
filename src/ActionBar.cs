/*
 * Draws the player's inventory as a grid of IMGUI buttons: only the first row of eight slots while
 * the inventory is closed, and every full row while it is open. It also places the inventory and
 * pause GUITextures just right of that row. Drag state lives in GameStateManager and is shared
 * with other code: a press on a slot records the source, and hovering another slot while dragging
 * calls Move. Move takes an item out of the player inventory or the active chest and puts it into
 * an empty player slot.
 */
using UnityEngine;

public class ActionBar : MonoBehaviour
{
	public Texture[] textures;
    public GameObject[] gameObjects;
	GameObject current_Hand_R;
	GameObject playerHand_R;
    public float buttonWidth;
    public float buttonHeight;
    Player player;
	string lastTooltip;
	int actionbarwidth = 8;
	GUITexture inventoryButton;
	GUITexture pauseButton;
	void Awake()
	{
		inventoryButton = GameObject.Find("InventoryButton").GetComponent<GUITexture>();
		pauseButton = GameObject.Find("PauseButton").GetComponent<GUITexture>();
		GameStateManager.Dragging = false;
		playerHand_R = GameObject.Find("PlayerHand_R");
		player = GameObject.Find("Player").GetComponent<Player>();
		if (!player)
		{
			Debug.Log("Must have player script attached");
		}
		// Buttons scale from an 800x480 layout where each button is 80 pixels; on a 1600x960
		// screen that gives 160 by 160.
		buttonWidth = (Screen.width / 800f) * 80;
		buttonHeight = (Screen.height / 480f) * 80;

		Rect rect = inventoryButton.pixelInset;
		// The inventory button starts right after the eighth slot at x = 8 * buttonWidth, and the
		// pause button sits one button width further right.
		rect.x = actionbarwidth * buttonWidth;
		rect.y = -buttonHeight;
		rect.width = buttonWidth;
		rect.height = buttonHeight;
		inventoryButton.pixelInset = rect;
		rect.x += buttonWidth;
		pauseButton.pixelInset = rect;

	}
	void OnGUI()
	{
		// A mouse-up anywhere ends a drag, and any drag event marks one as in progress, before the
		// slot loop runs.
		if (Event.current.type == EventType.MouseUp)
		{
			Debug.Log("MouseUp: ");
			GameStateManager.Dragging = false;
		}
		if (Event.current.type == EventType.MouseDrag)
		{
			GameStateManager.Dragging = true;
		}
		
		Texture texture;
		int index;
		int rows;
		if (GameStateManager.InventoryOpen)
		{
			// Integer division drops a partial row: an InventorySize of 20 gives 2 rows, so slots
			// 16 to 19 are not drawn.
			rows = PlayerData.Instance.InventorySize / actionbarwidth;
		}
        else
		{
			rows = 1;
		}
		for (int i = 0; i < actionbarwidth; ++i)
		{
			for (int j = 0; j < rows; ++j)
			{
				// Slots are numbered row by row, so column 3 of row 1 is index 3 + 8 = 11.
				index = i + (j*actionbarwidth);
				Item item = PlayerData.Instance.InventoryItem(index);
				texture = null;
				if (item != null)
				{
					texture = item.ItemTexture;
				}
				Rect rect = new Rect(buttonWidth * i, buttonHeight * j, buttonWidth, buttonHeight);
				// Mouse handling runs before GUI.Button, so a press records this slot as the drag
				// source before the button can use the event.
				if (rect.Contains(Event.current.mousePosition))
				{
					if (Event.current.type == EventType.mouseUp)
					{
						Debug.Log("MouseUp: ");
						GameStateManager.Dragging = false;
					}
					if (Event.current.type == EventType.mouseDown)
					{
						Debug.Log("MouseDown: " + index);
						GameStateManager.Dragging = true;
						GameStateManager.DragSourceIndex = index;
                        GameStateManager.SourceIsActiveChest = false;
					}
					else if (GameStateManager.Dragging)
					{
						// Move clears Dragging, so one press moves an item at most once; the
						// source index then follows the item to its new slot.
						if (Move(GameStateManager.DragSourceIndex, index))
						{
							GameStateManager.DragSourceIndex = index;
                            GameStateManager.SourceIsActiveChest = false;
						}
					}
				}
				// The label shows the quantity, the image shows the item texture and the tooltip
				// holds the slot index; a click equips the item and makes this slot the active
				// one.
				if (GUI.Button(rect, new GUIContent(PlayerData.Instance.InventoryItemQty(index).ToString(), texture, index.ToString())))
				{
					player.HoldItem(item);
					PlayerData.Instance.InventoryActiveSlot = index;
					Debug.Log("Active Slot:" + PlayerData.Instance.InventoryActiveSlot);
					GameStateManager.Dragging = false;
				}
				
			}
		}
	}
	/// <summary>
	/// The source array depends on SourceIsActiveChest, but the destination is always the player
	/// inventory. A same-index move is rejected only inside the player inventory, because a chest
	/// slot and a player slot with the same index are different arrays. An item only goes into an
	/// empty slot, with no swap or stacking, and true is returned only when it moved.
	/// </summary>
	public bool Move(int sourceindex, int destinationindex)
	{
		GameStateManager.Dragging = false;
        ItemQty[] inventory;
        if (GameStateManager.SourceIsActiveChest)
        {
            inventory = PlayerData.Instance.ActiveChest.Inventory;
        }
        else
        {
            inventory = PlayerData.Instance.Inventory;
        }
		if (sourceindex == destinationindex && !GameStateManager.SourceIsActiveChest)
		{
			return false;
		}
        if (inventory[sourceindex] == null)
        {
            return false;
        }
		if (PlayerData.Instance.Inventory[destinationindex] == null)
		{
            Debug.Log("Moving:" + sourceindex + " to " + destinationindex + " sourceChest: " + GameStateManager.SourceIsActiveChest);
			PlayerData.Instance.Inventory[destinationindex] = inventory[sourceindex];
            inventory[sourceindex] = null;
			return true;
		}
		return false;
	}
}
