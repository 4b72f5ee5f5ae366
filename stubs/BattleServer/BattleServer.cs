// Stand-in for the battle server: listens on 127.0.0.1 at the BATTLE_SERVER_ADDRESS setting for the engine's legacy network, takes the client's remote calls and, on a connection and after each event that the client sends (ReceiveEventFromClient), makes the remote calls that battle.json beside it keeps for it; no rules of the game.
using System.IO;
using System.Net.Sockets;
using UnityEngine;

public sealed class BattleServer : LoopbackServer<BattleData>
{
    public const string DataFileName = "battle.json";

    private readonly string _dataPath;

    public BattleServer() : this(null, null)
    {
    }

    public BattleServer(string address, string dataPath) : base("BattleServer", address == null ? BattleServerSetting.EndPoint : ExitGames.Client.Photon.GameServerSetting.Parse(address))
    {
        _dataPath = dataPath ?? Path.Combine(Path.GetDirectoryName(typeof(BattleServer).Assembly.Location), DataFileName);
    }

    protected override BattleData LoadData()
    {
        return BattleData.Load(_dataPath);
    }

    protected override void Serve(NetworkStream stream, BattleData data)
    {
        Call(stream, data.CallsAfter(BattleData.ConnectKey));
        object[] frame;
        while ((frame = RpcFrame.Read(stream)) != null)
        {
            if ((string)frame[0] == "ReceiveEventFromClient")
            {
                Call(stream, data.CallsAfter(frame[1].ToString()));
            }
        }
    }

    private static void Call(Stream stream, object[][] calls)
    {
        foreach (object[] call in calls)
        {
            RpcFrame.Write(stream, (string)call[0], call[1..]);
        }
    }
}
