using Svelto.Factories;
using Svelto.IoC;

internal abstract class BuildTaskBase
{
    [Inject]
    internal IGameObjectFactory SceneBuilder { get; set; }

    public abstract void ExecuteBuild();
}
