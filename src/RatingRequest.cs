using Svelto.ServiceLayer;

internal interface RatingRequest : IServiceRequest<CubeCounts>, IAnswerOnComplete
{
}
