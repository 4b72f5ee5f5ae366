/*
 * When executed, asks the injected game-object factory to build a single object named by a
 * StringResolver string.
 */
using Svelto.Command;
using Svelto.Factories;
using Svelto.IoC;

internal sealed class BuildSceneObjectCommand : ICommand
{
    [Inject]
    internal IGameObjectFactory ObjectFactory { private get; set; }

    public void Execute()
    {
        BuildObject();
    }

    private void BuildObject()
    {
        ObjectFactory.Build(StringResolver.ResolveString(1518577156));
    }
}
