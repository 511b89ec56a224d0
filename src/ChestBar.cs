/*
 * Draws the active chest's contents as a scrolling grid of slot buttons, eight per row, while the
 * inventory is open, and lets the player drag an item onto an empty chest slot. OnGUI opens the
 * window. ChestWindow lays out the slots and turns mouse events into drag state kept in
 * GameStateManager. Move then puts the item into the chest, taking it either from the chest itself
 * or from the player inventory, depending on SourceIsActiveChest. Sizes are computed once in Start
 * from the screen size.
 */
using UnityEngine;

public class ChestBar : MonoBehaviour {
    /// <summary>
    /// Shares id 0 with the crafting window, but the two are drawn under opposite ActiveChest
    /// conditions, so at most one of them is open in a frame.
    /// </summary>
    private const int CHEST_WINDOW_ID = 0;
    
    public GUISkin skin;
    
    public float craftingWindowHeight;
    public float craftingWindowWidth;
    public float craftingWindowTop;

    
    float _offset;
    public float buttonWidth;
    public float buttonHeight;
    float _topoffset;
    
    Rect _chestWindowRect = new Rect(0,0,0,0);
    private Vector2 _chestWindowSlider = Vector2.zero;
    
    /// <summary>
    /// Slots per grid row, and also the divisor for the row count in ChestWindow.
    /// </summary>
    private int actionbarwidth = 8;
    // Use this for initialization
    void Start () {
        // Scales an 80-pixel button from an 800 by 480 reference screen: a 1600 by 960 screen
        // gives 160 by 160.
        buttonWidth = Screen.width / 800.0f * 80.0f;
        buttonHeight = Screen.height / 480.0f * 80.0f;
        craftingWindowTop = 3*buttonHeight;
        craftingWindowWidth = 9 * buttonWidth;
        craftingWindowHeight = 2 * buttonHeight;
    }
    
    void OnGUI() {
        if (skin != null) {
            GUI.skin = skin;
        }
        // Cached for ChestWindow, which starts its scroll view this far down, below the window's
        // top border.
        _topoffset = GUI.skin.window.border.top;
        GUI.skin.verticalScrollbar.fixedWidth = buttonWidth;
        
        if (GameStateManager.InventoryOpen && PlayerData.Instance.ActiveChest != null) {
            // The returned rect is stored so ChestWindow can size its scroll view from the
            // window's current width and height.
            _chestWindowRect = GUI.Window(CHEST_WINDOW_ID, new Rect(0, craftingWindowTop,  craftingWindowWidth,  craftingWindowHeight), ChestWindow, PlayerData.Instance.ActiveChest.name);
        }
    }
    void ChestWindow(int id) {
        // A press anywhere in the window sets Dragging and a release anywhere clears it, before
        // the per-slot checks below use it.
        if (Event.current.type == EventType.MouseUp) {
            GameStateManager.Dragging = false;    
        }
        if (Event.current.type == EventType.MouseDown) {
            GameStateManager.Dragging = true;    
        }
        
        // Rows are rounded up by integer division: 20 slots give (20 + 7) / 8 = 3 rows, so the
        // scroll content is 3 button heights tall.
        float sliderheight = ((PlayerData.Instance.ActiveChest.InventorySize + actionbarwidth - 1) / actionbarwidth) * buttonHeight;
        _chestWindowSlider = GUI.BeginScrollView(new Rect(0, _topoffset, _chestWindowRect.width, _chestWindowRect.height-_topoffset),
                                                        _chestWindowSlider,
                                                        new Rect(0, 0, buttonWidth, sliderheight));
        int x = 0;
        int y = 0;
        
        for (int i = 0; i < PlayerData.Instance.ActiveChest.InventorySize; i++) {
            // Wraps to the next row once eight slots have been placed in the current one.
            if (x >= actionbarwidth) {
                x = 0;
                y++;
            }
            Item item = PlayerData.Instance.ActiveChest.InventoryItem(i);
            Texture texture = null;
            // An empty slot is drawn with no texture, but its quantity text is still shown.
            if (item != null) {
                    texture = item.ItemTexture;
           }
            
            
            Rect buttonRect = new Rect(_offset + (buttonWidth*x), buttonHeight*y, buttonWidth, buttonHeight);
            x++;
            
            //add drag detection
            if (buttonRect.Contains(Event.current.mousePosition)) {
                // Pressing on a slot records it as the drag source inside the chest.
                if (Event.current.type == EventType.MouseDown) {
                    //set source 
                    
                    Debug.Log("MouseDown: " + i);
                    GameStateManager.Dragging = true;
                    GameStateManager.DragSourceIndex = i;
                    GameStateManager.SourceIsActiveChest = true;
                    
                } else if (GameStateManager.Dragging) {
                    //set destination 
                    //move item
                    if (Move(GameStateManager.DragSourceIndex, i)) {
                        // After a successful move the item sits in slot i, so the recorded source
                        // follows it there.
                        GameStateManager.DragSourceIndex = i;
                        GameStateManager.SourceIsActiveChest = true;
                    }
                    
                }
                
            } 
            //draw button
            GUI.Button(buttonRect, new GUIContent(PlayerData.Instance.ActiveChest.InventoryItemQty(i).ToString(), texture, i.ToString()));
            
        } 
        
        // Must be paired with the BeginScrollView call above on every path through the window
        // function.
        GUI.EndScrollView();
        
    }
    
    /// <summary>
    /// Puts a whole slot reference into the chest at destinationindex, taking it from the chest or
    /// from the player inventory as SourceIsActiveChest says. Dragging is cleared on every call,
    /// whether or not the move succeeds.
    /// </summary>
    public bool Move(int sourceindex, int destinationindex) {
        GameStateManager.Dragging = false;
        
        ItemQty[] inventory;
        if (GameStateManager.SourceIsActiveChest) {
            inventory = PlayerData.Instance.ActiveChest.Inventory;
        } else {
            inventory = PlayerData.Instance.Inventory;
        }
        
        // Dropping a chest item back on its own slot does nothing; the same index in the player
        // inventory is a different slot, so that case goes on.
        if (sourceindex == destinationindex && GameStateManager.SourceIsActiveChest) {
            return false;
        }
        
        // Fails when the source slot is empty or the destination chest slot is taken; items are
        // never swapped or merged.
        if (inventory[sourceindex] == null || PlayerData.Instance.ActiveChest.Inventory[destinationindex] != null) {
            return false;
        }
        Debug.Log ("Moving:" + sourceindex + " to " + destinationindex + " sourceChest: " + GameStateManager.SourceIsActiveChest);      
        PlayerData.Instance.ActiveChest.Inventory[destinationindex] = inventory[sourceindex];
        // Clearing the source after the copy leaves the item in exactly one slot.
        inventory[sourceindex] = null;
        
        return true;
    }

}
