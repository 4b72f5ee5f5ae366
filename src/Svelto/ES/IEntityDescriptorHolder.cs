/*
 * Produces an EntityDescriptor, the input IEntityFactory.BuildEntity takes along with an entity
 * id.
 */
namespace Svelto.ES
{
    public interface IEntityDescriptorHolder
    {
        EntityDescriptor BuildDescriptorType();
    }
}
