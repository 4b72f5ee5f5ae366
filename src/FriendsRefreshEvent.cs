using System.Collections.Generic;

internal interface FriendsRefreshEvent : IEventHandler<IList<Friend>>
{
}
