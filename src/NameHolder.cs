/// <summary>
/// Value type wrapping one string in its public text field.
/// </summary>
internal struct NameHolder
{
  public string text;

  public NameHolder(string text)
  {
    this.text = text;
  }
}
