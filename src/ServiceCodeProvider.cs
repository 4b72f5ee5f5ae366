/// <summary>
/// Type wrapping whose Code is the fixed value 10.
/// </summary>
internal sealed class ServiceCodeProvider : TypeWrapping
{
	public ServiceCodeProvider()
	{
	}

	protected override int Code()
	{
		return 10;
	}
}
