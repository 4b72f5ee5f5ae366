using System;

internal static class TypeCache
{
    public static readonly Type ObjectType = typeof(object);

    public static readonly Type ValueTypeType = typeof(ValueType);

    public static readonly Type EnumType = typeof(Enum);

    public static bool IsClassOrInterface(Type type)
    {
        return type.IsClass || type.IsInterface;
    }
}
