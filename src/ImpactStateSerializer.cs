using System.Collections.Generic;
using System.IO;

sealed class ImpactStateSerializer : SerializableBase
{
    public Dictionary<int, ImpactState> ImpactStates = new Dictionary<int, ImpactState>();

    public ImpactStateSerializer()
    {

    }

    public ImpactStateSerializer(byte[] binary) : base(binary)
    {
        
    }

    public void RecordHit(PlayerInputPacket data)
    {
        ImpactStates[data.inputFlags] = new ImpactState(
            data.inputState.gravityScale,
            data.inputState.drag,
            data.inputState.useGravity,
            data.inputState.isKinematic,
            data.inputState.canCollide,
            data.aimState.HasTarget);
    }

    public override byte[] Serialize()
    {
        //Create a stream as container for the bytes.
        using (MemoryStream pooledByteStream = new MemoryStream())
        {
            //Open a binary writer on these bytes.
            using (BinaryWriter writer = new BinaryWriter(pooledByteStream))
            {
                //Write number of values in the dictionary.
                writer.Write((byte)ImpactStates.Count);

                //For each entry, write key and packed value.
                foreach (var info in ImpactStates)
                {
                    writer.Write((byte)info.Key);
                    writer.Write(PackImpactState(info.Value));
                }

                return pooledByteStream.ToArray();
            }
        }
    }

    public override void Deserialize(byte[] data)
    {
        //Open a stream on these bytes.
        using (MemoryStream pooledByteStream = new MemoryStream(data))
        {
            //Open a binary reader on these bytes.
            using (BinaryReader reader = new BinaryReader(pooledByteStream))
            {
                //Read number of values in the dictionary.
                int stateCount = reader.ReadByte();

                //For each entry, read key and packed value.
                for(int i = 0; i < stateCount; ++i)
                {
                    int playerId = reader.ReadByte();

                    ImpactState info = UnpackImpactState(reader.ReadByte(), playerId);
                    
                    ImpactStates[playerId] = info;
                }
            }
        }
    }

    private byte PackImpactState(ImpactState info)
    {
        byte compressed = 0;
       
        if (info.IsEnemy)
            compressed += 1;
        if (info.IsHit)
            compressed += 2;
        if (info.HitShield)
            compressed += 4;
        if (info.HitSelf)
            compressed += 8;
        
        { // Pack pitch sign using two bits (positive, negative)
            if (info.Pitch > 0)
                compressed += 16;
            else if (info.Pitch < 0)
                compressed += 32;
        }

        { // Pack yaw sign using two bits (positive, negative)
            if (info.Yaw > 0)
                compressed += 64;
            else if (info.Yaw < 0)
                compressed += 128;
        }

        return compressed;
    }

    private ImpactState UnpackImpactState(byte compressed, int id)
    {
        ImpactState info = new ImpactState();

        if ((compressed & 1) != 0)
            info.IsEnemy = true;
        if ((compressed & 2) != 0)
            info.IsHit = true;
        if ((compressed & 4) != 0)
            info.HitShield = true;
        if ((compressed & 8) != 0)
            info.HitSelf = true;

        { // Unpack pitch sign from two bits
            if ((compressed & 16) != 0)
                info.Pitch = 1f;
            else if ((compressed & 32) != 0)
                info.Pitch = -1f;
        }
        
        { // Unpack yaw sign from two bits
            if ((compressed & 64) != 0)
                info.Yaw = 1f;
            else if ((compressed & 128) != 0)
                info.Yaw = -1f;
        }

        return info;
    }

    internal sealed class ImpactState
    {
        public float Pitch;
        public float Yaw;

        public bool IsEnemy;
        public bool IsHit;
        public bool HitSelf;
        public bool HitShield;

        public ImpactState()
        {
            
        }

        public ImpactState(float pitch, float yaw, bool isEnemy, bool isHit, bool hitSelf, bool hitShield)
        {
            this.Pitch = pitch;
            this.Yaw = yaw;
            this.IsEnemy = isEnemy;
            this.IsHit = isHit;
            this.HitSelf = hitSelf;
            this.HitShield = hitShield;
        }
    }
}
