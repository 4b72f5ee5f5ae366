using System.Collections.Generic;
using Svelto.ServiceLayer;

internal interface SendFriendInviteRequest : IServiceRequest<string>, IAnswerOnComplete<IList<Friend>>
{
}
