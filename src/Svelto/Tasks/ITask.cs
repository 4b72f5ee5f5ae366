/*
 * Abstract task started by a parameterless Execute call.
 */
namespace Svelto.Tasks
{
    public interface ITask : IAbstractTask
    {
        void Execute();
    }
}
