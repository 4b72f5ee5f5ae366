using System.Collections.Generic;
using Svelto.ServiceLayer;

internal interface azx : IAnswerOnComplete<BalanceRecord>, IServiceRequest<Dictionary<uint, uint>>
{
}
