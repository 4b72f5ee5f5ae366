using System;
using UnityEngine;

[Serializable]
public class DiminishingReturnsScalar
{
    public int numValidItems = 4;
    public int numItemsMinScale = 12;
    public float diminishingReturnsStart = 1f;
    public float diminishingReturnsScale = 0.5f;

    public float diminishingReturnsValue { get; private set; }

    public DiminishingReturnsScalar()
    {
        diminishingReturnsValue = 1f;
    }

    public float CalculateDiminishingReturnsScale(int numItems)
    {
        if (numItems <= numValidItems)
        {
            diminishingReturnsValue = diminishingReturnsStart;
            return diminishingReturnsValue;
        }
        float range = Mathf.Max(1, numItemsMinScale - numValidItems);
        float t = Mathf.Clamp01((numItems - numValidItems) / range);
        diminishingReturnsValue = Mathf.Lerp(diminishingReturnsStart, diminishingReturnsScale, t);
        return diminishingReturnsValue;
    }
}
