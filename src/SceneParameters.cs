/*
 * Bundle of scene parameter names, values and extra objects, set once in the constructor through
 * private setters.
 */
using System.Collections.Generic;

internal sealed class SceneParameters
{
	private string[] _names;

	private string[] _values;

	private Dictionary<string, object> _extras;

	public SceneParameters(string[] names, string[] values, Dictionary<string, object> extras)
	{
		// The arrays and dictionary are stored as given and returned as the same references, so
		// later changes by a caller show up here.
		SetNames(names);
		SetValues(values);
		SetExtras(extras);
	}

	public string[] GetNames()
	{
		return _names;
	}

	private void SetNames(string[] names)
	{
		_names = names;
	}

	public string[] GetValues()
	{
		return _values;
	}

	private void SetValues(string[] values)
	{
		_values = values;
	}

	public Dictionary<string, object> GetExtras()
	{
		return _extras;
	}

	private void SetExtras(Dictionary<string, object> extras)
	{
		_extras = extras;
	}
}
