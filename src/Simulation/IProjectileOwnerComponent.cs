namespace Simulation
{
    public interface IProjectileOwnerComponent
    {
        int ownerId { get; set; }
        int ownerTeam { get; set; }
        int machineId { get; set; }
        bool isEnemy { get; set; }
        bool isAi { get; set; }
        bool ownedByMe { get; set; }
        bool reportDamage { get; set; }
    }
}
