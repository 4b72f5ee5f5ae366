using System;
using System.Collections.Generic;

internal static class ActionNames
{
    private static readonly string[] ChatActions =
    {
        "GameplayActionChatHotKey",
        "GameplayActionChatGlobal",
        "GameplayActionChatTeam",
        "GameplayActionChatPlatoon",
        "GameplayActionChatFriend1",
        "GameplayActionChatFriend2",
        "GameplayActionChatFriend3"
    };

    public static readonly string[] All = Collect();

    public static string For(CharacterInputAxis axis)
    {
        return axis.ToString();
    }

    public static string For(EditingInputAxis axis)
    {
        return axis.ToString();
    }

    private static string[] Collect()
    {
        List<string> names = new List<string>();
        names.AddRange(Enum.GetNames(typeof(CharacterInputAxis)));
        names.AddRange(Enum.GetNames(typeof(EditingInputAxis)));
        names.AddRange(ChatActions);
        return names.ToArray();
    }
}
