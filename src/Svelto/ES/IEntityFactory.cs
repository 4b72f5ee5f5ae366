/*
 * Builds an entity under a given integer id from an EntityDescriptor.
 */
namespace Svelto.ES
{
    public interface IEntityFactory
    {
        void BuildEntity(int entityId, EntityDescriptor descriptor);
    }
}
