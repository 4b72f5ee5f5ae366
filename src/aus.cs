using Svelto.ServiceLayer;

internal interface aus : IServiceRequest<cci>, IAnswerOnComplete<ItemGroup2>
{
}
