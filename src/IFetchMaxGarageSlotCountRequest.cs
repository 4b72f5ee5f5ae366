using Svelto.ServiceLayer;

internal interface IFetchMaxGarageSlotCountRequest : IServiceRequest, IAnswerOnComplete<uint>
{
}
