/*
 * Keeps control, camera and music settings in static fields. It persists these, the player name
 * and time, and a high-score table in PlayerPrefs. LoadOptions fills the fields, and SaveOptions
 * writes them and broadcasts GameSettingsChanged so that listeners reapply them. The score table
 * is a string array of "seconds,name" entries, kept with the highest time first and capped at ten.
 */
using UnityEngine;
using System.Collections.Generic;

public static class GameSettings {
	
	public enum ControlTypes {Dual, DualRev, Accel};
	
	public static ControlTypes ControlType;
	public static float CameraSize;
    public static float MusicVolume;
	
    
    public static void SaveOptions() {
        PlayerPrefs.SetFloat("Camera Size", CameraSize);
        PlayerPrefs.SetFloat("Music Volume", MusicVolume);
        
        // GameManager listens for this message and reapplies camera size and music volume.
        Messenger.Broadcast("GameSettingsChanged");
    }
    
    public static void LoadOptions() {
        // PlayerPrefs.GetFloat returns 0 for a missing key, which the check below treats as never
        // saved.
        CameraSize = PlayerPrefs.GetFloat("Camera Size");
        if (CameraSize == 0) {
            //Not persisted.  Setting to default for this device size
            CameraSize = Camera.mainCamera.orthographicSize;
        }
        // Unlike camera size, a missing volume falls back to 0.2 rather than 0.
        MusicVolume = PlayerPrefs.GetFloat("Music Volume", 0.2f);
    }
    
    public static void SavePlayerName(string playerName) {
        PlayerPrefs.SetString("Player Name", playerName);
    }
    
    public static string GetPlayerName() {
        return PlayerPrefs.GetString("Player Name");
    }
    
    public static void SavePlayerTime(float playerTime) {
        PlayerPrefs.SetFloat("Player Time", playerTime);
    }
    
    public static float GetPlayerTime() {
        return PlayerPrefs.GetFloat("Player Time");
    }
    
    public static string GetScores() {
        string scores = string.Empty;
        
        string[] scoreStrings = PlayerPrefsX.GetStringArray("Player Scores Table");
        for (int i = 0; i < scoreStrings.Length; i++) {
            string[] items = scoreStrings[i].Split(new string[] {","}, System.StringSplitOptions.None);
            // Each entry is split at the comma into seconds and name.
            int playerTimeSeconds = int.Parse(items[0]);
            System.TimeSpan playerTime = System.TimeSpan.FromSeconds(playerTimeSeconds);
            // 125 seconds is shown as 02:05.
            string timeString = string.Format("{0:D2}:{1:D2}", playerTime.Minutes, playerTime.Seconds);
            scores += string.Format("{0}\t{1}\n", timeString, items[1]);
        }
        return scores;
        
    }
    
    public static void SaveScore(string playerName, int playerTime) {
        string[] playerScores = PlayerPrefsX.GetStringArray("Player Scores Table");
        
        List<string> values = new List<string>();
        foreach (string value in playerScores) {
            values.Add(value);
        }
        
        for (int i = 0; i < playerScores.Length; i++) {
            string[] items = playerScores[i].Split(new string[] {","}, System.StringSplitOptions.None);
            int score = int.Parse(items[0]);
            // The new time goes in before the first stored time that is lower, so ties go after
            // existing entries. With 300, 200 and 100 stored, a time of 250 lands at index 1.
            if (playerTime > score) {
                //insert the new score, cut the table off at 10
                values.Insert(i, playerTime + "," + playerName);
                // The insert can push the table to eleven entries, so the lowest entry is dropped.
                if (values.Count > 10) {
                    values.RemoveAt(values.Count-1);
                }
                //save
				PlayerPrefsX.SetStringArray("Player Scores Table", values.ToArray());
                return; //we've saved the score in the appropriate place
            }
        }
        //if we made it here and the player array is still too short.  add the score at the end.
        if (playerScores.Length < 10) {
            values.Add(playerTime + "," + playerName);
			PlayerPrefsX.SetStringArray("Player Scores Table", values.ToArray());
        }
    }
    

}
