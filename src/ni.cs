using Svelto.ES;

internal sealed class ni : NodeWithID
{
    public ot hez;
}
