/*
 * Reflection helpers that peel array, by-ref and pointer layers off a Type and build them back up.
 * GetTypeModifiers and ParseModifiers push layers outermost first, which leaves the innermost
 * layer on top of the stack. ApplyModifiers pops that stack onto a base type innermost first,
 * which restores the original nesting. For int[]&, the stack holds ByRef then Array,
 * GetBaseElementType gives int, and ApplyModifiers builds int[] and then int[]&.
 */
using System;
using System.Collections.Generic;

internal static class ArrayTypeUtils
{
	/// <summary>
	/// Recurses until no element type remains, so a by-ref to an array of int pointers reduces to
	/// plain int.
	/// </summary>
	public static Type GetBaseElementType(Type type)
	{
		if (type.IsByRef || type.IsArray || type.IsPointer)
		{
			return ArrayTypeUtils.GetBaseElementType(type.GetElementType());
		}
		return type;
	}

	/// <summary>
	/// Strips at most one by-ref or pointer layer and returns arrays unchanged.
	/// </summary>
	public static Type StripElementType(Type type)
	{
		if (type.HasElementType && !type.IsArray)
		{
			type = type.GetElementType();
		}
		return type;
	}

	public static Stack<ObjectSlot> GetTypeModifiers(Type source)
	{
		Stack<ObjectSlot> result = new Stack<ObjectSlot>();
		Type type = source;
		while (true)
		{
			if (type.IsArray)
			{
				Stack<ObjectSlot> list = result;
				ObjectSlot item = new ObjectSlot();
				item.Item = yt.Array;
				// Index carries the rank, so a multi-dimensional array is rebuilt with the same
				// number of dimensions.
				item.Index = type.GetArrayRank();
				list.Push(item);
			}
			else if (type.IsByRef)
			{
				Stack<ObjectSlot> list2 = result;
				ObjectSlot item = new ObjectSlot();
				item.Item = yt.ByRef;
				list2.Push(item);
			}
			else
			{
				if (!type.IsPointer)
				{
					break;
				}
				Stack<ObjectSlot> list3 = result;
				ObjectSlot item = new ObjectSlot();
				item.Item = yt.Pointer;
				list3.Push(item);
			}
			type = type.GetElementType();
		}
		return result;
	}

	/// <summary>
	/// Works from the end of the name, dropping one character for each matched suffix, and stops at
	/// the first ending that matches neither suffix.
	/// </summary>
	public static Stack<ObjectSlot> ParseModifiers(string typeName)
	{
		string text = typeName;
		Stack<ObjectSlot> result = new Stack<ObjectSlot>();
		while (true)
		{
			if (text.EndsWith(StringResolver.ResolveString(1518574452), StringComparison.Ordinal))
			{
				Stack<ObjectSlot> list = result;
				ObjectSlot item = new ObjectSlot();
				item.Item = yt.ByRef;
				list.Push(item);
				text = text.Substring(0, text.Length - 1);
			}
			else if (text.EndsWith(StringResolver.ResolveString(1518574460), StringComparison.Ordinal))
			{
				Stack<ObjectSlot> list2 = result;
				ObjectSlot item = new ObjectSlot();
				item.Item = yt.Pointer;
				list2.Push(item);
				text = text.Substring(0, text.Length - 1);
			}
			else
			{
				break;
			}
		}
		return result;
	}

	public static Type ApplyModifiers(Type source, Stack<ObjectSlot> modifiers)
	{
		Type type = source;
		// Pops until empty, so the caller's stack is consumed by this call.
		while (modifiers.Count > 0)
		{
			ObjectSlot modifier = modifiers.Pop();
			if (modifier.Item == yt.Array)
			{
				// Rank 1 uses the parameterless overload, which gives the ordinary zero-based
				// vector type; MakeArrayType(1) would give a separate rank-1 multi-dimensional
				// type.
				if (modifier.Index == 1)
				{
					type = type.MakeArrayType();
				}
				else
				{
					type = type.MakeArrayType(modifier.Index);
				}
			}
			else if (modifier.Item == yt.ByRef)
			{
				type = type.MakeByRefType();
			}
			else if (modifier.Item == yt.Pointer)
			{
				type = type.MakePointerType();
			}
		}
		return type;
	}
}
