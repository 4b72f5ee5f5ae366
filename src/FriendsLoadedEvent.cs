using System.Collections.Generic;

internal interface FriendsLoadedEvent : IEventHandler<IList<Friend>>
{
}
