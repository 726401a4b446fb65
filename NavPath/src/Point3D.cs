using System;

/// <summary>
/// Represents a position using float-type X, Y, Z values.
/// </summary>
public class Point3D
{
    public float x;

    public float y;

    public float z;

    public Point3D(float x, float y, float z)
    {
        this.x = x;
        this.y = y;
        this.z = z;
    }

    public Point3D()
    {
    }

    /// <summary>
    /// Gets the distance from this position to another.
    /// </summary>
    /// <remarks>
    /// Use System.Numerics.Vector3.Distance for more versatility.
    /// </remarks>
    public float Distance(Point3D p)
    {
        // Squared X and Y differences are summed first; Z is added next, then the root is taken in
        // double precision and narrowed to float.
        double sumOfSquares = Math.Pow(y - p.y, 2) + Math.Pow(x - p.x, 2);
        sumOfSquares = Math.Pow(z - p.z, 2) + sumOfSquares;
        return Convert.ToSingle(Math.Sqrt(sumOfSquares));
    }

    public override string ToString()
    {
        // Each coordinate is padded to at least three integer digits with two decimals, so 5.5
        // prints as 005.50.
        return string.Format("{0:000.00}|{1:000.00}|{2:000.00}", x, y, z);
    }

    /// <summary>
    /// Returns X, Y, Z floats in an array.
    /// </summary>
    /// <returns>float[3]</returns>
    public float[] getFloats()
    {
        // A new array is built on every call, so changing it never alters this point.
        float[] d = new float[3];
        d[0] = x;
        d[1] = y;
        d[2] = z;
        return d;
    }
}
