using System.Collections.Generic;
using Svelto.ServiceLayer;

internal interface LoadHintFlagsRequest : IServiceRequest, IAnswerOnComplete<List<byte>>
{
}
