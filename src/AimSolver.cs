/*
 * Reduces a list of inventory items to one aim pose: a mass-weighted centre of the items' world
 * positions and the mean of their horizontal and vertical aim angles, plus, on request, an
 * orientation and a per-axis spread. Solve stores the list in a field that ComputeCentroid,
 * ComputeRotation and ComputeSpread all read, so they only make sense inside a Solve call.
 * ComputeRotation fills the offsets dictionary and is the only method that reads it back. Every
 * result is written into one reused AimResult and passed to the callback given at construction.
 */
using Svelto.DataStructures;
using System;
using System.Collections.Generic;


internal sealed class AimSolver
{
    /// <summary>
    /// 3x3 identity matrix, used in ComputeInertia as the Kronecker delta of the parallel-axis
    /// term.
    /// </summary>
    private readonly float[,] identity;

    public AimSolver(Action<AimSolver.AimResult> onSolved, int capacity)
    {
        float[,] array = new float[3, 3];
        array[0, 0] = 1f;
        array[1, 1] = 1f;
        array[2, 2] = 1f;
        this.identity = array;
        this.result = new AimSolver.AimResult();
        this.offsets = new Dictionary<InventoryItem, UnityEngine.Vector3>();
        this.offsets = new Dictionary<InventoryItem, UnityEngine.Vector3>(capacity);
        this.onSolved = onSolved;
    }

    /// <summary>
    /// Without computeOrientation the result holds the identity rotation and a (1,1,1) spread. The
    /// spread is measured in the frame of the solved rotation, so the rotation has to be computed
    /// first.
    /// </summary>
    public void Solve(FasterList<InventoryItem> items, bool computeOrientation)
	{
        UnityEngine.Quaternion rotation = UnityEngine.Quaternion.identity;
        UnityEngine.Vector3 weightedCenter;
        UnityEngine.Vector3 scale = UnityEngine.Vector3.one;
        this.items = items;
        float num;
        float num2;
        this.ComputeCentroid(out weightedCenter, out num, out num2);
        if (computeOrientation)
        {
            rotation = this.ComputeRotation(weightedCenter);
            scale = this.ComputeSpread(weightedCenter, rotation);
        }
        this.result.Set(weightedCenter, scale, rotation, num, num2);
        this.onSolved(this.result);
    }

    /// <summary>
    /// An item's world position is its grid cell centre plus its centre of mass, turned by its
    /// placement rotation and converted to world units. The same expression appears in
    /// ComputeRotation and ComputeSpread and must stay identical in all three. Example: weights 1
    /// and 3 at x = 0 and x = 4 give centre x = (0 + 12) / 4 = 3.
    /// </summary>
    private void ComputeCentroid(out UnityEngine.Vector3 center, out float horizontal, out float vertical)
    {
        center = UnityEngine.Vector3.zero;
        horizontal = 0f;
        vertical = 0f;
        float totalWeight = 0f;
        InventoryItem[] array = this.items.ToArrayFast();
        for (int i = 0; i < this.items.Count; i++)
        {
            InventoryItem item = array[i];
            float weight = item.cubeMass * item.weightFactor;
            totalWeight += weight;
            UnityEngine.Vector3 position = AimMath.GetCellCenter(item.cubeGridPos, TargetType.Player) + AimMath.GridOffsetToWorld(CubePlacement.RotationForIndex(item.CubeRotation) * item.CenterMass, TargetType.Player);
            center = center + weight * position;
            horizontal += item.horizontalAimAngle;
            vertical += item.verticalAimAngle;
        }
        // An empty list makes these float divisions 0/0, so the results are NaN. Items whose total
        // weight is zero give a NaN or infinite centre.
        center /= totalWeight;
        horizontal /= (float)this.items.Count;
        vertical /= (float)this.items.Count;
    }

