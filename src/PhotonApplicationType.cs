internal enum PhotonApplicationType
{
    GameServer,
    Social,
    Chat
}
