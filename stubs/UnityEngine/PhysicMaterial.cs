// Stand-in for the engine's PhysicMaterial: the friction and bounce settings a collider uses.
namespace UnityEngine
{
    public class PhysicMaterial : Object
    {
    }
}
