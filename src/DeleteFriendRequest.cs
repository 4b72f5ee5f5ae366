using System.Collections.Generic;
using Svelto.ServiceLayer;

internal interface DeleteFriendRequest : IServiceRequest<string>, IAnswerOnComplete<IList<Friend>>
{
}
