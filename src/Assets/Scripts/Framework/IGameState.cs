namespace Brisatec.Framework
{
    public interface IGameState
    {
        void OnEnter();
        void OnExit();
        void Update();
        void OnTransitionCommand(GameStateCommand command);
        GameState GameState { get; }
    }
}
