internal sealed class LoadoutToken
{
    public string token;
}
