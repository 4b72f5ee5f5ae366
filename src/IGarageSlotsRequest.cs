using Svelto.ServiceLayer;

internal interface IGarageSlotsRequest : IServiceRequest, IAnswerOnComplete<GarageSnapshot>
{
}
