// Stand-in for the host's API and geometry kernel (Autodesk.DesignScript.Geometry): not the real
// host. Only the members that the node library, its example and its tests call, kept plain: faces
// are held as triangles, nine numbers each.
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.DesignScript.Interfaces;

namespace Autodesk.DesignScript.Geometry
{
    public class Geometry : IDisposable
    {
        /// <summary>Triangles of the faces, nine numbers each; none for geometry without faces.</summary>
        internal virtual List<double> Triangles() { return new List<double>(); }

        public virtual Geometry Translate(double xTranslation, double yTranslation, double zTranslation)
        {
            // In the host, Translate moves any geometry; in this stub the base throws
            // NotSupportedException, and only Cuboid overrides it.
            throw new NotSupportedException("The host stand-in translates only cuboids.");
        }

        public virtual void Tessellate(IRenderPackage package, TessellationParameters parameters)
        {
            List<double> triangles = Triangles();
            for (int i = 0; i + 2 < triangles.Count; i += 3)
            {
                package.AddTriangleVertex(triangles[i], triangles[i + 1], triangles[i + 2]);
            }
        }

        internal double TriangleArea()
        {
            List<double> t = Triangles();
            double area = 0.0;
            for (int i = 0; i + 8 < t.Count; i += 9)
            {
                double ux = t[i + 3] - t[i], uy = t[i + 4] - t[i + 1], uz = t[i + 5] - t[i + 2];
                double vx = t[i + 6] - t[i], vy = t[i + 7] - t[i + 1], vz = t[i + 8] - t[i + 2];
                double cx = uy * vz - uz * vy, cy = uz * vx - ux * vz, cz = ux * vy - uy * vx;
                area += 0.5 * Math.Sqrt(cx * cx + cy * cy + cz * cz);
            }
            return area;
        }

        /// <summary>Sends the points as one line strip, as the host sends a curve.</summary>
        internal static void SendLineStrip(IRenderPackage package, Point[] points)
        {
            foreach (Point p in points)
            {
                package.AddLineStripVertex(p.X, p.Y, p.Z);
            }
            package.AddLineStripVertexCount(points.Length);
        }

        /// <summary>
        /// The host's Dispose frees the geometry's native resources; this stub holds none and does
        /// nothing.
        /// </summary>
        public void Dispose() { }
    }

    public class Point : Geometry
    {
        public static Point ByCoordinates(double x = 0, double y = 0, double z = 0) { return new Point { X = x, Y = y, Z = z }; }

        public double X { get; private set; }

        public double Y { get; private set; }

        public double Z { get; private set; }

        public override void Tessellate(IRenderPackage package, TessellationParameters parameters) { package.AddPointVertex(X, Y, Z); }

        internal double DistanceTo(Point other)
        {
            return Math.Sqrt((X - other.X) * (X - other.X) + (Y - other.Y) * (Y - other.Y) + (Z - other.Z) * (Z - other.Z));
        }
    }

    public class Vector
    {
        public static Vector ByCoordinates(double x = 0, double y = 0, double z = 0) { return new Vector { X = x, Y = y, Z = z }; }

        public double X { get; private set; }

        public double Y { get; private set; }

        public double Z { get; private set; }
    }

    public class Line : Geometry
    {
        public static Line ByStartPointEndPoint(Point startPoint, Point endPoint) { return new Line { StartPoint = startPoint, EndPoint = endPoint }; }

        public Point StartPoint { get; private set; }

        public Point EndPoint { get; private set; }

        public override void Tessellate(IRenderPackage package, TessellationParameters parameters) { SendLineStrip(package, new[] { StartPoint, EndPoint }); }
    }

    public class PolyCurve : Geometry
    {
        public static PolyCurve ByPoints(IEnumerable<Point> points, bool connectLastToFirst = false)
        {
            var curve = new PolyCurve { Points = points.ToArray() };
            if (curve.Points.Length < 2)
            {
                throw new ArgumentException("A PolyCurve needs at least two points.");
            }
            if (connectLastToFirst)
            {
                curve.Points = curve.Points.Append(curve.Points[0]).ToArray();
            }
            return curve;
        }

        public Point[] Points { get; protected set; }

        public override void Tessellate(IRenderPackage package, TessellationParameters parameters) { SendLineStrip(package, Points); }

        public double Length
        {
            get
            {
                double length = 0.0;
                for (int i = 1; i < Points.Length; i++)
                {
                    length += Points[i - 1].DistanceTo(Points[i]);
                }
                return length;
            }
        }
    }

    public class Rectangle : PolyCurve
    {
        /// <summary>Four corners in order around a rectangle; anything else is an ArgumentException.</summary>
        public static Rectangle ByCornerPoints(IEnumerable<Point> points)
        {
            Point[] p = points.ToArray();
            if (p.Length != 4)
            {
                throw new ArgumentException("A rectangle needs four corner points.");
            }
            for (int i = 0; i < 4; i++)
            {
                Point a = p[i], b = p[(i + 1) % 4], c = p[(i + 2) % 4];
                double dot = (a.X - b.X) * (c.X - b.X) + (a.Y - b.Y) * (c.Y - b.Y) + (a.Z - b.Z) * (c.Z - b.Z);
                double scale = a.DistanceTo(b) * c.DistanceTo(b);
                if (scale == 0.0 || Math.Abs(dot) > 1e-9 * scale)
                {
                    throw new ArgumentException("The corner points do not form a rectangle.");
                }
            }
            return new Rectangle { Points = p.Append(p[0]).ToArray() };
        }
    }

