/*
 * Runs the on-screen touch controls and the health bar. Awake finds the HUD objects by name and
 * lays out the buttons, scaled from an 800 by 480 reference. Each Update polls touches, the left
 * mouse button, the Jump button and the vertical axis, and writes the results into
 * GameStateManager's input state. It also reads that state to toggle the inventory and pause.
 * Messenger events drive the health bar width, the floating damage numbers, the loading message
 * and the death message.
 */
using UnityEngine;

public class HUDScript : MonoBehaviour {
	
	GUITexture healthBar;
    GUITexture leftButton;
    GUITexture rightButton;
	GUITexture downButton;
	GUITexture jumpButton;
	GUITexture actionButton;
	GUITexture inventoryButton;
    GUITexture pauseButton;

    GUIText playerDeadMessage;
	
    /// <summary>
    /// Screen-space region above the button row where a touch or click is reported as an ActionZone
    /// input.
    /// </summary>
    Rect actionZoneRect;
    public Texture2D texture;

	/// <summary>
	/// Width of the bar at full value, in pixels; DrawBar scales from it.
	/// </summary>
	float healthBarMaxWidth;
    float x_edgeoffset;
    float x_spacer;
    float y_edgeoffset;
    
    void OnEnable() {
        Messenger<int>.AddListener("ProgressUpdate", OnProgressUpdate);
		Messenger<int, Player>.AddListener("PlayerDamage", OnPlayerDamageTaken);
		Messenger<int, DamageScript>.AddListener("EnemyDamage", OnEnemyDamageTaken);
		Messenger.AddListener("PlayerDead", OnPlayerDead);
		Messenger.AddListener("PlayerRespawn", OnPlayerRespawn);
	}
	
	void OnDisable() {
        Messenger<int>.RemoveListener("ProgressUpdate", OnProgressUpdate);
		Messenger<int, Player>.RemoveListener("PlayerDamage", OnPlayerDamageTaken);
		Messenger<int, DamageScript>.RemoveListener("EnemyDamage", OnEnemyDamageTaken);
		Messenger.RemoveListener("PlayerDead", OnPlayerDead);
		Messenger.RemoveListener("PlayerRespawn", OnPlayerRespawn);
	}
    
    void OnProgressUpdate(int progress) {
        //Progress is out of 100 because the health bar doubles as a progress bar.
        if (healthBar) {
            DrawBar(progress, 100, healthBar);    
        }
        
		// A new DamageText object is spawned at the viewport centre on every progress update, and
		// it shows the loading text instead of a number.
		GameObject damageTextObject = (GameObject) Instantiate(Resources.Load("DamageText"),
                                                         new Vector3(.5f, .5f),
                                                         Quaternion.identity);
        damageTextObject.guiText.text = "Loading World...";
            
    }
    

    void DamageText(int damage, Vector3 textposition) {
		
		// The world position is converted to a viewport point because GUIText objects are placed
		// in viewport coordinates.
		GameObject damageTextObject = (GameObject) Instantiate(Resources.Load("DamageText"),
                                                         Camera.mainCamera.WorldToViewportPoint(textposition),
                                                         Quaternion.identity);
		damageTextObject.guiText.text = damage.ToString();
        // Lifts the text 0.2 viewport units above the hit point, a fifth of the screen height.
        damageTextObject.transform.position = damageTextObject.transform.position + (Vector3.up * 0.2f);
		
    }
	
	void OnEnemyDamageTaken(int damage, DamageScript enemy) {
        DamageText(damage, enemy.transform.position);
	}
	
	void OnPlayerDamageTaken(int damage, Player player) {
        // Once health is at or below 0, hits change neither the text nor the bar.
        if (player.health <= 0) {
            return;
        }
        // Zero damage still redraws the bar below, but shows no number.
        if (damage != 0)
		    DamageText(damage, player.transform.position);
		if (healthBar) {
			DrawBar(player.health, player.MaxPlayerHealth, healthBar);
		}
	}
	
	void OnPlayerDead() {
		playerDeadMessage.enabled = true;
	}
	
	void OnPlayerRespawn() {
		
		playerDeadMessage.enabled = false;
		
		if (healthBar) {
			// A value of 1 of 1 restores the bar to full width.
			DrawBar(1, 1, healthBar);
		}
	}
		
	
	// Use this for initialization
    
