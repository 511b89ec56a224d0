/*
 * Holds static global game state: per-button input flags, the current menu/in-game/game-over
 * phase, elapsed play time and drag-and-drop flags. Input producers call the Set methods and
 * consumers read them through the Get methods. All four input arrays are indexed by the
 * InputButtons value cast to int. Phase changes only happen through GameBeginning, GameRunning and
 * GameOver.
 */
using UnityEngine;
using System;

/*
 * GameStateManager
 * 
 * Everything is static
 * Keeps track of global game states, ie:
 *  isGameOver
 *  elapsedtime
 *  openmenu
*/
public static class GameStateManager {
    /// <summary>
    /// gameState starts as MainMenu because it is the enum's first value and static fields default
    /// to zero.
    /// </summary>
    public enum GameStates { MainMenu, InGame, GameOver };
    public static bool[] isInput, isInputDown, isInputUp;
    public static Vector3[] inputZone;
    public static GameStates gameState;
    /// <summary>
    /// Stays 0 until ResetGameTime runs, so ElapsedGameTime counts from startup until then.
    /// </summary>
    private static float startGameTime = 0;
    /// <summary>
    /// Every input array gets one slot per member in this order, so adding a member grows the
    /// arrays automatically.
    /// </summary>
    public enum InputButtons { Left, Right, Down, Jump, Action, Inventory, ActionZone, Pause };

    static GameStateManager() {
        // With the eight InputButtons members, each array has eight slots, from Left at 0 to Pause
        // at 7.
        isInput = new bool[Enum.GetValues(typeof(InputButtons)).Length];
        isInputDown = new bool[Enum.GetValues(typeof(InputButtons)).Length];
        isInputUp = new bool[Enum.GetValues(typeof(InputButtons)).Length];
        inputZone = new Vector3[Enum.GetValues(typeof(InputButtons)).Length];
        // Clears the held, down and up flags, but not inputZone, which keeps its last position.
        ResetInputs();
    }

    // Drag and drop
    static private bool _inventoryOpen = false;
    static private string _gamestatusmessage = "Welcome!!!";
    public static int DragSourceIndex { get { return _dragSourceIndex; } set { _dragSourceIndex = value; } }
    public static bool SourceIsActiveChest { get { return _sourceIsActiveChest; } set { _sourceIsActiveChest = value; } }
    static private bool _dragging = false;
    static private int _dragSourceIndex;
    static private bool _sourceIsActiveChest;
    static private bool _destinationIsActiveChest;

    public static bool Dragging { get { return _dragging; } set { _dragging = value; } }
    public static string GameStatusMessage { get { return _gamestatusmessage; } set { _gamestatusmessage = value; } }
    public static bool InventoryOpen { get { return _inventoryOpen; } set { _inventoryOpen = value; } }
    /// <summary>
    /// Derived rather than stored: the game counts as paused whenever Time.timeScale is exactly 0.
    /// </summary>
    public static bool IsGamePaused { get { return Time.timeScale == 0f; } }

    public static void ResetInputs () {
        for (int i=0; i<Enum.GetValues(typeof(InputButtons)).Length; i++) {
            isInput[i] = false;
            isInputDown[i] = false;
            isInputUp[i] = false;
        }
    }

    /// <summary>
    /// Checks only the held flags, so a button that is only flagged as down or up does not count.
    /// </summary>
    public static bool GetAnyInput () {
        for (int i=0; i<Enum.GetValues(typeof(InputButtons)).Length; i++) {
            if (isInput[i]) return true;
        }
        return false;
    }

    public static Vector3 GetZone(InputButtons inputButton) {
        return inputZone[(int)inputButton];
    }

    public static bool GetInput (InputButtons inputButton) {
        return isInput[(int)inputButton];
    }

    public static bool GetInputDown (InputButtons inputButton) {
        return isInputDown[(int)inputButton];
    }

    public static bool GetInputUp (InputButtons inputButton) {
        return isInputUp[(int)inputButton];
    }

    public static void SetInput (InputButtons inputButton, bool value = true) {
        isInput[(int)inputButton] = value;
    }

    /// <summary>
    /// Also records the input's position, which GetZone later returns for the same button.
    /// </summary>
    public static void SetInput (InputButtons inputButton, bool value, Vector3 pos) {
        isInput[(int)inputButton] = value;
        inputZone[(int)inputButton] = pos;
    }

    public static void SetInputDown (InputButtons inputButton, bool value = true) {
        isInputDown[(int)inputButton] = value;
    }

    /// <summary>
    /// Unlike SetInput and SetInputDown, the value has no default and must always be passed.
    /// </summary>
    public static void SetInputUp (InputButtons inputButton, bool value) {
        isInputUp[(int)inputButton] = value;
    }

    static public void ResetGameTime () {
        startGameTime = Time.time;
    }

    static public int ElapsedGameTime () {
        // The cast truncates to whole seconds. For example, a start of 10.2 and a current time of
        // 15.9 give 5.
        return (int)(Time.time - startGameTime);
    }

    static public void GameBeginning () {
        gameState = GameStates.MainMenu;
    }

    static public void GameRunning () {
        gameState = GameStates.InGame;
    }

    static public bool IsGameRunning () {
        return (gameState == GameStates.InGame);
    }

    static public void GameOver () {
        gameState = GameStates.GameOver;
    }

    static public bool IsGameOver () {
        return (gameState == GameStates.GameOver);
    }

    static public bool IsBeginning () {
        return (gameState == GameStates.MainMenu);
    }
}
