/// <summary>
/// A cell of the farm grid: x is the row and y the column. It is a plain value, so a copy never
/// changes the original and the default value is (0, 0). Callers use (-1, -1) for "no cell".
/// </summary>
public struct GridPoint
{
	public int x;
	public int y;

	public GridPoint(int x, int y)
	{
		this.x = x;
		this.y = y;
	}
}
