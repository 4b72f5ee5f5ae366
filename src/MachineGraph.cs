internal sealed class MachineGraph
{
    public CubeGroup rootConnectionNode;
    public ColliderPool collisionGraph;
    public SphereTriggerController triggerController;

    public ColliderPool partsLayout
    {
        get { return collisionGraph; }
    }

    public ColliderPool CollisionGraph
    {
        get { return collisionGraph; }
    }

    public SphereTriggerController damageModel
    {
        get { return triggerController; }
    }

    public SphereTriggerController TriggerController
    {
        get { return triggerController; }
    }

    public static void AddChild(CubeGroup parent, CubeGroup child, ConnectionPoint connection)
    {
        if (parent.GetNeighbours().Contains(child) == false)
        {
            parent.GetNeighbours().Add(child);
        }
        if (child.GetNeighbours().Contains(parent) == false)
        {
            child.GetNeighbours().Add(parent);
        }
    }
}