    /// <summary>
    /// Runs one sweep of plane rotations. For each axis pair it picks the angle that zeroes the
    /// mass-weighted cross term in that plane, then turns all offsets by that angle before the next
    /// pair. Mass here is cubeMass alone, without weightFactor.
    /// </summary>
    private UnityEngine.Quaternion ComputeRotation(UnityEngine.Vector3 center)
    {
        this.offsets.Clear();
        InventoryItem[] array = this.items.ToArrayFast();
        for (int i = 0; i < this.items.Count; i++)
        {
            InventoryItem item = array[i];
            UnityEngine.Vector3 position = AimMath.GetCellCenter(item.cubeGridPos, TargetType.Player) + AimMath.GridOffsetToWorld(CubePlacement.RotationForIndex(item.CubeRotation) * item.CenterMass, TargetType.Player);
            this.offsets[item] = position - center;
        }
        UnityEngine.Vector3 angles = UnityEngine.Vector3.zero;
        // The pairs visited are (0,1), (0,2) and (1,2), so the rotation axes come in the order z,
        // y, x. The order matters because each pair works on offsets already turned by the earlier
        // pairs.
        for (int first = 0; first < 3; first++)
        {
            for (int second = first + 1; second < 3; second++)
            {
                int axis = 0;
                for (int k = 0; k < 3; k++)
                {
                    if (k != first && k != second)
                    {
                        axis = k;
                        break;
                    }
                }
                float product = 0f;
                float difference = 0f;
                for (int l = 0; l < this.items.Count; l++)
                {
                    InventoryItem item = array[l];
                    UnityEngine.Vector3 offset = this.offsets[item];
                    float u = offset[first];
                    float v = offset[second];
                    // For rotations about x or z the first coordinate is negated. This flips the
                    // sign of the cross term and so of the angle, while the squared term is
                    // unchanged.
                    if (axis == 0 || axis == 2)
                    {
                        u *= -1f;
                    }
                    product += item.cubeMass * u * v;
                    difference += item.cubeMass * (u * u - v * v);
                }
                product *= 2f;
                float angle;
                // angle = 0.5·atan(−2Σm·u·v / Σm·(u²−v²)). Example: one item of mass 1 at u = 1, v
                // = 1 gives product 2 and difference 0, so the angle is −π/4.
                if (product == 0f)
                {
                    angle = 0f;
                }
                else if (difference == 0f)
                {
                    angle = -UnityEngine.Mathf.Sign(product) * UnityEngine.Mathf.PI * 0.25f;
                }
                else
                {
                    angle = UnityEngine.Mathf.Atan(-product / difference) * 0.5f;
                }
                // Stored in degrees for Quaternion.Euler, while the radian value is used below to
                // turn the offsets.
                angles[axis] = angle * 57.29578f;
                for (int m = 0; m < this.items.Count; m++)
                {
                    InventoryItem item = array[m];
                    UnityEngine.Vector3 offset = this.offsets[item];
                    float u = offset[first];
                    float v = offset[second];
                    float cos = UnityEngine.Mathf.Cos(angle);
                    float sin = UnityEngine.Mathf.Sin(angle);
                    offset[first] = u * cos - v * sin;
                    offset[second] = u * sin + v * cos;
                    this.offsets[item] = offset;
                }
            }
        }
        // Brings each angle into (−45, 45]. A 90° step about axis n turns the angle vector itself,
        // swapping its other two components and negating one of them, then shifts component n by
        // 90. Example: −45 becomes 45, and the loop stops there.
        for (int n = 0; n < 3; n++)
        {
            while (angles[n] <= -45f)
            {
                UnityEngine.Vector3 step = UnityEngine.Vector3.zero;
                step[n] = 90f;
                angles = UnityEngine.Quaternion.Euler(step) * angles;
                angles[n] += 90f;
            }
            while (angles[n] > 45f)
            {
                UnityEngine.Vector3 step = UnityEngine.Vector3.zero;
                step[n] = -90f;
                angles = UnityEngine.Quaternion.Euler(step) * angles;
                angles[n] += -90f;
            }
        }
        return UnityEngine.Quaternion.Euler(angles);
    }

    /// <summary>
    /// Positions are recomputed here rather than read from offsets, because by now offsets hold
    /// rotated values.
    /// </summary>
    private UnityEngine.Vector3 ComputeSpread(UnityEngine.Vector3 center, UnityEngine.Quaternion rotation)
    {
        UnityEngine.Vector3 zero = UnityEngine.Vector3.zero;
        for (int i = 0; i < this.items.Count; i++)
        {
            InventoryItem item = this.items[i];
            UnityEngine.Vector3 position = AimMath.GetCellCenter(item.cubeGridPos, TargetType.Player) + AimMath.GridOffsetToWorld(CubePlacement.RotationForIndex(item.CubeRotation) * item.CenterMass, TargetType.Player);
            UnityEngine.Vector3 offset = position - center;
            zero += this.ComputeInertia(item, offset, rotation);
        }
        return zero;
    }

