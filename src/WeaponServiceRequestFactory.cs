/*
 * Maps WeaponServiceRequest to WeaponService for this request factory.
 */
using Svelto.ServiceLayer;

sealed class WeaponServiceRequestFactory : ServiceRequestFactory
{
    public WeaponServiceRequestFactory()
    {
        AddRelation<WeaponServiceRequest, WeaponService>();
    }
}
