using Svelto.DataStructures;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
internal sealed class SupplyPropagator
{
    private Queue<CubeGroup> _queue = new Queue<CubeGroup>();
    private FasterList<CubeGroup> _visited = new FasterList<CubeGroup>();
    public void PropagateSupply(int per, int maxPerFace, List<RayHitInfo> results, HashSet<InventoryItem> connectedCubes)
    {
        InventoryItem data = connectedCubes.FirstOrDefault();
        CubeGroup anchor = data.GetOwnerGroup();
        _queue.Clear();
        _visited.Clear();

        anchor.isQueued = true;
        _queue.Enqueue(anchor);
        _visited.Add(anchor);

        CubeGroup dequeued = null;

        // Ensure only a given max of each face is counted.
        int totalAdded = 0;
        while (_queue.Count > 0 && totalAdded < maxPerFace)
        {
            // Get the Cube out of the queue and check if it has capacity left for per point.
            dequeued = _queue.Dequeue();
            int capCheck = dequeued.GetGroupItem().fullHealth - dequeued.GetGroupItem().remainingHealth;

            capCheck = Mathf.Min(capCheck, maxPerFace - totalAdded);
            if (capCheck > 0)
            {
                totalAdded += capCheck;

                RayHitInfo entry;

                entry = new RayHitInfo();
                entry.hitAmount = capCheck;
                entry.hitCell = dequeued.GetGroupItem().cubeGridPos;
                entry.vin = per;
                results.Add(entry);

            }

            // Enqueue all the Cubes neighbours, if they haven't already been queued or aren't full.
            FasterList<CubeGroup> neighbours = dequeued.GetAdjacentGroups();
            for (int j = neighbours.Count - 1; j >= 0; --j)
            {
                CubeGroup neighbour = neighbours[j];
                bool isFull = neighbour.GetGroupItem().fullHealth == neighbour.GetGroupItem().remainingHealth;
                if (!neighbour.isQueued && !isFull)
                {

                    neighbour.isQueued = true;
                    _queue.Enqueue(neighbour);
                    _visited.Add(neighbour);

                }
            }

            // Once all of the cubes neighbours have been queued, if the queue is empty,
            // search the connectedCubes set again
            // finding and unchecked cube to test and restart the algorithm with.
            if (_queue.Count == 0)
            {

                foreach (InventoryItem boardCube in connectedCubes)
                {
                    if (!boardCube.GetOwnerGroup().isQueued)
                    {

                        anchor = boardCube.GetOwnerGroup();
                        anchor.isQueued = true;
                        _queue.Enqueue(anchor);
                        _visited.Add(anchor);

                        break;
                    }
                }
            }
        }

        for (int j = _visited.Count - 1; j >= 0; --j)
        {
            CubeGroup cubeNode = _visited[j];
            cubeNode.isQueued = false;
        }
    }
}
