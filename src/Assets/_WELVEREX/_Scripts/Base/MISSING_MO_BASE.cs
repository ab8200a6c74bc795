/*
 * Defines the game states and a set of commands; GameState.Null has value zero, so an unset state
 * field reads as Null.
 */
using System.Security.Cryptography;
using WELVEREX.Analytics;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public enum GameState
{
    Null,
    Init,
    MainMenu,
    ToPlay,
    Play,
    InGameMenu,
    Cinematic,
    Conversation,
    MultipleActionsPanel,
    ChangeScene
}

public enum GameStateCommand
{
    ChangeScene,
    OpenMainMenu,
    PlayMode,
    StartCinematic,
    StartConversation,
    OpenInGameMenu,
    ShowMultipleActionsPanel,
    /// <summary>
    /// CloseInGameMenu is the only command with no state of a matching name.
    /// </summary>
    CloseInGameMenu
}
