/*
 * Holds one float per CharacterInputAxis member, indexed by casting the axis to int, so the enum's
 * values must run from zero without gaps; Reset zeroes every slot.
 */
using System;

public sealed class InputCharacterData
{
	public float[] data = new float[Enum.GetValues(typeof(CharacterInputAxis)).Length];
	
	public InputCharacterData()
	{
	}	
	
	public void Reset()
	{
		Array.Clear(data, 0, data.Length);
	}

	public void Set(CharacterInputAxis type, float input)
	{
		data[(int) type] = input;
	}

	public float this[CharacterInputAxis axisType]
	{
		get {return data[(int) axisType];}
		set {data[(int) axisType] = value;}
	}
}
