using System;
using Svelto.ServiceLayer;

internal interface ServerTimeRequest : IAnswerOnComplete<DateTime>, IServiceRequest
{
}
