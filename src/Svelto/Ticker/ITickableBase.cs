namespace Svelto.Ticker
{
    public interface ITickableBase
    {
    }
}
