/*
 * Holds x, y and z as floats and converts them to Unity vectors or an integer grid point. The
 * two-value forms set z to zero.
 */
using UnityEngine;

public class SCPoint : ELObject
{
	public float x;

	public float y;

	public float z;

	public SCPoint()
	{
	}

	public SCPoint(float x, float y)
	{
		this.x = x;
		this.y = y;
		z = 0f;
	}

	public SCPoint(float x, float y, float z)
	{
		this.x = x;
		this.y = y;
		this.z = z;
	}

	private void setPoint(float x, float y)
	{
		this.x = x;
		this.y = y;
		z = 0f;
	}

	private void setPoint(float x, float y, float z)
	{
		this.x = x;
		this.y = y;
		this.z = z;
	}

	public Vector2 getCCPoint()
	{
		return new Vector2(x, y);
	}

	public Vector3 getCCPoint3()
	{
		return new Vector3(x, y, z);
	}

	/// <summary>
	/// Casts truncate toward zero, so (2.7, -0.5) gives (2, 0).
	/// </summary>
	public GridPoint getGridPoint()
	{
		return new GridPoint((int)x, (int)y);
	}
}
