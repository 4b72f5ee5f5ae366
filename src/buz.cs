internal interface buz : ICallbackSource<string, string[]>
{
}
