internal static class LayerClassifier
{
    public static bool IsMachineTarget(TargetType targetType)
    {
        return targetType == TargetType.Player || targetType == TargetType.TeamBase || targetType == TargetType.FusionTower;
    }

    public static TargetType ClassifyLayer(int layer)
    {
        if (layer == LayerMasks.LayerIndex02 || layer == LayerMasks.LayerIndex04 || layer == LayerMasks.LayerIndex06)
        {
            return TargetType.Player;
        }
        if (layer == LayerMasks.LayerIndex19)
        {
            return TargetType.TeamBase;
        }
        if (layer == LayerMasks.LayerIndex20)
        {
            return TargetType.FusionShield;
        }
        if (layer == LayerMasks.LayerIndex21)
        {
            return TargetType.FusionTower;
        }
        return TargetType.Environment;
    }

    public static TargetType GetTargetType(int layer)
    {
        return ClassifyLayer(layer);
    }

    public static TargetType ConvertLayerToTargetType(int layer)
    {
        return ClassifyLayer(layer);
    }
}
