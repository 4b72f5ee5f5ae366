namespace Svelto.ES
{
    public interface IEngine
    {
    }
}
