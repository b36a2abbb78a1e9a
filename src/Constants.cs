/// <summary>
/// Markers in a box's type code: "2i" iced, "2m" masked ("2mm" twice), "2l" locked.
/// </summary>
public class Constants
{
	public const char ICE = 'i';
	public const char MASK = 'm';
	public const char LOCK = 'l';
}
