using Svelto.ServiceLayer;

internal interface ccs : IServiceRequest<string>, IAnswerOnComplete<ItemGroup2>
{
}
