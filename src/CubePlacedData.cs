/*
 * Records a placed cube's grid location as a Byte3 together with its rotation.
 */
using UnityEngine;

public struct CubePlacedData
{
    public Byte3 gridLocation;
    public Quaternion rotation;
}
