using System;

internal static class ArrayTypeUtils
{
	public static Type GetBaseElementType(Type type)
	{
		if (type.IsByRef || type.IsArray || type.IsPointer)
		{
			return ArrayTypeUtils.GetBaseElementType(type.GetElementType());
		}
		return type;
	}

	public static Type StripElementType(Type type)
	{
		if (type.HasElementType && !type.IsArray)
		{
			type = type.GetElementType();
		}
		return type;
	}

	public static bf<cck> GetTypeModifiers(Type source)
	{
		bf<cck> result = new bf<cck>();
		Type type = source;
		while (true)
		{
			if (type.IsArray)
			{
				bf<cck> list = result;
				cck item = new cck();
				item.aeeg = yt.Array;
				item.aeeh = type.GetArrayRank();
				list.ddz(item);
			}
			else if (type.IsByRef)
			{
				bf<cck> list2 = result;
				cck item = new cck();
				item.aeeg = yt.ByRef;
				list2.ddz(item);
			}
			else
			{
				if (!type.IsPointer)
				{
					break;
				}
				bf<cck> list3 = result;
				cck item = new cck();
				item.aeeg = yt.Pointer;
				list3.ddz(item);
			}
			type = type.GetElementType();
		}
		return result;
	}

	public static bf<cck> ParseModifiers(string typeName)
	{
		string text = typeName;
		bf<cck> result = new bf<cck>();
		while (true)
		{
			if (text.EndsWith(StringResolver.ResolveString(1518574452), StringComparison.Ordinal))
			{
				bf<cck> list = result;
				cck item = new cck();
				item.aeeg = yt.ByRef;
				list.ddz(item);
				text = text.Substring(0, text.Length - 1);
			}
			else if (text.EndsWith(StringResolver.ResolveString(1518574460), StringComparison.Ordinal))
			{
				bf<cck> list2 = result;
				cck item = new cck();
				item.aeeg = yt.Pointer;
				list2.ddz(item);
				text = text.Substring(0, text.Length - 1);
			}
			else
			{
				break;
			}
		}
		return result;
	}

	public static Type ApplyModifiers(Type source, bf<cck> modifiers)
	{
		Type type = source;
		while (modifiers.Count > 0)
		{
			cck modifier = modifiers.ddy();
			if (modifier.aeeg == yt.Array)
			{
				if (modifier.aeeh == 1)
				{
					type = type.MakeArrayType();
				}
				else
				{
					type = type.MakeArrayType(modifier.aeeh);
				}
			}
			else if (modifier.aeeg == yt.ByRef)
			{
				type = type.MakeByRefType();
			}
			else if (modifier.aeeg == yt.Pointer)
			{
				type = type.MakePointerType();
			}
		}
		return type;
	}
}
