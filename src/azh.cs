using Svelto.ServiceLayer;

internal interface azh : IServiceRequest<us>, IAnswerOnComplete<ItemGroup2>
{
}
