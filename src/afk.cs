using Svelto.ServiceLayer;

internal interface afk : IServiceRequest, IAnswerOnComplete<ItemGroup2>
{
}
