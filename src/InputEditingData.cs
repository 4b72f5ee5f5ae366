/*
 * Same layout as the character input store, but for EditingInputAxis: one float per enum member,
 * addressed by the member's integer value.
 */
using System;

public sealed class InputEditingData
{
	public float[] data = new float[Enum.GetValues(typeof(EditingInputAxis)).Length];

    public InputEditingData()
    {
    }

    public void Reset()
    {
        Array.Clear(data, 0, data.Length);
    }

    public void Set(EditingInputAxis type, float input)
    {
        data[(int)type] = input;
    }

    public float this[EditingInputAxis axisType]
    {
        get { return data[(int) axisType]; }
        set { data[(int) axisType] = value; }
    }
}
