using UnityEngine;

/// <summary>
/// Polygon built from SCPoint vertices held in order.
/// </summary>
public class SCPolygon : ELObject
{
	private int numberOfPoints_;

	private ELArray points_;

	/// <summary>
	/// With no points the count stays 0, so tests return false.
	/// </summary>
	public SCPolygon()
	{
		points_ = null;
	}

	public SCPolygon(ELArray points)
	{
		points_ = points;
		numberOfPoints_ = points_.count();
	}

	/// <summary>
	/// True if any rect corner lies inside the polygon or any vertex lies inside the rect. Edge
	/// crossings with no vertex or corner inside are not detected, for example a thin cross shape.
	/// </summary>
	public bool intersectsRectWithPoly(Rect rect)
	{
		bool result = false;
		float x = rect.position.x;
		float y = rect.position.y;
		float width = rect.size.x;
		float height = rect.size.y;
		SCPoint bottomLeft = new SCPoint(x, y);
		SCPoint topLeft = new SCPoint(x, y + height);
		SCPoint topRight = new SCPoint(x + width, y + height);
		SCPoint bottomRight = new SCPoint(x + width, y);
		if (containsPoint(bottomLeft))
		{
			result = true;
		}
		else if (containsPoint(topLeft))
		{
			result = true;
		}
		else if (containsPoint(topRight))
		{
			result = true;
		}
		else if (containsPoint(bottomRight))
		{
			result = true;
		}
		else
		{
			for (int i = 0; i < numberOfPoints_; i++)
			{
				Vector2 vertex = ((SCPoint)(object)points_.getValueAtIndex(i)).getCCPoint();
				if (rect.Contains(vertex))
				{
					result = true;
					break;
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Even-odd ray cast. Each edge (i, prev) that straddles y and crosses left of x toggles the
	/// inside flag. The half-open y test avoids counting a shared vertex twice. Points exactly on an edge
	/// may fall either way.
	/// </summary>
	public bool containsPoint(SCPoint point)
	{
		int i = 0;
		int prev = numberOfPoints_ - 1;
		float x = point.x;
		float y = point.y;
		bool inside = false;
		for (; i < numberOfPoints_; i++)
		{
			SCPoint vertex = (SCPoint)(object)points_.getValueAtIndex(i);
			SCPoint prevVertex = (SCPoint)(object)points_.getValueAtIndex(prev);
			if ((vertex.y < y && prevVertex.y >= y) || (prevVertex.y < y && vertex.y >= y))
			{
				if (vertex.x <= x || prevVertex.x <= x)
				{
					if (vertex.x + (y - vertex.y) / (prevVertex.y - vertex.y) * (prevVertex.x - vertex.x) < x)
					{
						inside = !inside;
					}
				}
			}
			// prev trails i, so the first edge closes the polygon from the last vertex back to the
			// first.
			prev = i;
		}
		return inside;
	}
}
