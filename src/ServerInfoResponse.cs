internal sealed class ServerInfoResponse
{
    public readonly float CpuDesignNoiseRatio;
    public readonly float ObjectPhysicsLimit;
    public readonly float abaw;

    public ServerInfoResponse(float cpuDesignNoiseRatio, float objectPhysicsLimit, float fireAngleThreshold)
    {
        CpuDesignNoiseRatio = cpuDesignNoiseRatio;
        ObjectPhysicsLimit = objectPhysicsLimit;
        abaw = fireAngleThreshold;
    }
}
