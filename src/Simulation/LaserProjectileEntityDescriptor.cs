/*
 * Lists the nodes a laser projectile entity is built from: removal, the shared projectile data and
 * its trail. The static array is shared by every instance of this descriptor.
 */
using UnityEngine;
using Svelto.ES;

namespace Simulation
{
    public class LaserProjectileEntityDescriptor : EntityDescriptor
    {
        static readonly INodeBuilder[] _nodesToBuild =
        {
            new NodeBuilder<RemoveEntityNode>(),
            new NodeBuilder<LaserProjectileNode>(),
            new NodeBuilder<LaserProjectileTrailNode>(),
        };

        public LaserProjectileEntityDescriptor(object[] componentsImplementor) : base(_nodesToBuild, componentsImplementor)
        {
        }
    }
}
