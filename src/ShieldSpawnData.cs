using UnityEngine;

internal sealed class ShieldSpawnData
{
    public Vector3 centerOfMass;
    public Vector3 up;
    public Rigidbody rb;
    public Vector3 position;
    public Quaternion rotation;
    public int player;
    public bool playerView;
    public bool playerGamerID;

    public void Init(Vector3 centerOfMass, Vector3 up, Rigidbody rb, Vector3 position, Quaternion rotation, int player, bool playerView, bool playerGamerID)
    {
        this.centerOfMass = centerOfMass;
        this.up = up;
        this.rb = rb;
        this.position = position;
        this.rotation = rotation;
        this.player = player;
        this.playerView = playerView;
        this.playerGamerID = playerGamerID;
    }
}
