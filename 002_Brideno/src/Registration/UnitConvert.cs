/*
 * Converts between centimetres, screen points and depth values using Resolution points per
 * centimetre and Scale depth units per centimetre. Conversions between points and depth pass
 * through centimetres.
 */
using System;

namespace Brideno.Registration;
public class UnitConvert
{
	/// <summary>
	/// With these defaults, depth 250 is 2.5 cm, which is 80 points.
	/// </summary>
	private int mResolution = 32;

	private int mScale = 100;

	public const int CmIn1ScrollValue = 2;

	/// <summary>
	/// Screen scale of the main window (its DPI over 96); charts and drawings multiply by it.
	/// </summary>
	public static double ScaleFactor { get; set; } = 1;

	public UnitConvert()
	{
	}

	public UnitConvert(int scale, int res)
	{
		mScale = scale;
		mResolution = res;
	}

	public int Resolution
	{
		get
		{
			return mResolution;
		}
		set
		{
			if (mResolution != value)
			{
				mResolution = value;
			}
		}
	}

	public int Scale
	{
		get
		{
			return mScale;
		}
		set
		{
			if (mScale != value)
			{
				mScale = value;
			}
		}
	}

	public int CmToPoints(decimal cm)
	{
		// Math.Round on a decimal rounds midpoints to even, so a product of 2.5 becomes 2.
		return (int)Math.Round(cm * Resolution);
	}

	public float CmToPointsF(decimal cm)
	{
		return (float)(cm * Resolution);
	}

	public int CmToDepth(decimal cm)
	{
		return (int)Math.Round(cm * Scale);
	}

	public decimal PointsToCM(int points)
	{
		return points / (decimal)Resolution;
	}

	public decimal PointsToCM(float points)
	{
		return (decimal)points / Resolution;
	}

	/// <summary>
	/// Computes in float rather than via decimal centimetres; with the defaults, 16 points gives
	/// 100*16/32 = 50.
	/// </summary>
	public int PointsToDepth(int points)
	{
		return (int)Math.Round(Scale * points / (float)Resolution);
	}

	public int PointsToDepth(float points)
	{
		return CmToDepth(PointsToCM(points));
	}

	public decimal DepthToCM(decimal depth)
	{
		return depth / Scale;
	}

	public int DepthToPoints(decimal depth)
	{
		return (int)Math.Round((decimal)CmToPoints(DepthToCM(depth)));
	}

	public float DepthToPointsF(decimal depth)
	{
		return CmToPointsF(DepthToCM(depth));
	}
}
