using System.Collections.Generic;
using System.Text;
using OWGameEvents;

internal sealed partial class GameEventsBridge
{
    private void OnFriendsListLoaded(IList<Friend> friends)
    {
        StringBuilder builder = new StringBuilder();
        for (int i = 0; i < friends.Count; i++)
        {
            if (i > 0)
            {
                builder.Append(',');
            }
            builder.Append(friends[i].GetName());
        }
        OwGameEventsDllWrapper.owgame_events_begin_info_transaction(_eventsHandle);
        SetInfoKey(StringResolver.ResolveString(1518542895), StringResolver.ResolveString(1518557320), builder.ToString());
        OwGameEventsDllWrapper.owgame_events_commit_info_transaction(_eventsHandle);
    }

    private void OnStringListLoaded(IList<string> values)
    {
        OwGameEventsDllWrapper.owgame_events_begin_info_transaction(_eventsHandle);
        SetInfoKey(StringResolver.ResolveString(1518542895), StringResolver.ResolveString(1518557305), string.Join(",", values));
        OwGameEventsDllWrapper.owgame_events_commit_info_transaction(_eventsHandle);
    }
}
