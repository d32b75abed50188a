/*
 * Converts flat triangle lists, nine numbers per triangle (three vertices of x, y, z), to and from
 * STL files, derives unit normals by cross product, and builds an indexed mesh of distinct
 * vertices. Import and export share SwappedYZ, and export recomputes every facet normal with
 * Normal from the vertices. TriangleMeshCLI does all its work in the constructor, and Vertices and
 * Indices hand out its own lists.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;

namespace VasaCLI
{
    public static class TrianglesAsNineNumbersCLI
    {
        /// <summary>One unit normal per triangle by the right-hand rule; (0,0,0) for a degenerate one.</summary>
        public static List<double> NormalsAsThreeNumbers(List<double> trianglesAsNineNumbers)
        {
            var normals = new List<double>(trianglesAsNineNumbers.Count / 3);
            // The bound m + 8 skips trailing numbers short of a full triangle: 20 numbers give two
            // normals, six values.
            for (int m = 0; m + 8 < trianglesAsNineNumbers.Count; m += 9)
            {
                normals.AddRange(Normal(trianglesAsNineNumbers, m));
            }
            return normals;
        }

        internal static double[] Normal(List<double> t, int m)
        {
            double ux = t[m + 3] - t[m], uy = t[m + 4] - t[m + 1], uz = t[m + 5] - t[m + 2];
            double vx = t[m + 6] - t[m], vy = t[m + 7] - t[m + 1], vz = t[m + 8] - t[m + 2];
            // Cross product of the edges from the first vertex; for (0,0,0), (1,0,0), (0,1,0), u =
            // (1,0,0) and v = (0,1,0) give n = (0,0,1).
            double nx = uy * vz - uz * vy, ny = uz * vx - ux * vz, nz = ux * vy - uy * vx;
            double length = Math.Sqrt(nx * nx + ny * ny + nz * nz);
            // Collinear or coincident vertices give length 0, so zeros are returned instead of
            // dividing into NaN.
            return length == 0.0 ? new[] { 0.0, 0.0, 0.0 } : new[] { nx / length, ny / length, nz / length };
        }

        /// <summary>Reads ASCII or binary STL into nine numbers per triangle.</summary>
        public static List<double> ImportFromSTL(string filePath, bool swapYZ)
        {
            byte[] bytes = File.ReadAllBytes(filePath);
            var triangles = new List<double>();
            // Binary only when the size matches exactly: an 80-byte header, a count at byte 80,
            // then 50 bytes per triangle, so 2 triangles need 184 bytes; 50L keeps the product
            // from overflowing. Anything else is read as ASCII text.
            if (bytes.Length >= 84 && 84 + 50L * BitConverter.ToUInt32(bytes, 80) == bytes.Length)
            {
                for (int offset = 84; offset < bytes.Length; offset += 50)
                {
                    // Floats 0 to 2 of each record are the stored normal and are skipped; 3 to 11
                    // are the vertices, and the final 2 bytes are not read.
                    for (int f = 3; f < 12; f++)
                    {
                        triangles.Add(BitConverter.ToSingle(bytes, offset + 4 * f));
                    }
                }
            }
            else
            {
                // A null separator splits on any whitespace.
                string[] words = Encoding.ASCII.GetString(bytes).Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
                // Only words after "vertex" are read, so facet normals in the text are ignored; a
                // word that is not a number makes Parse throw.
                for (int w = 0; w + 3 < words.Length; w++)
                {
                    if (words[w] == "vertex")
                    {
                        for (int d = 1; d <= 3; d++)
                        {
                            triangles.Add(double.Parse(words[w + d], CultureInfo.InvariantCulture));
                        }
                    }
                }
            }
            return swapYZ ? SwappedYZ(triangles) : triangles;
        }

        /// <summary>Writes ASCII or binary STL, each facet with its normal.</summary>
        public static void ExportToSTL(List<double> trianglesAsNineNumbers, string filePath, bool useBinaryFormat, bool swapYZ)
        {
            // Swapping is its own inverse, so importing with the same swapYZ restores the input.
            List<double> t = swapYZ ? SwappedYZ(trianglesAsNineNumbers) : trianglesAsNineNumbers;
            // Integer division drops numbers past the last whole triangle.
            int count = t.Count / 9;
            if (useBinaryFormat)
            {
                using var writer = new BinaryWriter(File.Create(filePath));
                // Zero header, count, then per facet a normal, nine floats and a zero ushort, 50
                // bytes, the layout ImportFromSTL checks for.
                writer.Write(new byte[80]);
                writer.Write((uint)count);
                for (int m = 0; m < 9 * count; m += 9)
                {
                    foreach (double value in Normal(t, m))
                    {
                        writer.Write((float)value);
                    }
                    for (int f = 0; f < 9; f++)
                    {
                        writer.Write((float)t[m + f]);
                    }
                    writer.Write((ushort)0);
                }
                return;
            }
            // Round-trip format in the invariant culture, so values parse back exactly with a dot
            // as the decimal point.
            string Xyz(IEnumerable<double> values) => string.Join(" ", values.Select(v => v.ToString("R", CultureInfo.InvariantCulture)));
            var text = new StringBuilder("solid triangles\n");
            for (int m = 0; m < 9 * count; m += 9)
            {
                text.Append($"facet normal {Xyz(Normal(t, m))}\nouter loop\n");
                for (int v = 0; v < 9; v += 3)
                {
                    text.Append($"vertex {Xyz(t.GetRange(m + v, 3))}\n");
                }
                text.Append("endloop\nendfacet\n");
            }
            File.WriteAllText(filePath, text.Append("endsolid triangles\n").ToString());
        }

        private static List<double> SwappedYZ(List<double> t)
        {
            // Works on a copy so the caller's list is left unchanged.
            var swapped = new List<double>(t);
            for (int v = 0; v + 2 < t.Count; v += 3)
            {
                swapped[v + 1] = t[v + 2];
                swapped[v + 2] = t[v + 1];
            }
            return swapped;
        }
    }

    /// <summary>Triangles as distinct vertices (first-seen order) and three vertex indices per triangle.</summary>
    public class TriangleMeshCLI
    {
        private readonly List<List<double>> vertices_ = new List<List<double>>();
        private readonly List<int> indices_ = new List<int>();

        public TriangleMeshCLI(List<double> trianglesAsNineNumbers)
        {
            var known = new Dictionary<(double, double, double), int>();
            // Like the normals, a partial trailing triangle is dropped; vertices merge only when
            // all three doubles are equal.
            for (int v = 0; v + 2 < trianglesAsNineNumbers.Count / 9 * 9; v += 3)
            {
                var key = (trianglesAsNineNumbers[v], trianglesAsNineNumbers[v + 1], trianglesAsNineNumbers[v + 2]);
                if (!known.TryGetValue(key, out int index))
                {
                    // The new index is the count before adding, so it points at the vertex just
                    // appended; two triangles sharing an edge give four vertices and six indices.
                    index = known[key] = vertices_.Count;
                    vertices_.Add(new List<double> { key.Item1, key.Item2, key.Item3 });
                }
                indices_.Add(index);
            }
        }

        public List<List<double>> Vertices() { return vertices_; }

        public List<int> Indices() { return indices_; }
    }
}
