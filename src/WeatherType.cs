/// <summary>
/// Weather kinds: none is 0 and snow is 1.
/// </summary>
public enum WeatherType
{
	none,
	snow
}
