/*
 * Holds a grid's integer width and height as one value type.
 */
using UnityEngine;

public struct GridSize
{
    public int width;
    public int height;
    public GridSize(int width, int height)
    {
        this.width = width;
        this.height = height;
    }
}
