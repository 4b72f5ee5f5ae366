/*
 * Packs three machine snapshots, each a position, a rotation and a state, followed by a frame
 * index, elapsed time and energy, into a fixed binary layout and reads it back. Serialize
 * compresses each vector and quaternion through DataCompressor into three components and narrows
 * each state to a signed byte. Deserialize reads those components as Int16 and decompresses them
 * with the same compression types. Both methods must keep the exact field order, or every field
 * after the first difference is misread. With 16-bit components a message is 3 × 13 + 12 = 51
 * bytes.
 */
using System;
using System.IO;
using UnityEngine;

sealed class MachineStateData : SerializableBase
{

    public Int32 frameIndex;

    public Single elapsed;
    public Single energy;

    /// <summary>
    /// Each array must hold exactly three entries. Both methods index 0 to 2 directly, so a shorter
    /// replacement array throws IndexOutOfRangeException.
    /// </summary>
    public Vector3[] positions = new Vector3[3];
    public Quaternion[] rotations = new Quaternion[3];
    public Int32[] states = new Int32[3];

    public MachineStateData(byte[] bytes) : base(bytes)
    {
    }

    override public Byte[] Serialize()
    {
        using (MemoryStream stream = new MemoryStream())
        {
            using (BinaryWriter writer = new BinaryWriter(stream))
            {
                var position = DataCompressor.CompressVector3(positions[0], DataCompressor.CompressionType.MachinePosition);
                writer.Write(position.x);
                writer.Write(position.y);
                writer.Write(position.z);
                var rotation = DataCompressor.CompressQuaternion(rotations[0], DataCompressor.CompressionType.MachineRotation);
                writer.Write(rotation.x);
                writer.Write(rotation.y);
                writer.Write(rotation.z);
                // The cast keeps only the low 8 bits. A state of 200 is written as -56 and read
                // back as -56, so states must stay within -128..127.
                writer.Write((sbyte)states[0]);

                position = DataCompressor.CompressVector3(positions[1], DataCompressor.CompressionType.MachinePosition);
                writer.Write(position.x);
                writer.Write(position.y);
                writer.Write(position.z);
                rotation = DataCompressor.CompressQuaternion(rotations[1], DataCompressor.CompressionType.MachineRotation);
                writer.Write(rotation.x);
                writer.Write(rotation.y);
                writer.Write(rotation.z);
                writer.Write((sbyte)states[1]);

                position = DataCompressor.CompressVector3(positions[2], DataCompressor.CompressionType.MachinePosition);
                writer.Write(position.x);
                writer.Write(position.y);
                writer.Write(position.z);
                rotation = DataCompressor.CompressQuaternion(rotations[2], DataCompressor.CompressionType.MachineRotation);
                writer.Write(rotation.x);
                writer.Write(rotation.y);
                writer.Write(rotation.z);
                writer.Write((sbyte)states[2]);

                // These trailing fields are written uncompressed, 4 bytes each.
                writer.Write(frameIndex);
                writer.Write(elapsed);
                writer.Write(energy);

                return stream.ToArray();
            }
        }
    }

    public override void Deserialize(byte[] byte4Message)
    {
        using (MemoryStream stream = new MemoryStream(byte4Message))
        {
            using (System.IO.BinaryReader reader = new System.IO.BinaryReader(stream))
            {
                // The same compressed position and rotation objects are reused for all three
                // snapshots. Every component is assigned before each decompress, so nothing
                // carries over between snapshots.
                DataCompressor.V3Compressed position = new DataCompressor.V3Compressed();
                position.x = reader.ReadInt16();
                position.y = reader.ReadInt16();
                position.z = reader.ReadInt16();
                positions[0] = DataCompressor.DecompressVector3(position, DataCompressor.CompressionType.MachinePosition);
                DataCompressor.Q3Compressed rotation = new DataCompressor.Q3Compressed();
                rotation.x = reader.ReadInt16();
                rotation.y = reader.ReadInt16();
                rotation.z = reader.ReadInt16();
                rotations[0] = DataCompressor.DecompressQuaternion(rotation, DataCompressor.CompressionType.MachineRotation);
                // ReadSByte is sign-extended into the Int32 state, mirroring the writer's
                // narrowing cast.
                states[0] = reader.ReadSByte();

                position.x = reader.ReadInt16();
                position.y = reader.ReadInt16();
                position.z = reader.ReadInt16();
                positions[1] = DataCompressor.DecompressVector3(position, DataCompressor.CompressionType.MachinePosition);
                rotation.x = reader.ReadInt16();
                rotation.y = reader.ReadInt16();
                rotation.z = reader.ReadInt16();
                rotations[1] = DataCompressor.DecompressQuaternion(rotation, DataCompressor.CompressionType.MachineRotation);
                states[1] = reader.ReadSByte();

                position.x = reader.ReadInt16();
                position.y = reader.ReadInt16();
                position.z = reader.ReadInt16();
                positions[2] = DataCompressor.DecompressVector3(position, DataCompressor.CompressionType.MachinePosition);
                rotation.x = reader.ReadInt16();
                rotation.y = reader.ReadInt16();
                rotation.z = reader.ReadInt16();
                rotations[2] = DataCompressor.DecompressQuaternion(rotation, DataCompressor.CompressionType.MachineRotation);
                states[2] = reader.ReadSByte();

                // A buffer shorter than the layout makes BinaryReader throw EndOfStreamException
                // partway through, after the earlier fields have already been overwritten.
                frameIndex = reader.ReadInt32();
                elapsed = reader.ReadSingle();
                energy = reader.ReadSingle();
            }
        }
    }
}
