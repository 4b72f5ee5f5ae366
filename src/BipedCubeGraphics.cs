internal sealed class BipedCubeGraphics : CubeMechLegGraphics
{
}
