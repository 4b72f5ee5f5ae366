using System.Collections.Generic;
using Svelto.DataStructures;
using Svelto.ServiceLayer;

internal sealed class LocalPlayerMachineRequest : ILootService
{
    private IServiceAnswer<ReadOnlyDictionary<string, MachineData>> _answer;

    public IServiceRequest SetAnswer(IServiceAnswer<ReadOnlyDictionary<string, MachineData>> answer)
    {
        _answer = answer;
        return this;
    }

    public void Execute()
    {
        new LoadCurrentMachineRequest().SetAnswer(new ServiceAnswer<MachineBuildData>(OnMachineLoaded, OnMachineFailed)).Execute();
    }

    private void OnMachineLoaded(MachineBuildData machine)
    {
        string playerName = Authentication.User.Instance().Username;
        MachineData data = new MachineData(playerName, playerName, machine.Model.GetModelData(), MachineData.NoPlatoon, 0u, false, string.Empty, 0, null, null, machine.Control);
        data.movementCategoryList.AddRange(machine.Categories);
        Dictionary<string, MachineData> players = new Dictionary<string, MachineData>();
        players.Add(playerName, data);
        if (_answer != null && _answer.succeed != null)
        {
            _answer.succeed(new ReadOnlyDictionary<string, MachineData>(players));
        }
    }

    private void OnMachineFailed(ServiceBehaviour behaviour)
    {
        if (_answer != null && _answer.failed != null)
        {
            _answer.failed(behaviour);
        }
    }
}
