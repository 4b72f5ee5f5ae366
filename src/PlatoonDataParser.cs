using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using SocialServiceLayer.Photon;

internal static class PlatoonDataParser
{
    public static ItemGroup2 ParsePlatoon(OperationResponse response)
    {
        return ParsePlatoon(response.Parameters);
    }

    public static string[] ParseInvites(OperationResponse response)
    {
        return ParseInvites(response.Parameters);
    }

    public static string[] ParseInvites(Dictionary<byte, object> parameters)
    {
        return ReadNames(parameters, SocialParameterCode.UserName2);
    }

    public static ItemGroup2 ParsePlatoon(Dictionary<byte, object> parameters)
    {
        object id;
        if (parameters == null || !parameters.TryGetValue((byte)SocialParameterCode.PlatoonId, out id) || id == null)
        {
            return new ItemGroup2();
        }
        ItemGroup2 platoon = new ItemGroup2((string)id, (string)parameters[(byte)SocialParameterCode.PlatoonLeader]);
        string[] members = ReadNames(parameters, SocialParameterCode.UserList);
        int[] statuses = ReadStatuses(parameters, members.Length);
        for (int i = 0; i < members.Length; i++)
        {
            platoon.AddItem(new auj(members[i], (auj.auk)statuses[i]));
        }
        return platoon;
    }

    private static string[] ReadNames(Dictionary<byte, object> parameters, SocialParameterCode code)
    {
        object value;
        if (parameters == null || !parameters.TryGetValue((byte)code, out value) || value == null)
        {
            return new string[0];
        }
        return (string[])value;
    }

    private static int[] ReadStatuses(Dictionary<byte, object> parameters, int count)
    {
        object value;
        int[] statuses = new int[count];
        if (parameters != null && parameters.TryGetValue((byte)SocialParameterCode.StatusList, out value) && value != null)
        {
            int[] read = (int[])value;
            Array.Copy(read, statuses, Math.Min(read.Length, count));
        }
        return statuses;
    }
}