    public class Surface : Geometry
    {
        private List<double> triangles_;

        /// <summary>A fan of triangles from the curve's first point: two for a rectangle.</summary>
        public static Surface ByPatch(PolyCurve closedCurve)
        {
            Point[] p = closedCurve.Points;
            var triangles = new List<double>();
            // A fan from the first point fills the curve only where each of its triangles lies
            // inside it, as for a convex curve; otherwise the triangles, and Area built from them,
            // differ from the host's patch.
            for (int i = 1; i + 2 < p.Length; i++)
            {
                foreach (Point q in new[] { p[0], p[i], p[i + 1] })
                {
                    triangles.AddRange(new[] { q.X, q.Y, q.Z });
                }
            }
            return new Surface { triangles_ = triangles };
        }

        public double Area => TriangleArea();

        internal override List<double> Triangles() { return new List<double>(triangles_); }
    }

    public class Solid : Geometry
    {
        private List<Surface> surfaces_ = new List<Surface>();

        public static Solid ByJoinedSurfaces(IEnumerable<Surface> surfaces) { return new Solid { surfaces_ = surfaces.ToList() }; }

        public double Area => TriangleArea();

        internal override List<double> Triangles() { return surfaces_.SelectMany(s => s.Triangles()).ToList(); }
    }

    public class CoordinateSystem
    {
        public static CoordinateSystem ByOrigin(Point origin) { return new CoordinateSystem { Origin = origin }; }

        /// <summary>
        /// A frame at the spherical point (theta: angle about the vertical axis, phi: angle from it,
        /// in degrees) of the given frame, turned theta degrees further about the vertical axis.
        /// </summary>
        public static CoordinateSystem BySphericalCoordinates(CoordinateSystem cs, double radius = 1, double theta = 0, double phi = 0)
        {
            double t = (cs.Rotation + theta) * Math.PI / 180.0, f = phi * Math.PI / 180.0;
            Point o = cs.Origin;
            Point origin = Point.ByCoordinates(o.X + radius * Math.Sin(f) * Math.Cos(t), o.Y + radius * Math.Sin(f) * Math.Sin(t), o.Z + radius * Math.Cos(f));
            return new CoordinateSystem { Origin = origin, Rotation = cs.Rotation + theta };
        }

        public Point Origin { get; internal set; }

        /// <summary>Degrees about the vertical axis, counter-clockwise seen from above.</summary>
        internal double Rotation { get; set; }
    }

    public class Cuboid : Solid
    {
        private CoordinateSystem frame_;

        /// <summary>Centred on the frame's origin; width along its X axis, length along Y, height along Z.</summary>
        public static Cuboid ByLengths(CoordinateSystem cs, double width = 1, double length = 1, double height = 1)
        {
            return new Cuboid { frame_ = cs, Width = width, Length = length, Height = height };
        }

        public double Width { get; private set; }

        public double Length { get; private set; }

        public double Height { get; private set; }

        public Point Centroid() { return frame_.Origin; }

        public override Geometry Translate(double xTranslation, double yTranslation, double zTranslation)
        {
            Point o = frame_.Origin;
            var moved = new CoordinateSystem { Origin = Point.ByCoordinates(o.X + xTranslation, o.Y + yTranslation, o.Z + zTranslation), Rotation = frame_.Rotation };
            return ByLengths(moved, Width, Length, Height);
        }

        /// <summary>Two triangles per side, counter-clockwise seen from outside.</summary>
        internal override List<double> Triangles()
        {
            double r = frame_.Rotation * Math.PI / 180.0;
            double[][] axes = { new[] { Math.Cos(r), Math.Sin(r), 0.0 }, new[] { -Math.Sin(r), Math.Cos(r), 0.0 }, new[] { 0.0, 0.0, 1.0 } };
            double[] half = { Width / 2, Length / 2, Height / 2 };
            double[] c = { frame_.Origin.X, frame_.Origin.Y, frame_.Origin.Z };
            var triangles = new List<double>();
            for (int a = 0; a < 3; a++)
            {
                int u = (a + 1) % 3, v = (a + 2) % 3;
                foreach (int s in new[] { -1, 1 })
                {
                    // Corner order (-,-), (+,-), (+,+), (-,+) in (u, v) turns about +a; reversed for the -a side.
                    int[][] corners = { new[] { -1, -1 }, new[] { 1, -1 }, new[] { 1, 1 }, new[] { -1, 1 } };
                    if (s < 0) Array.Reverse(corners);
                    foreach (int k in new[] { 0, 1, 2, 0, 2, 3 })
                    {
                        for (int d = 0; d < 3; d++)
                        {
                            triangles.Add(c[d] + s * half[a] * axes[a][d] + corners[k][0] * half[u] * axes[u][d] + corners[k][1] * half[v] * axes[v][d]);
                        }
                    }
                }
            }
            return triangles;
        }
    }

    public class IndexGroup
    {
        public static IndexGroup ByIndices(uint a, uint b, uint c) { return new IndexGroup { A = a, B = b, C = c, Count = 3 }; }

        public uint Count { get; private set; }

        public uint A { get; private set; }

        public uint B { get; private set; }

        public uint C { get; private set; }
    }

    public class Mesh
    {
        public static Mesh ByPointsFaceIndices(IEnumerable<Point> vertexPositions, IEnumerable<IndexGroup> indices)
        {
            return new Mesh { VertexPositions = vertexPositions.ToArray(), FaceIndices = indices.ToArray() };
        }

        public Point[] VertexPositions { get; private set; }

        public IndexGroup[] FaceIndices { get; private set; }
    }
}
