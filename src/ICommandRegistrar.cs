using System;

internal interface ICommandRegistrar
{
    void __n7eef728f6e51cfc64743e88e(Action<Action<IInputParametersProvider>, Type> binder);
}
