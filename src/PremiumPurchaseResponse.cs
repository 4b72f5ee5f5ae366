using System;

internal sealed class PremiumPurchaseResponse
{
    public readonly TimeSpan duration;

    public PremiumPurchaseResponse(TimeSpan duration)
    {
        this.duration = duration;
    }
}
