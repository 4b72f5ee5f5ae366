/// <summary>
/// Holds a flag and a label fixed at construction, since both setters are private.
/// </summary>
internal sealed class StatusInfo
{
	private bool _flag;
	private string _label;

	public StatusInfo(bool flag, string label)
	{
		SetFlag(flag);
		SetLabel(label);
	}

	public bool GetFlag()
	{
		return this._flag;
	}

	private void SetFlag(bool flag)
	{
		this._flag = flag;
	}

	public string GetLabel()
	{
		return this._label;
	}

	private void SetLabel(string label)
	{
		this._label = label;
	}
}