    /// <summary>
    /// Shares cubeMass among the item's bounds by the volume of each one's Extents. Each bound then
    /// adds the box term m/12·(a²+b²) per axis and the diagonal of the parallel-axis term, with r
    /// taken in the rotation's frame. Example: mass 12 and extents (1,2,3) give box terms (13, 10,
    /// 5). Zero total volume adds nothing.
    /// </summary>
    private UnityEngine.Vector3 ComputeInertia(InventoryItem item, UnityEngine.Vector3 offset, UnityEngine.Quaternion rotation)
    {
        UnityEngine.Vector3 total = UnityEngine.Vector3.zero;
        float totalVolume = this.GetTotalVolume(item.CubeBounds);
        if (totalVolume > 0f)
        {
            int count = item.CubeBounds.Length;
            for (int i = 0; i < count; i++)
            {
                ColliderShape shape = item.CubeBounds[i].source;
                UnityEngine.Vector3 size = shape.Extents();
                float volume = UnityEngine.Mathf.Abs(size.x * size.y * size.z);
                float mass = item.cubeMass * (volume / totalVolume);
                UnityEngine.Vector3 extent = shape.Extents();
                float factor = mass / 12f;
                UnityEngine.Vector3 boxInertia = UnityEngine.Vector3.zero;
                for (int j = 0; j < 3; j++)
                {
                    float a = extent[(j + 1) % 3];
                    float b = extent[(j + 2) % 3];
                    boxInertia[j] = factor * (a * a + b * b);
                }
                UnityEngine.Vector3 center = shape.Center();
                UnityEngine.Vector3 local = UnityEngine.Quaternion.Inverse(rotation) * (offset + center);
                float sqrDistance = UnityEngine.Vector3.Dot(local, local);
                float[,] parallel = new float[3, 3];
                for (int k = 0; k < 3; k++)
                {
                    for (int l = 0; l < 3; l++)
                    {
                        parallel[k, l] = (this.identity[k, l] * sqrDistance - local[k] * local[l]) * mass;
                    }
                }
                // Only the diagonal is kept: for r = (1,2,0) and mass 1 it is (4, 1, 5).
                UnityEngine.Vector3 offsetInertia = new UnityEngine.Vector3(parallel[0, 0], parallel[1, 1], parallel[2, 2]);
                for (int m = 0; m < 3; m++)
                {
                    boxInertia[m] = UnityEngine.Mathf.Abs(boxInertia[m]);
                    offsetInertia[m] = UnityEngine.Mathf.Abs(offsetInertia[m]);
                }
                total = total + (boxInertia + offsetInertia);
            }
        }
        this.Blend(ref total);
        return total;
    }

    /// <summary>
    /// Keeps 80% of the vector and moves 20% of its length onto the (1,1,1)/√3 diagonal. Example:
    /// (3,0,4), which has length 5, becomes about (2.98, 0.58, 3.78). A zero vector stays zero.
    /// </summary>
    private void Blend(ref UnityEngine.Vector3 a)
    {
        float magnitude = a.magnitude;
        UnityEngine.Vector3 normalized = a.normalized;
        UnityEngine.Vector3 a2 = normalized * magnitude * 0.8f;
        UnityEngine.Vector3 normalized2 = UnityEngine.Vector3.one.normalized;
        UnityEngine.Vector3 b = normalized2 * magnitude * 0.2f;
        a = a2 + b;
    }

    /// <summary>
    /// Sum of |x·y·z| over each bound's Extents, the same measure ComputeInertia uses to share out
    /// mass.
    /// </summary>
    private float GetTotalVolume(ViewState[] views)
    {
        float num = 0f;
        for (int i = 0; i < views.Length; i++)
        {
            UnityEngine.Vector3 vector = views[i].source.Extents();
            num += UnityEngine.Mathf.Abs(vector.x * vector.y * vector.z);
        }
        return num;
    }

    /// <summary>
    /// One instance is reused by every Solve, so a callback that keeps it will see it overwritten
    /// by the next call.
    /// </summary>
    private AimSolver.AimResult result;

    private Action<AimSolver.AimResult> onSolved;

    private FasterList<InventoryItem> items;

    private Dictionary<InventoryItem, UnityEngine.Vector3> offsets;

    public sealed class AimResult
    {
        public void Set(UnityEngine.Vector3 centroid, UnityEngine.Vector3 offset, UnityEngine.Quaternion rotation, float horizontalAngle, float verticalAngle)
        {
            this.centroid = centroid;
            this.offset = offset;
            this.rotation = rotation;
            this.horizontalAngle = horizontalAngle;
            this.verticalAngle = verticalAngle;
        }

        public UnityEngine.Vector3 centroid;
        public UnityEngine.Vector3 offset;
        public UnityEngine.Quaternion rotation;
        public float horizontalAngle;
        public float verticalAngle;
    }
}
