using Svelto.ServiceLayer;

internal interface RenameLoadoutRequest : IServiceRequest<LoadoutRequestData>, IAnswerOnComplete<string>
{
}
