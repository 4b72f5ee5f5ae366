/*
 * Carries a map of integer changes and a full-update flag, and turns both into and out of a flat
 * binary form. Serialize writes an int32 count, then each key and value as int32s, then one
 * boolean byte. With BinaryWriter's little-endian format, the map {5:7} with the flag set takes 4
 * + 8 + 1 = 13 bytes. Deserialize reads the same order back into a new dictionary.
 */
using System.Collections.Generic;
using System.IO;

internal sealed class IWorldUpdateRequest : SerializableBase
{
    private IDictionary<int, int> _changes;
    private bool _isFullUpdate;

    public IWorldUpdateRequest(IDictionary<int, int> changes, bool isFullUpdate)
    {
        SetChanges(changes);
        SetFullUpdate(isFullUpdate);
    }

    public IWorldUpdateRequest(byte[] data) : base(data)
    {
    }

    public IDictionary<int, int> GetChanges()
    {
        return _changes;
    }

    private void SetChanges(IDictionary<int, int> changes)
    {
        _changes = changes;
    }

    public bool IsFullUpdate()
    {
        return _isFullUpdate;
    }

    private void SetFullUpdate(bool isFullUpdate)
    {
        _isFullUpdate = isFullUpdate;
    }

    public override byte[] Serialize()
    {
        using (MemoryStream stream = new MemoryStream())
        using (BinaryWriter writer = new BinaryWriter(stream))
        {
            IDictionary<int, int> changes = GetChanges();
            // Throws if the changes map is null, since Count is read directly.
            writer.Write(changes.Count);
            foreach (KeyValuePair<int, int> change in changes)
            {
                writer.Write(change.Key);
                writer.Write(change.Value);
            }
            writer.Write(IsFullUpdate());
            return stream.ToArray();
        }
    }

    public override void Deserialize(byte[] data)
    {
        // A fresh dictionary is built before reading, so nothing from an earlier state survives. A
        // repeated key in the data is written through the indexer, so the last value wins.
        SetChanges(new Dictionary<int, int>());
        using (MemoryStream stream = new MemoryStream(data))
        using (BinaryReader reader = new BinaryReader(stream))
        {
            int count = reader.ReadInt32();
            for (int i = 0; i < count; i++)
            {
                int key = reader.ReadInt32();
                int value = reader.ReadInt32();
                GetChanges()[key] = value;
            }
            SetFullUpdate(reader.ReadBoolean());
        }
    }
}
