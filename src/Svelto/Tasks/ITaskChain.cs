/*
 * Abstract task started by passing an untyped token object to Execute.
 */
namespace Svelto.Tasks
{
    public interface ITaskChain : IAbstractTask
    {
        void Execute(object token);
    }
}
