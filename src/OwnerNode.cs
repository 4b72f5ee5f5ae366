/*
 * Entity-system node with an ID that exposes its CameraController through the Owner field.
 */
using Svelto.ES;
internal sealed class OwnerNode : NodeWithID
{
    public CameraController Owner;
}
