using UnityEngine;

public abstract partial class LobbyPlayerListView : MonoBehaviour
{
    internal abstract void AddPlayer(MachineData player);

    internal void Close()
    {
        gameObject.SetActive(false);
    }
}
