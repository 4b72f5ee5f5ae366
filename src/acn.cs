using Svelto.ServiceLayer;

internal interface acn : IServiceRequest, IAnswerOnComplete<GarageSnapshot>
{
}
