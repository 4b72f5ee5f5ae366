using System.Collections.Generic;
using Svelto.ServiceLayer;
using UnityEngine;

internal sealed class LocalMachineDataRequest : MachineDataRequest
{
    private IServiceAnswer<ServiceData> _answer;

    public IServiceRequest SetAnswer(IServiceAnswer<ServiceData> answer)
    {
        _answer = answer;
        return this;
    }

    public void Execute()
    {
        Dictionary<string, object> machineData = new Dictionary<string, object>();
        machineData["systemMemorySize"] = SystemInfo.systemMemorySize;
        machineData["processorType"] = SystemInfo.processorType;
        machineData["operatingSystem"] = SystemInfo.operatingSystem;
        machineData["graphicsShaderLevel"] = SystemInfo.graphicsShaderLevel;
        machineData["graphicsDeviceName"] = SystemInfo.graphicsDeviceName;
        ServiceData serviceData = new ServiceData(true);
        serviceData.machineData = machineData;
        if (_answer != null && _answer.succeed != null)
        {
            _answer.succeed(serviceData);
        }
    }
}
