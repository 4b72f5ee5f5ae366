using System.Collections.Generic;
using Svelto.ServiceLayer;

internal interface AcceptInviteRequest : IServiceRequest<string>, IAnswerOnComplete<IList<Friend>>
{
}
