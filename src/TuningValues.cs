/// <summary>
/// Plain mutable set of tuning numbers, with preset seed, scale and speed defaults.
/// </summary>
internal sealed class TuningValues
{
    public int count;

    public uint seed = 3950293873u;

    public float scale = 1f;

    public float speed = 1f;

    public float delay;

    public TuningValues()
    {
    }
}
