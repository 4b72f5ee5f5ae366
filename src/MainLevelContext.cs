using Svelto.Context;

public sealed class MainLevelContext : UnityContext<MainLevel>
{
}
