using System.Collections.Generic;
using Autodesk.DesignScript.Geometry;
using Xunit;

/// <summary>Shapes and checks that the tests share.</summary>
internal static class Helpers
{
    public static Point P(double x, double y, double z) => Point.ByCoordinates(x, y, z);

    /// <summary>A cuboid centred on (x, y, z) with sizes w, l, h along X, Y, Z.</summary>
    public static Cuboid Box(double x, double y, double z, double w, double l, double h) =>
        (Cuboid)Cuboid.ByLengths(CoordinateSystem.ByOrigin(P(0, 0, 0)), w, l, h).Translate(x, y, z);

    /// <summary>A horizontal rectangle at height z as two triangles.</summary>
    public static List<double> Quad(double x0, double y0, double x1, double y1, double z) =>
        new List<double> { x0, y0, z, x1, y0, z, x1, y1, z, x0, y0, z, x1, y1, z, x0, y1, z };

    public static void Near(double x, double y, double z, Point p)
    {
        Assert.Equal(x, p.X, 6);
        Assert.Equal(y, p.Y, 6);
        Assert.Equal(z, p.Z, 6);
    }
}
