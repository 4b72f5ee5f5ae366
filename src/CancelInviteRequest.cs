using System.Collections.Generic;
using Svelto.ServiceLayer;

internal interface CancelInviteRequest : IServiceRequest<string>, IAnswerOnComplete<IList<Friend>>
{
}
