internal static class LayerClassifier
{
    public static bool pgo(TargetType targetType)
    {
        return targetType == TargetType.Player || targetType == TargetType.TeamBase || targetType == TargetType.FusionTower;
    }

    public static TargetType pgp(int layer)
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
        return pgp(layer);
    }

    public static TargetType ConvertLayerToTargetType(int layer)
    {
        return pgp(layer);
    }
}
