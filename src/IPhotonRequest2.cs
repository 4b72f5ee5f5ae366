using Svelto.ServiceLayer;

internal interface IPhotonRequest2 : IServiceRequest<string>, IAnswerOnComplete<ChoiceDefinition>
{
}
