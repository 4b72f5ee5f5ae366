using Svelto.ES;

internal sealed class lq : NodeWithID
{
    public jd gnr;
}
