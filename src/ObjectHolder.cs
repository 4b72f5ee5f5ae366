/*
 * Holds either null or a boxed value type. The constructor and SetValue both throw
 * ArgumentException for any other object. CopyFrom first takes the source's declared type, then
 * takes its value in a way chosen by the source's kind. Clone makes a new holder with the same
 * value and declared type.
 */
using System;
using System.Reflection;

internal sealed class ObjectHolder : CopyableBase
{
	private object value;

	public ObjectHolder(object value)
	{
		// Strings and class instances are rejected here. Only null or a boxed struct, enum or
		// primitive is accepted.
		if (value != null && !(value is ValueType))
		{
			throw new ArgumentException();
		}
		this.value = value;
	}

	public object GetValue()
	{
		return this.value;
	}

	public void SetValue(object value)
	{
		if (value != null && !(value is ValueType))
		{
			throw new ArgumentException();
		}
		this.value = value;
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override object GetBoxedValue()
	{
		return this.GetValue();
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override void SetBoxedValue(object value)
	{
		this.SetValue(value);
	}

	[System.Runtime.CompilerServices.SpecialName]
	public override DataType GetKind()
	{
		return DataType.Object;
	}

	public override CopyableBase CopyFrom(CopyableBase source)
	{
		base.SetDeclaredType(source.GetDeclaredType());
		switch (source.GetKind())
		{
		case DataType.Object:
			// With no current value there is no existing box to fill, so the source value is taken
			// as is.
			if (this.GetValue() != null)
			{
				object obj = ((ObjectHolder)source).GetValue();
				Type type = this.GetValue().GetType();
				// For a struct such as a boxed vector, when the source holds the same type, each
				// field is copied into the box this holder already has, so any other reference to
				// that box sees the new values.
				if (obj != null && !type.IsPrimitive && !type.IsEnum && type.IsAssignableFrom(obj.GetType()))
				{
					// Gets both public and non-public instance fields. The loop copies every field
					// returned, one at a time, from obj.
					FieldInfo[] fields = type.GetFields(BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public | BindingFlags.FlattenHierarchy | BindingFlags.GetField | BindingFlags.SetField);
					FieldInfo[] array = fields;
					for (int i = 0; i < array.Length; i++)
					{
						FieldInfo fieldInfo = array[i];
						fieldInfo.SetValue(this.GetValue(), fieldInfo.GetValue(obj));
					}
				}
				else
				{
					// Primitives, enums, null sources and mismatched types replace the held value
					// outright.
					this.SetValue(obj);
				}
			}
			else
			{
				this.SetValue(((ObjectHolder)source).GetValue());
			}
			break;
		case DataType.Enum:
			// Enum sources supply their value through GetEnumValue rather than GetBoxedValue.
			this.SetValue(((EnumDataItem)source).GetEnumValue());
			break;
		default:
			this.SetValue(source.GetBoxedValue());
			break;
		}
		return this;
	}

	public override CopyableBase Clone()
	{
		ObjectHolder copy = new ObjectHolder(this.value);
		copy.SetDeclaredType(this.GetDeclaredType());
		return copy;
	}
}
