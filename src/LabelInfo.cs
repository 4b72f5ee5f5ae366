internal struct LabelInfo
{
	public string Text;

	public bool Highlighted;

	public LabelInfo(string text, bool highlighted)
	{
		this.Text = text;
		this.Highlighted = highlighted;
	}
}
