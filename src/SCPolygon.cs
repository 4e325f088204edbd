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
		SCPoint point = new SCPoint(x, y);
		SCPoint point2 = new SCPoint(x, y + height);
		SCPoint point3 = new SCPoint(x + width, y + height);
		SCPoint point4 = new SCPoint(x + width, y);
		if (containsPoint(point))
		{
			result = true;
		}
		else if (containsPoint(point2))
		{
			result = true;
		}
		else if (containsPoint(point3))
		{
			result = true;
		}
		else if (containsPoint(point4))
		{
			result = true;
		}
		else
		{
			for (int i = 0; i < numberOfPoints_; i++)
			{
				Vector2 cCPoint = ((SCPoint)(object)points_.getValueAtIndex(i)).getCCPoint();
				if (rect.Contains(cCPoint))
				{
					result = true;
					break;
				}
			}
		}
		return result;
	}

	/// <summary>
	/// Even-odd ray cast. Each edge (i, num) that straddles y and crosses left of x toggles the
	/// flag. The half-open y test avoids counting a shared vertex twice. Points exactly on an edge
	/// may fall either way.
	/// </summary>
	public bool containsPoint(SCPoint point)
	{
		int i = 0;
		int num = numberOfPoints_ - 1;
		float x = point.x;
		float y = point.y;
		bool flag = false;
		for (; i < numberOfPoints_; i++)
		{
			SCPoint sCPoint = (SCPoint)(object)points_.getValueAtIndex(i);
			SCPoint sCPoint2 = (SCPoint)(object)points_.getValueAtIndex(num);
			if ((sCPoint.y < y && sCPoint2.y >= y) || (sCPoint2.y < y && sCPoint.y >= y))
			{
				if (sCPoint.x <= x || sCPoint2.x <= x)
				{
					if (sCPoint.x + (y - sCPoint.y) / (sCPoint2.y - sCPoint.y) * (sCPoint2.x - sCPoint.x) < x)
					{
						flag = !flag;
					}
				}
			}
			// num trails i, so the first edge closes the polygon from the last vertex back to the
			// first.
			num = i;
		}
		return flag;
	}
}
