using System.Collections.Generic;
using Svelto.ServiceLayer;

internal interface IDataRequest : IServiceRequest<Dictionary<string, object>>, IAnswerOnComplete
{
}