	void Awake () {
		// Each object is looked up by name, so the scene must contain all of them; a null from
		// Find would throw on GetComponent.
		playerDeadMessage = GameObject.Find("PlayerDeadMessage").GetComponent<GUIText>();
        
		healthBar = GameObject.Find("HealthBar").GetComponent<GUITexture>();
		leftButton = GameObject.Find("LeftButton").GetComponent<GUITexture>();
		rightButton = GameObject.Find("RightButton").GetComponent<GUITexture>();
		downButton = GameObject.Find("DownButton").GetComponent<GUITexture>();
		jumpButton = GameObject.Find("JumpButton").GetComponent<GUITexture>();
		actionButton = GameObject.Find("ActionButton").GetComponent<GUITexture>();
		inventoryButton = GameObject.Find("InventoryButton").GetComponent<GUITexture>();
        pauseButton = GameObject.Find("PauseButton").GetComponent<GUITexture>();
        

        
        float buttonWidth = Screen.width / 800.0f * 80.0f;
        float buttonHeight = Screen.height / 480.0f * 80.0f;
        
        // healthBarMaxWidth must be set before the DrawBar call below, which scales by it.
        healthBarMaxWidth = Screen.width / 800.0f * 200.0f;
        x_edgeoffset = Screen.width / 800.0f * 30.0f;
        x_spacer = Screen.width / 800.0f * 5.0f;
        y_edgeoffset = Screen.height / 480.0f * 10.0f;
        
        
        
        if (healthBar) {
            
            // Draws the bar at full width first, then centres it: x is half the screen minus half
            // the full width, so an 800-pixel screen gives 400 - 100 = 300.
            DrawBar(10, 10, healthBar);
            
            Rect backRect = healthBar.pixelInset;
            backRect.x = (Screen.width / 2f) - (healthBarMaxWidth / 2);
            // The bar is half a button tall.
            backRect.height = buttonHeight / 2;
            
            healthBar.pixelInset = backRect;
        }
        
        // One rect is reused for every button, and only x changes after the first, so all the
        // buttons share the same y, width and height.
        Rect leftRect = leftButton.pixelInset;
        
        // On an 800-wide screen the left button sits at x 30 and the right button at 30 + 80 + 5 =
        // 115.
        leftRect.x = x_edgeoffset;
        
        leftRect.y = y_edgeoffset;
        leftRect.width = buttonWidth;
        leftRect.height = buttonHeight;
        
        leftButton.pixelInset = leftRect;
        
        leftRect.x = leftRect.x + buttonWidth + x_spacer;
        
        rightButton.pixelInset = leftRect;
        
        // Negative insets place these buttons to the left of their texture's transform position,
        // moving leftward. On an 800-wide screen jump is at -110, down at -195 and action at -280.
        leftRect.x = -(buttonWidth + x_edgeoffset);
        
        jumpButton.pixelInset = leftRect;
        
        leftRect.x = leftRect.x - (buttonWidth + x_spacer);
        
        downButton.pixelInset = leftRect;
        
        leftRect.x = leftRect.x - (buttonWidth + x_spacer);
        
        actionButton.pixelInset = leftRect;
        
        float actionTop = buttonHeight + y_edgeoffset;
        float actionBottom = buttonHeight;
        
        // Spans the full width, from just above the buttons up to one button height below the top.
        // At 480 pixels high it starts at y 90 and is 480 - (80 + 90) = 310 tall.
        actionZoneRect = new Rect(0, actionTop, Screen.width, Screen.height - (actionBottom + actionTop));
		Debug.Log("AZone:" + actionZoneRect);
	}
	
	/// <summary>
	/// Sets the bar's width to value / maxvalue of the full width, keeping its position and height.
	/// A value of 5 of 10 on an 800-wide screen gives 100 pixels, and negative results become 0.
	/// </summary>
	void DrawBar(float value, float maxvalue, GUITexture barTexture) {

        Rect backRect = barTexture.pixelInset;

		float progress;
        
			progress = (value / maxvalue) * healthBarMaxWidth;
			if (progress < 0) {
				progress = 0;
			}

		
		barTexture.pixelInset = new Rect(backRect.xMin, backRect.yMin, progress, backRect.height);    
			
	}
    
    void ActionZoneTest(Vector2 screenHit) {
        // Action-zone input is ignored while the inventory is open.
        if (actionZoneRect.Contains(screenHit) && (!GameStateManager.InventoryOpen)) {
            GameStateManager.SetInput(GameStateManager.InputButtons.ActionZone, true, screenHit);
        }
        
        
    }
	
