/*
 * Applies an injected MachineDamagePacket as a hit on a player. It records the hit with the tower
 * network service, restores the packet's contributions, then fires a shot using the first
 * contribution.
 */
using UnityEngine;

    internal sealed class PlaceItemCommand : Svelto.Command.IInjectableCommand<object>
    {
        ItemDescriptor weaponDescriptor = new WeaponDescriptor(ItemCategory.NanoBeam, ItemSize.Huge);
        MachineDamagePacket damagePacket;

        [Svelto.IoC.Inject]
        internal ContactRegistry ItemResolver {private get; set; }

        [Svelto.IoC.Inject]
        public TowerNetworkService GridService {private get; set; }

        [Svelto.IoC.Inject]
        public HitDispatcher SlotService {private get; set; }

        public Svelto.Command.ICommand Inject(object data)
        {
            // An argument that is not a MachineDamagePacket leaves damagePacket null.
            damagePacket = data as MachineDamagePacket;
            return this;
        }

        public void Execute()
        {
            if (damagePacket.contributions.Count > 0)
            {
                GridService.RecordDamagePacketHit(damagePacket, TargetType.Player);
                // The same descriptor is reused across executions. Only its size is updated from
                // each packet, and its category stays NanoBeam.
                weaponDescriptor.itemSize = damagePacket.itemSize;
                bool registered = ItemResolver.TryRestoreContributions(damagePacket.contributions, damagePacket.ownerId, damagePacket.targetType);
                SlotService.FireShot(TargetType.Player, damagePacket.contributions[0], registered, weaponDescriptor, damagePacket.sourceMachineId, damagePacket.hitPosition, damagePacket.hitNormal);
            }
        }
    }
