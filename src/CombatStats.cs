/// <summary>
/// Holds twelve unsigned integer values that are fixed once an instance is built. Values come
/// either from twelve constructor arguments, taken in order, or from another instance through its
/// public getters, so a copy matches its source field for field. Each value is read through its own
/// public getter. The matching setters are private and only the constructors call them, so no
/// caller can change an instance after construction.
/// </summary>
internal sealed class CombatStats
{
	private uint valueOne;

	private uint valueTwo;

	private uint valueThree;

	private uint valueFour;

	private uint valueFive;

	private uint valueSix;

	private uint valueSeven;

	private uint valueEight;

	private uint valueNine;

	private uint valueTen;

	private uint valueEleven;

	private uint valueTwelve;

	/// <summary>
	/// Each argument goes to the field in the same position, one to valueOne through twelve to
	/// valueTwelve; none is checked, so zero and uint.MaxValue are stored as given.
	/// </summary>
	public CombatStats(uint one, uint two, uint three, uint four, uint five, uint six, uint seven, uint eight, uint nine, uint ten, uint eleven, uint twelve)
	{
		SetValueOne(one);
		SetValueTwo(two);
		SetValueThree(three);
		SetValueFour(four);
		SetValueFive(five);
		SetValueSix(six);
		SetValueSeven(seven);
		SetValueEight(eight);
		SetValueNine(nine);
		SetValueTen(ten);
		SetValueEleven(eleven);
		SetValueTwelve(twelve);
	}

	/// <summary>
	/// other must not be null, because the first getter call on it would throw
	/// NullReferenceException. Every field is a plain uint, so the copy shares no state with its
	/// source.
	/// </summary>
	public CombatStats(CombatStats other)
	{
		SetValueOne(other.GetValueOne());
		SetValueTwo(other.GetValueTwo());
		SetValueThree(other.GetValueThree());
		SetValueFour(other.GetValueFour());
		SetValueFive(other.GetValueFive());
		SetValueSix(other.GetValueSix());
		SetValueSeven(other.GetValueSeven());
		SetValueEight(other.GetValueEight());
		SetValueNine(other.GetValueNine());
		SetValueTen(other.GetValueTen());
		SetValueEleven(other.GetValueEleven());
		SetValueTwelve(other.GetValueTwelve());
	}

	public uint GetValueOne()
	{
		return valueOne;
	}

	/// <summary>
	/// Private, like the other eleven setters: only the two constructors write the fields.
	/// </summary>
	private void SetValueOne(uint value)
	{
		valueOne = value;
	}

	public uint GetValueTwo()
	{
		return valueTwo;
	}

	private void SetValueTwo(uint value)
	{
		valueTwo = value;
	}

	public uint GetValueThree()
	{
		return valueThree;
	}

	private void SetValueThree(uint value)
	{
		valueThree = value;
	}

	public uint GetValueFour()
	{
		return valueFour;
	}

	private void SetValueFour(uint value)
	{
		valueFour = value;
	}

	public uint GetValueFive()
	{
		return valueFive;
	}

	private void SetValueFive(uint value)
	{
		valueFive = value;
	}

	public uint GetValueSix()
	{
		return valueSix;
	}

	private void SetValueSix(uint value)
	{
		valueSix = value;
	}

	public uint GetValueSeven()
	{
		return valueSeven;
	}

	private void SetValueSeven(uint value)
	{
		valueSeven = value;
	}

	public uint GetValueEight()
	{
		return valueEight;
	}

	private void SetValueEight(uint value)
	{
		valueEight = value;
	}

	public uint GetValueNine()
	{
		return valueNine;
	}

	private void SetValueNine(uint value)
	{
		valueNine = value;
	}

	public uint GetValueTen()
	{
		return valueTen;
	}

	private void SetValueTen(uint value)
	{
		valueTen = value;
	}

	public uint GetValueEleven()
	{
		return valueEleven;
	}

	private void SetValueEleven(uint value)
	{
		valueEleven = value;
	}

	public uint GetValueTwelve()
	{
		return valueTwelve;
	}

	private void SetValueTwelve(uint value)
	{
		valueTwelve = value;
	}
}
