using Simulation;
using Svelto.IoC;
using UnityEngine;

internal sealed class CurableLocalPlayer : MonoBehaviour, ICurable
{
    [Inject]
    internal ITargetRegistry TargetRegistry { private get; set; }

    public Rigidbody GetRigidbody()
    {
        LocalPlayerRigidbody localRigidbody = GetComponent<LocalPlayerRigidbody>();
        return localRigidbody != null ? localRigidbody.rb : null;
    }

    public int GetPlayerId()
    {
        return TargetRegistry != null ? TargetRegistry.GetLocalPlayerId() : -1;
    }
}
