/*
 * A build step that asks SceneBuilder to build one resolved scene.
 */
using Mothership;

internal sealed class BuildSceneTask : BuildTaskBase
{
	public BuildSceneTask()
	{
	}

	public override void ExecuteBuild()
	{
		this.SceneBuilder.Build(StringResolver.ResolveString(1518508378));
	}
}
