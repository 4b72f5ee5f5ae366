/*
 * Picks a CopyableBase wrapper for a value from its declared type, or from the value's runtime
 * type when no type is given. Checks run in a fixed order and the first match wins. Most results
 * then receive the value through SetBoxedValue, while enums and other value types are wrapped
 * around the value directly.
 */
using System;
using System.Runtime.Serialization;

internal static class WrapperFactory
{
	/// <summary>
	/// True for the type itself or a subclass; for sealed primitives such as int this means an
	/// exact match.
	/// </summary>
	private static bool IsOrDerivesFrom<T>(Type type)
	{
		Type target = typeof(T);
		if (type != target)
		{
			return type.IsSubclassOf(target);
		}
		return true;
	}

	public static CopyableBase CreateWrapper(object value, Type type)
	{
		// An existing wrapper is returned as it is; a null type with a null value yields an empty
		// EnumDataItem.
		CopyableBase wrapper = value as CopyableBase;
		if (wrapper != null)
		{
			return wrapper;
		}
		if (type == null)
		{
			if (value != null)
			{
				type = value.GetType();
			}
			else
			{
				EnumDataItem empty = new EnumDataItem();
				return empty;
			}
		}
		type = ArrayTypeUtils.StripElementType(type);
		if (type == TypeCache.ObjectType)
		{
			wrapper = new EnumDataItem();
			if (value != null && value.GetType() != TypeCache.ObjectType)
			{
				((EnumDataItem)wrapper).SetDeclaredType(value.GetType());
			}
		}
		else if (IsOrDerivesFrom<Array>(type))
		{
			wrapper = new ArrayNode();
		}
		else if (IsOrDerivesFrom<string>(type))
		{
			wrapper = new StringValueData();
		}
		else if (IsOrDerivesFrom<IntPtr>(type))
		{
			wrapper = new PointerValue();
		}
		else if (IsOrDerivesFrom<UIntPtr>(type))
		{
			wrapper = new DoubleValue();
		}
		else if (IsOrDerivesFrom<ulong>(type))
		{
			wrapper = new UInt64Value();
		}
		else if (IsOrDerivesFrom<uint>(type))
		{
			wrapper = new UIntValue();
		}
		else if (IsOrDerivesFrom<ushort>(type))
		{
			wrapper = new FloatDataItem();
		}
		else if (IsOrDerivesFrom<long>(type))
		{
			wrapper = new LongNode();
		}
		else if (IsOrDerivesFrom<int>(type))
		{
			wrapper = new IntNode();
		}
		else if (IsOrDerivesFrom<short>(type))
		{
			wrapper = new ShortDataItem();
		}
		else if (IsOrDerivesFrom<byte>(type))
		{
			wrapper = new ByteNode();
		}
		else if (IsOrDerivesFrom<sbyte>(type))
		{
			wrapper = new SByteDataItem();
		}
		else if (IsOrDerivesFrom<double>(type))
		{
			wrapper = new NumericValue();
		}
		else if (IsOrDerivesFrom<float>(type))
		{
			wrapper = new CharDataItem();
		}
		else if (IsOrDerivesFrom<bool>(type))
		{
			wrapper = new BoolNode();
		}
		else if (IsOrDerivesFrom<char>(type))
		{
			wrapper = new CharDataValue();
		}
		else if (TypeCache.IsClassOrInterface(type))
		{
			EnumDataItem enumItem = new EnumDataItem();
			enumItem.SetDeclaredType(type);
			wrapper = enumItem;
		}
		else
		{
			if (IsOrDerivesFrom<Enum>(type))
			{
				Enum @enum;
				// A null value becomes the enum's default, zero; otherwise Enum.ToObject converts
				// the value, e.g. 2 to the member with value 2. This branch returns early and
				// skips SetBoxedValue.
				if (value == null)
				{
					@enum = (Enum)Activator.CreateInstance(type);
				}
				else if (type == TypeCache.EnumType && value is Enum)
				{
					@enum = (Enum)value;
				}
				else
				{
					@enum = (Enum)Enum.ToObject(type, value);
				}
				wrapper = new DoubleDataItem(@enum);
				return wrapper;
			}
			if (IsOrDerivesFrom<ValueType>(type))
			{
				if (value == null)
				{
					object obj;
					if (type == TypeCache.ValueTypeType)
					{
						obj = FormatterServices.GetSafeUninitializedObject(TypeCache.ValueTypeType);
					}
					else
					{
						obj = Activator.CreateInstance(type);
					}
					wrapper = new ObjectHolder(obj);
				}
				else
				{
					// If Convert.ChangeType throws, the exception is swallowed and the original
					// value is wrapped unchanged.
					if (value.GetType() != type)
					{
						try
						{
							value = Convert.ChangeType(value, type);
						}
						catch
						{
						}
					}
					wrapper = new ObjectHolder(value);
				}
				return wrapper;
			}
			wrapper = new EnumDataItem();
		}
		// A null value leaves the wrapper with its default content.
		if (value != null)
		{
			wrapper.SetBoxedValue(value);
		}
		return wrapper;
	}
}
