internal interface IGameModeSelector
{
    void ChangeMode(GameModeType value);
}
