internal interface IPlatoonInviteReceivedHandler : ICallbackSource<string, string[]>
{
}
