using System.Collections.Generic;

internal static class InviteRegistry
{
    private static List<Friend> _friends;
    private static ItemGroup2 _platoon = new ItemGroup2();

    public static Dictionary<string, object> submittedData;
    public static List<string> prices = new List<string>();
    public static object roh;

    public static List<Friend> cachedFriends
    {
        get { return _friends; }
        set { _friends = value; }
    }

    public static List<Friend> KnownFriends
    {
        get { return _friends; }
    }

    public static List<Friend> Friends
    {
        get { return _friends; }
    }

    public static List<Friend> FriendList
    {
        get { return _friends; }
    }

    public static List<Friend> Invites
    {
        get { return _friends; }
    }

    public static ItemGroup2 ActivePlatoon
    {
        get { return _platoon; }
        set { _platoon = value; }
    }

    public static ItemGroup2 currentPlatoon
    {
        get { return _platoon; }
        set { _platoon = value; }
    }

    public static ItemGroup2 platoon
    {
        get { return _platoon; }
    }
}
