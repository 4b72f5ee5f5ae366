using UnityEngine;

internal sealed class CubePlacement
{
    private const int ROTATIONS_PER_FACE = 4;

    private static readonly Vector3[] FaceDirections = new Vector3[]
    {
        Vector3.up,
        Vector3.down,
        Vector3.forward,
        Vector3.back,
        Vector3.right,
        Vector3.left
    };

    private static readonly Quaternion[] Rotations = BuildRotations();

    public Byte3 cubeGridPosition;
    public uint descriptorId;
    public byte rotation;
    public byte paletteIndex;
    public bool primary;
    public object groupData;

    public CubePlacement(uint descriptorId, Byte3 cubeGridPosition, byte rotation, bool primary)
    {
        this.descriptorId = descriptorId;
        this.cubeGridPosition = cubeGridPosition;
        this.rotation = rotation;
        this.primary = primary;
    }

    public uint tci
    {
        get { return descriptorId; }
    }

    public static Quaternion MatrixForRotation(int rotationIndex)
    {
        if (rotationIndex < 0 || rotationIndex >= Rotations.Length)
        {
            return Quaternion.identity;
        }
        return Rotations[rotationIndex];
    }

    public static Quaternion CachedQuaternion(int rotationIndex)
    {
        return MatrixForRotation(rotationIndex);
    }

    public static Quaternion RotationForIndex(int rotationIndex)
    {
        return MatrixForRotation(rotationIndex);
    }

    private static Quaternion[] BuildRotations()
    {
        Quaternion[] rotations = new Quaternion[FaceDirections.Length * ROTATIONS_PER_FACE];
        for (int face = 0; face < FaceDirections.Length; face++)
        {
            Quaternion toFace = Quaternion.FromToRotation(Vector3.up, FaceDirections[face]);
            for (int spin = 0; spin < ROTATIONS_PER_FACE; spin++)
            {
                rotations[face * ROTATIONS_PER_FACE + spin] = toFace * Quaternion.AngleAxis(90f * spin, Vector3.up);
            }
        }
        return rotations;
    }
}