	// Update is called once per frame
	void Update () {
        
		// The inventory cannot be toggled while time is stopped.
		if (GameStateManager.GetInputDown(GameStateManager.InputButtons.Inventory) && (Time.timeScale != 0)) {
			GameStateManager.InventoryOpen = !GameStateManager.InventoryOpen;
		}
		
        if (GameStateManager.GetInputDown(GameStateManager.InputButtons.Pause)) {
            Messenger.Broadcast("PauseGame");
            // Pausing or unpausing also closes the inventory.
            GameStateManager.InventoryOpen = false;
        }
        

		// Runs after the Inventory and Pause checks above and before this frame's polling, so
		// those checks act on the input gathered by the previous Update.
		GameStateManager.ResetInputs();

		int touch_count = Input.touchCount;
		// Every touch is tested against every button, so several buttons can be held at once, one
		// per finger.
		for (int i=0; i < touch_count; i++) {
			Touch t = Input.GetTouch(i);
			
			Debug.Log("TouchCount: " + touch_count + " index:" + i + " : " + t.position);
			
			if (leftButton.HitTest(t.position)) {
                GameStateManager.SetInput(GameStateManager.InputButtons.Left);
			} 
			if (rightButton.HitTest(t.position)) {
				GameStateManager.SetInput(GameStateManager.InputButtons.Right);
			} 	
			if (downButton.HitTest(t.position)) {
                GameStateManager.SetInput(GameStateManager.InputButtons.Down);
			}
            if (jumpButton.HitTest(t.position)) {
                Debug.Log("JumpButtonDown - softbutton");
                GameStateManager.SetInput(GameStateManager.InputButtons.Jump);
            } 
			if (actionButton.HitTest(t.position)) {
                GameStateManager.SetInput(GameStateManager.InputButtons.Action);
			}
			if (inventoryButton.HitTest(t.position)) {
                GameStateManager.SetInput(GameStateManager.InputButtons.Inventory);
				// The down flag is raised only when the touch begins, so holding the button
				// toggles the inventory only once.
				if (t.phase == TouchPhase.Began) {
                    GameStateManager.SetInputDown(GameStateManager.InputButtons.Inventory);
                }
			} 
            if (pauseButton.HitTest(t.position)) {
                GameStateManager.SetInput(GameStateManager.InputButtons.Pause);
				// Same rule as for the inventory, so a held finger sends only one pause broadcast.
				if (t.phase == TouchPhase.Began) {
                    GameStateManager.SetInputDown(GameStateManager.InputButtons.Pause);
                }
			} 
          
            // Every touch is also checked against the action zone, whether or not it hit a button.
            ActionZoneTest(t.position);
		}
		
		// Mouse input is read only when no touches are active.
		if (Input.GetMouseButton(0) && (touch_count == 0)) {
			if (leftButton.HitTest(Input.mousePosition)) {
                GameStateManager.SetInput(GameStateManager.InputButtons.Left);
			} 
			if (rightButton.HitTest(Input.mousePosition)) {
                GameStateManager.SetInput(GameStateManager.InputButtons.Right);
			} 	
			if (downButton.HitTest(Input.mousePosition)) {
				Debug.Log ("DownButtonDown");
                GameStateManager.SetInput(GameStateManager.InputButtons.Down);
			}
            if (jumpButton.HitTest(Input.mousePosition)) {
                Debug.Log ("JumpButtonDown - mouse");
                GameStateManager.SetInput(GameStateManager.InputButtons.Jump);
            } 
			if (actionButton.HitTest(Input.mousePosition)) {
                GameStateManager.SetInput(GameStateManager.InputButtons.Action);
			}		
			if (inventoryButton.HitTest(Input.mousePosition)) {
                GameStateManager.SetInput(GameStateManager.InputButtons.Inventory);
			} 
			ActionZoneTest(Input.mousePosition);
		}
		
		
		
		// Mirrors the touch Began check: only the frame of the mouse press raises the down flags
		// for inventory and pause.
		if (Input.GetMouseButtonDown(0) && (touch_count == 0)) {
			if (inventoryButton.HitTest(Input.mousePosition)) {
                GameStateManager.SetInputDown(GameStateManager.InputButtons.Inventory);
            }
            if (pauseButton.HitTest(Input.mousePosition)) {
                GameStateManager.SetInputDown(GameStateManager.InputButtons.Pause);
            }
		} 
		// Keyboard or controller input adds to the on-screen buttons and does not replace them.
		if (Input.GetButton("Jump")) {
            GameStateManager.SetInput(GameStateManager.InputButtons.Jump, true);
        } 
       
		
		//translate vertical axis? left joystick in iphone is up/down
		if (Input.GetAxisRaw("Vertical") < 0) 
		{
            // Any negative vertical axis reading counts as Down.
            GameStateManager.SetInput(GameStateManager.InputButtons.Down, true);
        }
        

	}
}
