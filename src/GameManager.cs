/*
 * Reacts to game-wide Messenger events. It tracks which chest is active, toggles pause through
 * Time.timeScale, spawns a single Ebony object on request and applies saved camera and music
 * settings to its camera. Listeners are added in OnEnable and removed in OnDisable, so a disabled
 * manager stops receiving them.
 */
using UnityEngine;

public class GameManager : MonoBehaviour {
	
	float f_enemy1_lastspawntime = 0; 
	public int maxEnemy1 = 1;
	

	// Use this for initialization Useful for creating a game object on first load.
    void OnEnable() {
		Messenger<Vector3>.AddListener("CreateEbony", OnCreateEbony);
        Messenger.AddListener("GameSettingsChanged", OnGameSettingsChanged);
        Messenger<Chest>.AddListener("ActiveChest", OnActiveChest);
        Messenger.AddListener("NonActiveChest", OnNonActiveChest);
        Messenger.AddListener("PauseGame", OnPauseGame);
        
	}
	
	void OnDisable() {
		Messenger<Vector3>.RemoveListener("CreateEbony", OnCreateEbony);
        Messenger.RemoveListener("GameSettingsChanged", OnGameSettingsChanged);
        Messenger<Chest>.RemoveListener("ActiveChest", OnActiveChest);
        Messenger.RemoveListener("NonActiveChest", OnNonActiveChest);
        Messenger.RemoveListener("PauseGame", OnPauseGame);
        
	}
    
    void OnActiveChest(Chest chest) {
        PlayerData.Instance.ActiveChest = chest;
    }
    
    void OnNonActiveChest() {
        PlayerData.Instance.ActiveChest = null;
    }
    
    void OnPauseGame() {
        // Toggles between stopped and normal speed; any non-zero timeScale becomes 0.
        Time.timeScale = (Time.timeScale == 0) ? 1 : 0;
    }
	
	void OnCreateEbony(Vector3 position) {
		if (!GameObject.Find("Ebony")) {
			GameObject go = (GameObject) Resources.Load("Ebony");
			// Spawned at the requested position plus the prefab's own position, with the prefab's
			// rotation.
			GameObject ebony = (GameObject) Instantiate(go, position + go.transform.position, go.transform.rotation);
			// Renaming the clone away from Unity's default "(Clone)" suffix lets the Find check
			// above detect it, keeping at most one Ebony in the scene.
			ebony.name = "Ebony";
		}
	}
    
    void OnGameSettingsChanged() {
        // A stored size of 0 leaves the camera's size unchanged.
        if (GameSettings.CameraSize != 0) {
            camera.orthographicSize = GameSettings.CameraSize;
        }
        camera.audio.volume = GameSettings.MusicVolume;
        // A volume of 0 turns the audio source off entirely instead of leaving it playing
        // silently.
        if (GameSettings.MusicVolume == 0) {
            camera.audio.enabled = false;
        } else {
            camera.audio.enabled = true;
        }
    }
    
    
	void Start () {

        // Options are loaded before they are applied, so the camera starts with the stored values.
        GameSettings.LoadOptions();
        
        OnGameSettingsChanged();
       
	}

    void OnApplicationPause() {
        Debug.Log ("Application Paused");
    }
    
    void OnApplicationQuit() {
        Debug.Log ("Application Quit");
    }
}
