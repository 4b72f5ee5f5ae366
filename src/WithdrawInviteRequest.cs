using System.Collections.Generic;
using Svelto.ServiceLayer;

internal interface WithdrawInviteRequest : IServiceRequest<string>, IAnswerOnComplete<IList<Friend>>
{
}
