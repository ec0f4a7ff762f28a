/// <summary>
/// Defines three power kinds as enum values: chance, time and clear.
/// </summary>
public enum Power
{
	chance,
	time,
	clear
}
