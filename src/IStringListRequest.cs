using Svelto.ServiceLayer;

internal interface IStringListRequest : IAnswerOnComplete<System.Collections.Generic.IList<string>>, IServiceRequest
{
}
