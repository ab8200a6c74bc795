/*
 * Implements the game's state machine and the player interactivity mode it controls.
 * GameStateManager builds one object per GameState, each holding a back-reference to it.
 * ChangeState exits the current state, records it as previous and enters the requested one.
 * Transition commands go to the current state, which picks the next state or ignores the command,
 * and each frame Update reaches only the current state. Entering most states sets a
 * PlayerInteractivityMode on the single PlayerInteractivityManager, and Engine turns that
 * manager's change event into touch, cursor and camera settings.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Prime31.MessageKit;
using Brisatec.IAP;
using Brisatec.Inputs;
using Brisatec.Conversation;
using Brisatec.TutorialSystem;
using Brisatec.UI;


namespace Brisatec.Framework
{
    public class GameStateManager
    {
        #region private variable
        /// <summary>
        /// previousGameState changes only on a real transition; InGameMenu reads it to decide where
        /// CloseInGameMenu returns.
        /// </summary>
        IGameState currentGameState;
        IGameState previousGameState;

        Dictionary<GameState, IGameState> gameStateDictionary;

        /// <summary>
        /// Created with the manager. Its constructor throws if another PlayerInteractivityManager
        /// already exists, so a second GameStateManager cannot be constructed.
        /// </summary>
        PlayerInteractivityManager m_playerInteractivityManager = new PlayerInteractivityManager();
        #endregion

        #region Properties
        public GameState GameState
        {
            get
            {
                // Before any state is entered this reports the zero value of GameState rather than
                // a real state.
                return currentGameState == null ? 0 : currentGameState.GameState;
            }
        }

        public GameState PreviousGameState
        {
            get
            {
                return previousGameState == null ? 0 : previousGameState.GameState;
            }
        }

        public PlayerInteractivityManager PlayerInteractivityManager
        {
            get
            {
                return m_playerInteractivityManager;
            }
        }
        #endregion

        /// <summary>
        /// Every GameState value that ChangeState may receive must be registered here, because the
        /// dictionary lookup throws KeyNotFoundException for a missing key. The constructor ends by
        /// entering Init.
        /// </summary>
        public GameStateManager()
        {
            gameStateDictionary = new Dictionary<GameState, IGameState>();
            gameStateDictionary.Add(global::GameState.Init, new InitGameState().Init(this));
            gameStateDictionary.Add(global::GameState.MainMenu, new MainMenuGameState().Init(this));
            gameStateDictionary.Add(global::GameState.Play, new PlayGameState().Init(this));
            gameStateDictionary.Add(global::GameState.ToPlay, new ToPlayGameState().Init(this));
            gameStateDictionary.Add(global::GameState.InGameMenu, new InGameManuStateGameState().Init(this));
            gameStateDictionary.Add(global::GameState.Cinematic, new CinematicGameState().Init(this));
            gameStateDictionary.Add(global::GameState.Conversation, new ConversationStateGameState().Init(this));
            gameStateDictionary.Add(global::GameState.MultipleActionsPanel, new MultipleActionsPanelStateGameState().Init(this));
            gameStateDictionary.Add(global::GameState.ChangeScene, new ChangeSceneState().Init(this));

            ChangeState(global::GameState.Init);
        }

        /// <summary>
        /// Requests for the current state return without calling OnExit or OnEnter. The old state's
        /// OnExit runs before the new state's OnEnter, so paired actions such as the inventory lock
        /// or fast-forward enabling are undone before the next state applies its own.
        /// </summary>
        public void ChangeState(GameState state)
        {
            if (state == this.GameState)
                return;

            if (currentGameState != null)
            {
                currentGameState.OnExit();
                previousGameState = currentGameState;
            }
            currentGameState = gameStateDictionary[state];
            currentGameState.OnEnter();
        }

        public void OnTransitionCommand(GameStateCommand command)
        {
            // Requires a current state; each state reacts only to the commands in its own switch.
            currentGameState.OnTransitionCommand(command);
        }

        public void Update()
        {
            if (currentGameState != null)
                currentGameState.Update();
        }

    }

    /// <summary>
    /// Holds the app-wide interactivity mode behind a static instance field, which the first
    /// constructed object claims.
    /// </summary>
    public class PlayerInteractivityManager
    {
        static PlayerInteractivityManager sm_instance;

        PlayerInteractivityMode m_playerInteractivityMode;

        public PlayerInteractivityManager()
        {
            if (sm_instance == null)
            {
                sm_instance = this;
                m_playerInteractivityMode = PlayerInteractivityMode.None;
            }
            else
            {
                throw new Exception("PlayerInteractivityManager has already been initialized.");
            }
        }

        public static System.Action<PlayerInteractivityMode> onPlayerInteractivityModeChange { get; set; }

        #region public static methods
        /// <summary>
        /// Setting the same mode again raises no event, so listeners only see real changes.
        /// </summary>
        public void SetPlayerInteractivity(PlayerInteractivityMode mode)
        {
            if (m_playerInteractivityMode == mode)
                return;
            m_playerInteractivityMode = mode;
              
            if(onPlayerInteractivityModeChange != null)
                onPlayerInteractivityModeChange(m_playerInteractivityMode);
        }
        #endregion

        /// <summary>
        /// Reads through the static instance, so it works only after a GameStateManager has been
        /// constructed.
        /// </summary>
        public static PlayerInteractivityMode PlayerInteractivityMode { get { return sm_instance.m_playerInteractivityMode; } }
    }

    #region GameStates
    public class ChangeSceneState : IGameState
    {
        #region Variable
        GameStateManager m_manager;
        #endregion

        public ChangeSceneState() { }
        public IGameState Init(GameStateManager manager)
        {
            m_manager = manager;
            return this;
        }

        #region IGameState impmentation
        /// <summary>
        /// Resets UI, input and locks before a scene switch. The mode becomes None before the
        /// camera is unlocked, so UnlockGameplayCamera only clears the flag, and rotation is
        /// applied the next time World mode is entered.
        /// </summary>
        public void OnEnter()
        {
            ConversationManager.CloseConversationUI();
            Engine.CloseMultipleActionPanel();
            m_manager.PlayerInteractivityManager.SetPlayerInteractivity(PlayerInteractivityMode.None);
            Engine.UnlockGameplayCamera();
			Engine.GetInventory().UnlockInventory();
            Tutorial.StopTutorial();
            SuperTitle.Hide();
            MessageKit.post(Signals.CLOSE_ALL_MENUS);
		}

        public void OnExit()
        {
            MessageKit<bool>.post(Signals.BLUR_BACKGROUND, false);
        }

        public void Update()
        {
        }

        /// <summary>
        /// A scene change leaves only toward ToPlay or MainMenu.
        /// </summary>
        public void OnTransitionCommand(GameStateCommand command)
        {
            switch (command)
            {                
                case GameStateCommand.PlayMode:
                    m_manager.ChangeState(global::GameState.ToPlay);
                    break;
                case GameStateCommand.OpenMainMenu:
                    m_manager.ChangeState(global::GameState.MainMenu);
                    break;
            }
        }

        public GameState GameState { get { return global::GameState.ChangeScene; } }

        #endregion
    }

    public class CinematicGameState : IGameState
    {
        #region Variable
        GameStateManager m_manager;
        #endregion

        public CinematicGameState() { }
        public IGameState Init(GameStateManager manager)
        {
            m_manager = manager;
            return this;
        }

        /// <summary>
        /// Permits fast-forward for the length of the cinematic; OnExit disables it again,
        /// whichever state follows.
        /// </summary>
        public void OnEnter()
        {
            FastForwardManager.BeginFastForward();
            m_manager.PlayerInteractivityManager.SetPlayerInteractivity(PlayerInteractivityMode.None);
            MessageKit.post(Signals.CLOSE_ALL_MENUS);
        }

        public void OnExit()
        {
            FastForwardManager.EndFastForward();
        }

        public void Update()
        {
        }

        public void OnTransitionCommand(GameStateCommand command)
        {
            switch (command)
            {
                case GameStateCommand.PlayMode:
                    m_manager.ChangeState(global::GameState.ToPlay);
                    break;
                case GameStateCommand.ChangeScene:
                    m_manager.ChangeState(global::GameState.ChangeScene);
                    break;
            }
        }

        public GameState GameState { get { return global::GameState.Cinematic; } }
    }

    public class ConversationStateGameState : IGameState
    {
        #region Variable
        GameStateManager m_manager;
        #endregion

        public ConversationStateGameState() { }
        public IGameState Init(GameStateManager manager)
        {
            m_manager = manager;
            return this;
        }

        /// <summary>
        /// Locks the inventory during the conversation. OnExit unlocks it even when leaving for the
        /// in-game menu, and returning from the menu locks it again.
        /// </summary>
        public void OnEnter()
        {
            m_manager.PlayerInteractivityManager.SetPlayerInteractivity(PlayerInteractivityMode.Conversation);
			Engine.GetInventory().LockInventory();
        }

        public void OnExit()
        {
			Engine.GetInventory().UnlockInventory();
        }

        public void Update()
        {
        }

        public void OnTransitionCommand(GameStateCommand command)
        {
            switch (command)
            {
                case GameStateCommand.PlayMode:
                    m_manager.ChangeState(global::GameState.ToPlay);
                    break;
                case GameStateCommand.OpenInGameMenu:
                    m_manager.ChangeState(global::GameState.InGameMenu);
                    break;
            }
        }

        public GameState GameState { get { return global::GameState.Conversation; } }
    }

    public class InGameManuStateGameState : IGameState
    {
        #region Variable
        GameStateManager m_manager;
        #endregion

        public InGameManuStateGameState() { }
        public IGameState Init(GameStateManager manager)
        {           
            m_manager = manager;
            return this;
        }

        /// <summary>
        /// InGameUI keeps touch on but camera rotation off through Engine's mode handler.
        /// </summary>
        public void OnEnter()
        {
            m_manager.PlayerInteractivityManager.SetPlayerInteractivity(PlayerInteractivityMode.InGameUI);
        }

        public void OnExit()
        {
        }

        public void Update()
        {
        }

        /// <summary>
        /// Close returns to the state the menu was opened from. From Play it goes through ToPlay
        /// rather than straight to Play, and from MultipleActionsPanel or Conversation it re-enters
        /// that state. From any other previous state the command does nothing. Example: Play,
        /// InGameMenu, Close gives ToPlay, then Play a few frames later.
        /// </summary>
        public void OnTransitionCommand(GameStateCommand command)
        {
            switch (command)
            {
                case GameStateCommand.ChangeScene:
                    m_manager.ChangeState(global::GameState.ChangeScene);
                    break;
                case GameStateCommand.CloseInGameMenu:
                    if (m_manager.PreviousGameState == global::GameState.Play)
                    {
                        m_manager.ChangeState(global::GameState.ToPlay);
                    }
                    else if (m_manager.PreviousGameState == global::GameState.MultipleActionsPanel || m_manager.PreviousGameState == global::GameState.Conversation)
                        m_manager.ChangeState(m_manager.PreviousGameState);
                    break;
                case GameStateCommand.StartCinematic:
                    m_manager.ChangeState(global::GameState.Cinematic);
                    break;
            }
        }

        public GameState GameState { get { return global::GameState.InGameMenu; } }
    }

    public class InitGameState : IGameState
    {
        #region Variable
        GameStateManager m_manager;
        #endregion

        public InitGameState() { }
        public IGameState Init(GameStateManager manager)
        {
            m_manager = manager;
            return this;
        }

        public void OnEnter()
        {
        }

        public void OnExit()
        {
        }

        public void Update()
        {
        }

        /// <summary>
        /// Init leaves only on ChangeScene, and its OnEnter is empty, so the interactivity mode
        /// stays None from construction.
        /// </summary>
        public void OnTransitionCommand(GameStateCommand command)
        {
            switch (command)
            {
                case GameStateCommand.ChangeScene:
                    m_manager.ChangeState(global::GameState.ChangeScene);
                    break;
            }
        }

        public GameState GameState { get { return global::GameState.Init; } }
    }

    public class MainMenuGameState : IGameState
    {
        #region Variable
        GameStateManager m_manager;
        #endregion

        public MainMenuGameState() { }
        public IGameState Init(GameStateManager manager)
        {
            m_manager = manager;
            return this;
        }

        public void OnEnter()
        {
            m_manager.PlayerInteractivityManager.SetPlayerInteractivity(PlayerInteractivityMode.MainMenuUI);
        }

        public void OnExit()
        {
        }

        public void Update()
        {
        }

        /// <summary>
        /// The main menu leaves only for a scene change.
        /// </summary>
        public void OnTransitionCommand(GameStateCommand command)
        {
            switch (command)
            {
                case GameStateCommand.ChangeScene:
                    m_manager.ChangeState(global::GameState.ChangeScene);
                    break;
            }
        }

        public GameState GameState { get { return global::GameState.MainMenu; } }
    }

    public class MultipleActionsPanelStateGameState : IGameState
    {
        #region Variable
        GameStateManager m_manager;
        #endregion

        public MultipleActionsPanelStateGameState() { }
        public IGameState Init(GameStateManager manager)
        {
            m_manager = manager;
            return this;
        }

        public void OnEnter()
        {
            // Same lock pairing as Conversation: unlocked on any exit and locked again on re-entry
            // from the menu.
            m_manager.PlayerInteractivityManager.SetPlayerInteractivity(PlayerInteractivityMode.MultipleActions);
			Engine.GetInventory().LockInventory();
        }

        public void OnExit()
        {
			Engine.GetInventory().UnlockInventory();
        }

        public void Update()
        {
        }

        public void OnTransitionCommand(GameStateCommand command)
        {
            switch (command)
            {
                case GameStateCommand.PlayMode:
                    m_manager.ChangeState(global::GameState.ToPlay);
                    break;
                case GameStateCommand.OpenInGameMenu:
                    m_manager.ChangeState(global::GameState.InGameMenu);
                    break;
            }
        }

        public GameState GameState { get { return global::GameState.MultipleActionsPanel; } }
    }

    public class PlayGameState : IGameState
    {
        #region Variable
        GameStateManager m_manager;
        #endregion

        public PlayGameState() { }
        public IGameState Init(GameStateManager manager)
        {
            m_manager = manager;
            return this;
        }

        /// <summary>
        /// World mode makes Engine enable touch and apply the stored camera lock; the cursor is
        /// unlocked here and locked again on exit.
        /// </summary>
        public void OnEnter()
        {
            m_manager.PlayerInteractivityManager.SetPlayerInteractivity(PlayerInteractivityMode.World);
            CursorManager.UnlockCursor();
        }

        /// <summary>
        /// Posts the item reset message on every exit from Play, including exits to menus,
        /// conversations and cinematics.
        /// </summary>
        public void OnExit()
        {
            MessageKit.post(MessageType.ITEM_RESETED);
            CursorManager.LockCursor();
        }

        public void Update()
        {
        }

        public void OnTransitionCommand(GameStateCommand command)
        {
            switch (command)
            {
                case GameStateCommand.OpenInGameMenu:
                    m_manager.ChangeState(global::GameState.InGameMenu);
                    break;
                case GameStateCommand.StartCinematic:
                    m_manager.ChangeState(global::GameState.Cinematic);
                    break;
                case GameStateCommand.StartConversation:
                    m_manager.ChangeState(global::GameState.Conversation);
                    break;
                case GameStateCommand.ShowMultipleActionsPanel:
                    m_manager.ChangeState(global::GameState.MultipleActionsPanel);
                    break;
                case GameStateCommand.ChangeScene:
                    m_manager.ChangeState(global::GameState.ChangeScene);
                    break;
            }
        }

        public GameState GameState { get { return global::GameState.Play; } }
    }

    public class ToPlayGameState : IGameState
    {
        #region constants
        /// <summary>
        /// Number of Update calls ToPlay lets pass before entering Play; see Update for the trace.
        /// </summary>
        const int FRAMES_TO_WAIT_FOR_PLAY = 2;
        #endregion

        #region Variable
        GameStateManager m_manager;
        int m_frameCounter;
        #endregion

        public ToPlayGameState() { }
        public IGameState Init(GameStateManager manager)
        {
            m_manager = manager;
            return this;
        }

        /// <summary>
        /// Interactivity stays None during the wait, so touch and camera rotation are off until
        /// Play sets World.
        /// </summary>
        public void OnEnter()
        {
            m_frameCounter = 0;
            m_manager.PlayerInteractivityManager.SetPlayerInteractivity(PlayerInteractivityMode.None);
        }

        public void OnExit()
        {
        }

        /// <summary>
        /// The counter starts at 0, so the first Update makes it 1 and the second makes it 2. The
        /// third sees 2 and enters Play. The increment after ChangeState touches this now-inactive
        /// object, and OnEnter resets it next time.
        /// </summary>
        public void Update()
        {
            if (m_frameCounter == FRAMES_TO_WAIT_FOR_PLAY)
            {
                m_manager.ChangeState(global::GameState.Play);
            }
            ++m_frameCounter;
        }

        /// <summary>
        /// Commands arriving during the wait can skip Play and go straight to another state; menu
        /// commands are ignored here.
        /// </summary>
        public void OnTransitionCommand(GameStateCommand command)
        {
            switch (command)
            {
                case GameStateCommand.StartCinematic:
                    m_manager.ChangeState(global::GameState.Cinematic);
                    break;
                case GameStateCommand.StartConversation:
                    m_manager.ChangeState(global::GameState.Conversation);
                    break;
                case GameStateCommand.ShowMultipleActionsPanel:
                    m_manager.ChangeState(global::GameState.MultipleActionsPanel);
                    break;
                case GameStateCommand.ChangeScene:
                    m_manager.ChangeState(global::GameState.ChangeScene);
                    break;
            }
        }

        public GameState GameState { get { return global::GameState.ToPlay; } }
    }
    #endregion
}
