internal interface IGameModeSelector
{
    void ChangeMode(GameModeType value);

    GameModeType GetMode();

    bool IsModeSet();
}
