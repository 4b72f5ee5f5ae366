using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using ExitGames.Client.Photon;

internal sealed class LoadWeaponStatsRequest : QuitOnFailureRequest<IDictionary<int, WeaponStatsData>>, WeaponStatsRequest
{
    public LoadWeaponStatsRequest() : base(StringResolver.ResolveString(1518578298), StringResolver.ResolveString(1518508796), 3)
    {
    }

    protected override byte GetOperationCode()
    {
        return 31;
    }

    protected override IDictionary<int, WeaponStatsData> ParseResponse(OperationResponse response)
    {
        if (GameCache.weaponStats != null)
        {
            return GameCache.weaponStats;
        }
        Dictionary<int, WeaponStatsData> stats = new Dictionary<int, WeaponStatsData>();
        IDictionary entries = (IDictionary)response.Parameters[(byte)1];
        foreach (DictionaryEntry entry in entries)
        {
            stats[Convert.ToInt32(entry.Key)] = Parse((IDictionary)entry.Value);
        }
        GameCache.weaponStats = stats;
        return stats;
    }

    private static WeaponStatsData Parse(IDictionary values)
    {
        WeaponStatsData data = new WeaponStatsData();
        FieldInfo[] fields = typeof(WeaponStatsData).GetFields(BindingFlags.Public | BindingFlags.Instance);
        for (int i = 0; i < fields.Length; i++)
        {
            FieldInfo field = fields[i];
            if (!values.Contains(field.Name))
            {
                continue;
            }
            object value = values[field.Name];
            if (field.FieldType == typeof(float[]))
            {
                IList list = (IList)value;
                float[] array = new float[list.Count];
                for (int j = 0; j < list.Count; j++)
                {
                    array[j] = Convert.ToSingle(list[j]);
                }
                field.SetValue(data, array);
            }
            else
            {
                field.SetValue(data, Convert.ChangeType(value, field.FieldType));
            }
        }
        return data;
    }
}
