using System;

internal static class TypeCache
{
    public static readonly Type uzy = typeof(object);

    public static readonly Type vaa = typeof(ValueType);

    public static readonly Type vab = typeof(Enum);

    public static bool vac(Type type)
    {
        return type.IsClass || type.IsInterface;
    }
}
