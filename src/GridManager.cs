using UnityEngine;

/// <summary>
/// The isometric farm grid of the game scene. Tiles are diamonds gridCellWidth wide and
/// gridCellHeight high; one step in x moves half a tile right and down on screen, one step in y
/// half a tile left and down, so cells with larger x and y are drawn nearer the viewer.
/// map_to_screen(x, y) is the front (lowest) corner of tile (x, y), and the tile covers the map
/// coordinates x-1..x and y-1..y above that corner. For example, with the default values cell
/// (84, 42) lies at world (3093, -4786).
/// </summary>
public class GridManager : MonoBehaviour
{
	public static GridManager instance;

	/// <summary>
	/// Tiles along x; the grid controllers index 85 by 71 cells.
	/// </summary>
	public int numOfRows = 85;

	/// <summary>
	/// Tiles along y.
	/// </summary>
	public int numOfColumns = 71;

	public float gridCellWidth = 128f;
	public float gridCellHeight = 64f;

	/// <summary>
	/// World position of grid point (0, 0), the top corner of the grid.
	/// </summary>
	private Vector2 gridOrigin_ = new Vector2(405f, -754f);

	/// <summary>
	/// True where an object covers the tile, as the grid controller reports it.
	/// </summary>
	private bool[,] occupiedTiles_;

	void Awake()
	{
		instance = this;
		occupiedTiles_ = new bool[numOfRows, numOfColumns];
	}

	public Vector2 map_to_screen(int x, int y)
	{
		float screenX = gridOrigin_.x + (x - y) * (gridCellWidth / 2f);
		float screenY = gridOrigin_.y - (x + y) * (gridCellHeight / 2f);
		return new Vector2(screenX, screenY);
	}

	/// <summary>
	/// The inverse of map_to_screen, without rounding: a world point inside tile (x, y) gives map
	/// coordinates between x-1 and x, and between y-1 and y.
	/// </summary>
	public Vector2 screen_to_map(float x, float y)
	{
		float xMinusY = (x - gridOrigin_.x) / (gridCellWidth / 2f);
		float xPlusY = (gridOrigin_.y - y) / (gridCellHeight / 2f);
		return new Vector2((xPlusY + xMinusY) / 2f, (xPlusY - xMinusY) / 2f);
	}

	/// <summary>
	/// The grid point whose corner is nearest to the world position, so an object placed at
	/// map_to_screen(x, y) gives back (x, y).
	/// </summary>
	public GridPoint GetGridPosition(Vector2 position)
	{
		Vector2 mapPoint = screen_to_map(position.x, position.y);
		return new GridPoint(Mathf.RoundToInt(mapPoint.x), Mathf.RoundToInt(mapPoint.y));
	}

	public void SetTileStatus(int i, int j, bool isOccupied)
	{
		occupiedTiles_[i, j] = isOccupied;
	}
}
