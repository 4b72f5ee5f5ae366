namespace Svelto.ServiceLayer
{
    public abstract class ServiceRequestBase
    {
    }
}
