using System.Collections.Generic;
using Svelto.ServiceLayer;

internal interface WeaponStatsRequest : IServiceRequest, IAnswerOnComplete<IDictionary<int, WeaponStatsData>>
{
}
