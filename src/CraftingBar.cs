/*
 * Shows the crafting window while the inventory is open and no chest is active. Each craftable
 * item gets one row with a craft button, its name and each ingredient's icon and quantity, and a
 * status box sits beneath the window. Clicking a button checks that the player has every
 * ingredient. If so, it removes them through PlayerData, adds the crafted item and sets a status
 * message that OnGUI draws under the window.
 */
using System.Collections.Generic;
using UnityEngine;

public class CraftingBar : MonoBehaviour {
    private const int CRAFTING_WINDOW_ID = 0;
    
    public GUISkin skin;
    
    public float craftingWindowHeight;
    public float craftingWindowWidth;
    public float craftingWindowTop;

    
    public float buttonWidth;
    public float buttonHeight;
    float _offset = 10f;
    
    Rect _craftingWindowRect = new Rect(0,0,0,0);
    private Vector2 _craftingWindowSlider = Vector2.zero;
    
    // Use this for initialization
    void Start () {
        buttonWidth = Screen.width / 800.0f * 80.0f;
        buttonHeight = Screen.height / 480.0f * 80.0f;
        craftingWindowTop = 3*buttonHeight;
        // The window is sized in button units, so it scales with the screen in the same way the
        // buttons do.
        craftingWindowWidth = 8 * buttonWidth;
        craftingWindowHeight = 2 * buttonHeight;
    }
    
    void OnGUI() {
        if (skin != null) {
            GUI.skin = skin;
        }
        GUI.skin.verticalScrollbar.fixedWidth = buttonWidth;
        
        if (GameStateManager.InventoryOpen && PlayerData.Instance.ActiveChest == null) {
            _craftingWindowRect = GUI.Window(CRAFTING_WINDOW_ID, new Rect(0, craftingWindowTop,  craftingWindowWidth,  craftingWindowHeight), CraftingWindow, "Crafting");
            // Height of one line of box-styled text, measured from a sample string so that the
            // status box fits the skin's font.
            int statusHeight = (int)GUI.skin.GetStyle("box").CalcSize(new GUIContent("XSomeTextHereX")).y;
            GUI.Box(new Rect(0, craftingWindowTop + craftingWindowHeight, craftingWindowWidth, statusHeight), GameStateManager.GameStatusMessage);
            
        }
    }
    void CraftingWindow(int id) {
        int invSize = Items.instance.CraftedItems.Count;
        // The scroll view starts 2 * _offset (20 pixels) down. Its content is one row taller than
        // the item count, so 4 items give 5 button heights.
        _craftingWindowSlider = GUI.BeginScrollView(new Rect(0, _offset*2f, _craftingWindowRect.width, _craftingWindowRect.height-(_offset*2f+2f)),
                                                        _craftingWindowSlider,
                                                        new Rect(0, 0, buttonWidth, (invSize+1) * buttonHeight));
        Texture texture = null;
        for (int i = 0; i < Items.instance.CraftedItems.Count; i++) {
            Rect buttonRect = new Rect(_offset, buttonHeight*i, buttonWidth, buttonHeight);
            
            Item item = Items.instance.CraftedItems[i];
            texture = item.ItemTexture;
            // GUI.Button returns true only on the event that completes a click on the button, so
            // crafting happens once per click.
            if (GUI.Button(buttonRect, new GUIContent(string.Empty, texture))) {
                //check for items
                bool itemFound = false;
                foreach (ItemQty itemQty in item.CraftList) {
                    // Every ingredient is checked before any is removed. The first one that is
                    // missing stops the crafting with nothing taken.
                    itemFound = PlayerData.Instance.ItemQtyExists(itemQty);
                    if (!itemFound) {
                        // Closing the scroll view before the early return keeps the GUI begin and
                        // end calls balanced.
                        GUI.EndScrollView();
                        return;
                    }
                }
                // Reached only when every ingredient has passed the check above.
                foreach (ItemQty itemQty in item.CraftList) {
                    PlayerData.Instance.Remove(itemQty.ItemID, itemQty.Qty);
                }
                //craft item 
                PlayerData.Instance.Add(item.ItemID);
                GameStateManager.GameStatusMessage = "You have crafted a " + item.Name;
            }
            // The name label starts half an offset to the right of the button.
            Rect labelRect = new Rect(buttonRect.xMin + buttonWidth + (_offset/2f), buttonRect.yMin, buttonRect.width + (_offset*2f), buttonRect.height);
            GUI.Label(labelRect, item.Name);
            
            for (int j=0;j<item.CraftList.Count;j++) {
                // Ingredient j is placed at 2 * buttonWidth * (j + 1) + 2 * _offset and is two
                // buttons wide. With 80-pixel buttons the first starts at 180 and the second at
                // 340.
                Rect newRect = new Rect(((buttonWidth*2)*(j+1)) + (_offset*2), buttonHeight*i + (_offset/2f), buttonWidth * 2, buttonHeight);
                texture = Items.instance.GetItemByID(item.CraftList[j].ItemID).ItemTexture;
                GUI.Label(newRect, new GUIContent(item.CraftList[j].Qty.ToString(), texture));
            }
            
            
        } 
        
        GUI.EndScrollView();
        
    }


}
