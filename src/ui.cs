using Svelto.ServiceLayer;

internal interface ui : IServiceRequest<string>, IAnswerOnComplete<ChoiceDefinition>
{
}
