/// <summary>
/// Walks a ray through a body's cube grid in small fixed steps and records the occupied cells it
/// passes through. CastCubeRay moves the start point and direction into the rigidbody's local frame
/// with the inverse of its rotation, converts them to grid units with AimMath.WorldToGrid, and then
/// samples points 0.4 grid units apart. RaycastArgs carries the inputs and is filled by Initialize.
/// CellHit holds one recorded cell. Hits are written into the caller's array, and the return value
/// is the number of entries written.
/// </summary>
internal sealed class CubeRaycaster {
    public static int CastCubeRay(CubeRaycaster.RaycastArgs args, HitResult[] results) {
        int count;
        float steps;
        UnityEngine.Vector3 step;
        Int3 cell;
        int i;
        PlacedObject placed;
        UnityEngine.Quaternion inverseRotation = UnityEngine.Quaternion.Inverse(args.GetBody().rotation);
        UnityEngine.Vector3 position;
        UnityEngine.Vector3 localStart = inverseRotation * (args.GetStart() - args.GetBody().position);
        UnityEngine.Vector3 gridStart = AimMath.WorldToGrid(localStart, args.GetTargetType());
        UnityEngine.Vector3 localOffset = inverseRotation * args.GetOffset();
        // The sample count comes from the range left after the start-to-end distance, in grid
        // units, divided by the 0.4 step and capped at 255. For example, a remainder of 10 grid
        // units gives 25, so i runs from 0 to 25 for 26 samples.
        steps = AimMath.WorldToGrid(args.GetRange() - UnityEngine.Vector3.Distance(args.GetEnd(), args.GetStart()), args.GetTargetType());
        steps /= 0.4f;
        steps = UnityEngine.Mathf.Min(steps, 255f);
        step = UnityEngine.Vector3.one;
        if (localOffset.sqrMagnitude > 1e-05f) {
            // The offset is divided by its largest absolute component, so the dominant axis moves
            // exactly one unit per full step. For example, (2, -4, 1) becomes (0.5, -1, 0.25). An
            // offset with squared length under 1e-05 keeps the default step of (1, 1, 1).
            step = localOffset / UnityEngine.Mathf.Max(UnityEngine.Mathf.Max(UnityEngine.Mathf.Abs(localOffset.x), UnityEngine.Mathf.Abs(localOffset.y)), UnityEngine.Mathf.Abs(localOffset.z));
        }
        // Sampling starts one full unscaled step behind the start point, so cells just behind it
        // are tested first.
        position = gridStart - step;
        step *= 0.4f;
        cell = Int3.zero;
        i = 0;
        count = 0;
        // The loop ends once i passes the sample count or the results array is full, whichever
        // comes first.
        for (; i <= steps && count < results.Length; position += step, i++) {
            cell = new Int3(UnityEngine.Mathf.FloorToInt(position.x), UnityEngine.Mathf.FloorToInt(position.y), UnityEngine.Mathf.FloorToInt(position.z));
            // Each axis is clamped to 0..255 so the Byte3 cast stays in range. Points outside the
            // grid are therefore read from the border cells.
            cell.x = UnityEngine.Mathf.Clamp(cell.x, 0, 255);
            cell.y = UnityEngine.Mathf.Clamp(cell.y, 0, 255);
            cell.z = UnityEngine.Mathf.Clamp(cell.z, 0, 255);
            placed = args.GetGrid().GetCube((Byte3)cell);
            // Empty cells, and cubes whose owner reports IsDestroyed, are passed over.
            if (placed != null && !placed.GetOwner().IsDestroyed()) {
                if (args.GetIgnoredCell().HasValue) {
                    System.Nullable<Byte3> ignoredCell = args.GetIgnoredCell();
                    // The ignored value is compared with the owning cube's location, not with the
                    // sampled cell, so every cell belonging to that owner is skipped.
                    if (ignoredCell.HasValue && ignoredCell.GetValueOrDefault() == placed.GetOwner().location) {
                        continue;
                    }
                }
                // Successive 0.4 steps often land in the same cell, so a cell is appended only
                // when it differs from the last one recorded. A cell that is left and later
                // re-entered is recorded again.
                if (count == 0 || results[count - 1].cellHit.Cell != (Byte3)cell) {
                    results[count].cellHit.Cell = (Byte3)cell;
                    count++;
                }
            }
        }
        return count;
    }
    /// <summary>
    /// Every setter except SetStart is private, so Initialize is the only outside way to fill the
    /// other fields.
    /// </summary>
    internal sealed class RaycastArgs {
        private UnityEngine.Vector3 start;
        private UnityEngine.Vector3 end;
        private UnityEngine.Vector3 offset;
        private float range;
        private BadgeEventSource grid;
        private UnityEngine.Rigidbody body;
        private TargetType targetType;
        private System.Nullable<Byte3> ignoredCell;
        public void SetStart(UnityEngine.Vector3 value) {
            start = value;
        }
        public UnityEngine.Vector3 GetStart() {
            return start;
        }
        private void SetEnd(UnityEngine.Vector3 value) {
            end = value;
        }
        public UnityEngine.Vector3 GetEnd() {
            return end;
        }
        private void SetOffset(UnityEngine.Vector3 value) {
            offset = value;
        }
        public UnityEngine.Vector3 GetOffset() {
            return offset;
        }
        private void SetRange(float value) {
            range = value;
        }
        public float GetRange() {
            return range;
        }
        private void SetGrid(BadgeEventSource value) {
            grid = value;
        }
        public BadgeEventSource GetGrid() {
            return grid;
        }
        private void SetBody(UnityEngine.Rigidbody value) {
            body = value;
        }
        public UnityEngine.Rigidbody GetBody() {
            return body;
        }
        private void SetTargetType(TargetType value) {
            targetType = value;
        }
        public TargetType GetTargetType() {
            return targetType;
        }
        private void SetIgnoredCell(System.Nullable<Byte3> value) {
            ignoredCell = value;
        }
        public System.Nullable<Byte3> GetIgnoredCell() {
            return ignoredCell;
        }
        /// <summary>
        /// The parameter order differs from the field order. For example, direction is stored as
        /// the offset, and the rigidbody is stored after the grid.
        /// </summary>
        public void Initialize(UnityEngine.Vector3 startPosition, UnityEngine.Rigidbody rigidbody, UnityEngine.Vector3 endPosition, UnityEngine.Vector3 direction, float maxRange, BadgeEventSource cubeGrid, TargetType type, System.Nullable<Byte3> ignored) {
            SetStart(startPosition);
            SetEnd(endPosition);
            SetOffset(direction);
            SetRange(maxRange);
            SetGrid(cubeGrid);
            SetBody(rigidbody);
            SetTargetType(type);
            SetIgnoredCell(ignored);
        }
    }
    /// <summary>
    /// Only Cell is written by CastCubeRay. The array slot is reused, not replaced.
    /// </summary>
    internal struct CellHit {
        public Byte3 Cell;
    }
}
