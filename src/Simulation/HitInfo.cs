using UnityEngine;

namespace Simulation
{
    public struct HitInfo
    {
        public readonly int weaponId;
        public readonly TargetType targetType;
        public readonly ItemDescriptor itemDescriptor;
        public readonly bool isEnemy;
        public readonly bool playSound;
        public readonly bool hitSelf;
        public readonly Vector3 hitPos;
        public readonly Quaternion rotation;
        public readonly Vector3 normal;
        public readonly bool hitElectroplate;
        public readonly bool shooterIsMe;
        public readonly bool targetIsMe;
        public readonly bool isMiss;
        public readonly Component target;
        public readonly bool hit;
        public readonly bool isSecondary;

        public HitInfo(int weaponId, TargetType targetType, ItemDescriptor itemDescriptor, bool isEnemy, bool playSound, bool hitSelf, Vector3 hitPos, Quaternion rotation, Vector3 normal, bool hitElectroplate, bool shooterIsMe, bool targetIsMe, bool isMiss, Component target, bool hit)
            : this(targetType, itemDescriptor, isEnemy, playSound, hitSelf, hitPos, rotation, normal, hitElectroplate, shooterIsMe, targetIsMe, isMiss, target, hit, false)
        {
            this.weaponId = weaponId;
        }

        public HitInfo(TargetType targetType, ItemDescriptor itemDescriptor, bool isEnemy, bool playSound, bool hitSelf, Vector3 hitPos, Quaternion rotation, Vector3 normal, bool hitElectroplate, bool shooterIsMe, bool targetIsMe, bool isMiss, Component target, bool hit, bool isSecondary)
        {
            weaponId = -1;
            this.targetType = targetType;
            this.itemDescriptor = itemDescriptor;
            this.isEnemy = isEnemy;
            this.playSound = playSound;
            this.hitSelf = hitSelf;
            this.hitPos = hitPos;
            this.rotation = rotation;
            this.normal = normal;
            this.hitElectroplate = hitElectroplate;
            this.shooterIsMe = shooterIsMe;
            this.targetIsMe = targetIsMe;
            this.isMiss = isMiss;
            this.target = target;
            this.hit = hit;
            this.isSecondary = isSecondary;
        }
    }
}
