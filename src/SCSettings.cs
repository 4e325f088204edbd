/*
 * Game-specific helpers for grid points, screen positions and sprites. They answer whether a grid
 * point lies inside the playable bounds, in a border band or on the road path, and convert between
 * screen positions and grid points through `GridManager.instance`. Other helpers pick an image
 * index from a percentage and test whether a screen position falls on a transparent pixel of a
 * sprite. Bounds checks read the current user's level from `SCGameState`.
 */
using UnityEngine;

public class SCSettings  {
    /// <summary>
    /// Buckets a 0–100 percentage into a 1-based image number. For example, totalCount 5 gives a
    /// gap of 100/4 = 25, so a percent of 60 gives floor(2.4) = 2 and the method returns 3; a
    /// totalCount of 0 or 1 always returns 1.
    /// </summary>
    public static int getImageNumberForPercentAndTotalCount(int totalCount, float percent) {
        int result = 0;
        if (totalCount > 1) {
            // `100 / (totalCount - 1)` is integer division done before the float cast; totalCount
            // 4 gives a gap of 33, not 33.3.
            float gapBetweenT = Mathf.Floor(((float)(100 / (totalCount - 1))));
            result = (int)Mathf.Floor(percent / gapBetweenT);
        }
        return result + 1;
    }
    public static GridPoint getPointAt(Vector2 position) {
        return GridManager.instance.GetGridPosition(position);
    }
    public static bool isTopBorderPoint(GridPoint modelPoint) {
        // True for rows 0, 1 and 2, and for any negative x.
        if (modelPoint.x < 3) {
            return true;
        }
        return false;
    }

    public static bool isTopBottomBorderPoint(GridPoint modelPoint) {
        if (modelPoint.x > 65) {
            return true;
        }
        return false;
    }
    /// <summary>
    /// Below user level 55 the valid row range shrinks by 14, so x must be under `numOfRows - 14`;
    /// y is always checked against the full column count.
    /// </summary>
    public static bool isModelPointValid(GridPoint modelPoint) {
        int val = 0;

        if (SCGameState.sharedGameState().getUser().getLevel() < 55) {
            val = 14;
        }
        Vector2 gridSize = new Vector2(GridManager.instance.numOfRows - val, GridManager.instance.numOfColumns);
        if (modelPoint.x < 0 || modelPoint.x >= gridSize.x || modelPoint.y < 0 || modelPoint.y >= gridSize.y) {
            return false;
        }
        return true;
    }

    public static bool isModelPointOnRoadPath(GridPoint modelPoint) {
        // Two regions count as road: x above 65 with y of at least 22, or y from 23 to 28 with x
        // of at least 38.
        if ((modelPoint.x > 65 && modelPoint.y >= 22) || (modelPoint.y > 22 && modelPoint.y < 29 && modelPoint.x >= 38)) {
            return true;
        }
        return false;
    }
    public static Vector2 GetPositionAtGridPoint(GridPoint cooordinate)
    {
        return GridManager.instance.map_to_screen(cooordinate.x, cooordinate.y);
    }
    public static GridPoint GetGridPointFromScreenPosition(Vector2 touch)
    {
        // Screen position to world point through the touch camera, then to map coordinates; the
        // map values are truncated and shifted by one, so (3.7, 2.2) becomes (4, 3).
        Vector2 wT = BitBenderGames.MobileTouchCamera.Instance.main.ScreenToWorldPoint(touch);
        Vector2 modelPoint = GridManager.instance.screen_to_map(wT.x, wT.y);
        return new GridPoint((int)modelPoint.x + 1, (int)modelPoint.y + 1);
    }
    /// <summary>
    /// Measures the sprite's on-screen size and the position's offset from its lower-left corner,
    /// scales that fraction to texel coordinates in the sprite's texture, and returns true when the
    /// alpha there is approximately zero.
    /// </summary>
    public static bool isTransparentWithSprite(SpriteRenderer sp, Vector3 pos) {
        Texture2D texture = sp.sprite.texture;
        Vector2 scale = sp.bounds.max - sp.bounds.min;
        scale = Camera.main.WorldToScreenPoint(sp.bounds.max) - Camera.main.WorldToScreenPoint(sp.bounds.min);

        Vector2 pixelUV = pos - Camera.main.WorldToScreenPoint(sp.bounds.min);
        return (Mathf.Approximately(texture.GetPixel((int)((pixelUV.x / scale.x) * texture.width), (int)((pixelUV.y / scale.y) * texture.height)).a, 0));

    }

    /// <summary>
    /// Performs the same texel lookup and alpha test as the two-argument overload.
    /// </summary>
    public static bool isTransparentWithSprite(SpriteRenderer sp, Vector3 pos,string path)
    {
        Texture2D texture = sp.sprite.texture;
        Vector2 scale = sp.bounds.max - sp.bounds.min;
        scale = Camera.main.WorldToScreenPoint(sp.bounds.max) - Camera.main.WorldToScreenPoint(sp.bounds.min);
  
        Vector2 pixelUV = pos - Camera.main.WorldToScreenPoint(sp.bounds.min);
        return (Mathf.Approximately(texture.GetPixel((int)((pixelUV.x / scale.x) * texture.width), (int)((pixelUV.y / scale.y) * texture.height)).a, 0));
        
    }
}
