using Svelto.ServiceLayer;

internal interface IExecutable : IAnswerOnComplete<ProfileData>, IServiceRequest
{
}
