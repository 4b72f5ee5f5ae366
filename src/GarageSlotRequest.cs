using Svelto.ServiceLayer;

internal interface GarageSlotRequest : IServiceRequest, IAnswerOnComplete<UnlockRecord>
{
}
