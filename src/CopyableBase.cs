using System;

internal abstract class CopyableBase
{
    private Type _declaredType;

    public Type GetDeclaredType()
    {
        return _declaredType;
    }

    public void SetDeclaredType(Type declaredType)
    {
        _declaredType = declaredType;
    }

    public abstract object GetBoxedValue();

    public abstract void SetBoxedValue(object value);

    public abstract DataType GetKind();

    public abstract CopyableBase CopyFrom(CopyableBase source);

    public abstract CopyableBase Clone();

    public virtual bool IsReadOnly()
    {
        return false;
    }
}
