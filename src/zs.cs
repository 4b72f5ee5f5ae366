internal interface zs : ICallbackSource<string, string[]>
{
}
