using Svelto.ServiceLayer;

internal interface WeaponServiceRequest : IAnswerOnComplete, IServiceRequest
{
}
