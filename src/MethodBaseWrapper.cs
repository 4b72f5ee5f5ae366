/*
 * Wraps a reflection MethodBase as a copyable value of kind MethodBase, and exposes it both boxed
 * and as a native function pointer.
 */
using System;
using System.Reflection;

internal sealed class MethodBaseWrapper : CopyableBase
{
	private MethodBase m_method;

	public MethodBase GetMethodBase()
	{
		return m_method;
	}

	public void SetMethodBase(MethodBase _method)
	{
		m_method = _method;
	}

	public IntPtr GetFunctionPointer()
	{
		return GetMethodBase().MethodHandle.GetFunctionPointer();
	}

	public override object GetBoxedValue()
	{
		return GetMethodBase();
	}

	public override void SetBoxedValue(object _instance)
	{
		SetMethodBase((MethodBase)_instance);
	}

	public override DataType GetKind()
	{
		return DataType.MethodBase;
	}

	public override CopyableBase CopyFrom(CopyableBase _source)
	{
		// The declared type is copied before the kind check, so a source of another kind has
		// already changed it when the exception is thrown.
		SetDeclaredType(_source.GetDeclaredType());
		DataType kind = _source.GetKind();
		if (kind == DataType.MethodBase)
		{
			SetMethodBase(((MethodBaseWrapper)_source).GetMethodBase());
		}
		else
		{
			throw new ArgumentOutOfRangeException();
		}
		return this;
	}

	public override CopyableBase Clone()
	{
		MethodBaseWrapper methodBaseWrapper = new MethodBaseWrapper();
		// The clone shares the same MethodBase reference as the original.
		methodBaseWrapper.SetMethodBase(m_method);
		methodBaseWrapper.SetDeclaredType(GetDeclaredType());
		return methodBaseWrapper;
	}
}
