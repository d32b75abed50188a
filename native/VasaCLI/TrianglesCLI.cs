using System;
using System.Collections.Generic;

namespace VasaCLI
{
    public static class TrianglesAsNineNumbersCLI
    {
        /// <summary>One unit normal per triangle by the right-hand rule; (0,0,0) for a degenerate one.</summary>
        public static List<double> NormalsAsThreeNumbers(List<double> trianglesAsNineNumbers)
        {
            var normals = new List<double>(trianglesAsNineNumbers.Count / 3);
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
            double nx = uy * vz - uz * vy, ny = uz * vx - ux * vz, nz = ux * vy - uy * vx;
            double length = Math.Sqrt(nx * nx + ny * ny + nz * nz);
            return length == 0.0 ? new[] { 0.0, 0.0, 0.0 } : new[] { nx / length, ny / length, nz / length };
        }

        public static List<double> ImportFromSTL(string filePath, bool swapYZ) { throw Pending.Issue(3); }

        public static void ExportToSTL(List<double> trianglesAsNineNumbers, string filePath, bool useBinaryFormat, bool swapYZ) { throw Pending.Issue(3); }
    }

    public class TriangleMeshCLI
    {
        public TriangleMeshCLI(List<double> trianglesAsNineNumbers) { throw Pending.Issue(3); }

        public List<List<double>> Vertices() { throw Pending.Issue(3); }

        public List<int> Indices() { throw Pending.Issue(3); }
    }
}
