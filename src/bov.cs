internal sealed class bov
{
    public readonly string name;
    public readonly byte[] images;
    public readonly byte[] data;
    public readonly string extra;

    public bov(string name, byte[] images, byte[] data, string extra)
    {
        this.name = name;
        this.images = images;
        this.data = data;
        this.extra = extra;
    }
}
