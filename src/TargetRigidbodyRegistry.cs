/*
 * Stores rigidbodies under a target type and an integer key. The inner table for a type is created
 * on its first SetRigidbody, and later sets replace the entry.
 */
using System.Collections.Generic;
using UnityEngine;

internal sealed class TargetRigidbodyRegistry
{
	private readonly Dictionary<TargetType, Dictionary<int, Rigidbody>> _targetsP = new Dictionary<TargetType, Dictionary<int, Rigidbody>>(new TargetTypeComparer());

	public void SetRigidbody(TargetType _type, int _key, Rigidbody _rb)
	{
		if (!_targetsP.ContainsKey(_type))
		{
			_targetsP[_type] = new Dictionary<int, Rigidbody>();
		}
		_targetsP[_type][_key] = _rb;
	}

	public void RemoveRigidbody(TargetType _type, int _key)
	{
		// Remove and Get index the outer table directly, so a type that was never set throws
		// KeyNotFoundException.
		_targetsP[_type].Remove(_key);
	}

	public Rigidbody GetRigidbody(TargetType _type, int _key)
	{
		return _targetsP[_type][_key];
	}
}
