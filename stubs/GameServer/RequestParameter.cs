// Stand-in for the game's server: a response parameter in responses.json that answers with the value the request sent under its code.
internal sealed class RequestParameter
{
    public RequestParameter(byte code)
    {
        Code = code;
    }

    public byte Code { get; private set; }
}
