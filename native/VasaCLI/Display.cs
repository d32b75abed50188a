/*
 * Turns a voxel model read at one LOD into flat lists of doubles, three per point. ExposedFaces
 * finds each face between a filled voxel and a non-filled neighbour and gives its four world
 * corners; the tessellation class splits each face into triangles and the solidization class emits
 * it as a quad. The cuboid class instead claims boxes of filled voxels on a copy of the flags.
 * Each output is checked against a count limit.
 */
using System;
using System.Collections.Generic;

namespace VasaCLI
{
    /// <summary>
    /// The exposed faces of a model read at a LOD: faces between a filled voxel and an empty voxel
    /// or the outside of the extents, each with its four world corners counter-clockwise seen from
    /// outside.
    /// </summary>
    internal static class ExposedFaces
    {
        internal static List<double[][]> Of(VoxelModelCLI voxelModel, int voxelLOD)
        {
            VoxelModelCLI grid = voxelModel.ReadAt(voxelModel.Extents(voxelLOD));
            var faces = new List<double[][]>();
            for (int n = 0; n < grid.voxels_.Length; n++)
            {
                if (!grid.voxels_[n])
                {
                    continue;
                }
                int[] v = grid.extents_.Voxel(n);
                for (int a = 0; a < 3; a++)
                {
                    foreach (int s in new[] { -1, 1 })
                    {
                        int[] w = (int[])v.Clone();
                        w[a] += s;
                        // w is v stepped once along axis a, so each filled voxel is tested against
                        // its six face neighbours and gives up to six faces.
                        if (!grid.Get(w[0], w[1], w[2]))
                        {
                            faces.Add(Corners(grid.axesCLI_, v, a, s, voxelLOD));
                        }
                    }
                }
            }
            return faces;
        }

        private static double[][] Corners(AxesCLI axes, int[] v, int a, int s, int voxelLOD)
        {
            // (a, u, w) is a cyclic order of the axes; for a = 2 it gives u = 0 (X) and w = 1 (Y).
            int u = (a + 1) % 3, w = (a + 2) % 3;
            // (0,0), (1,0), (1,1), (0,1) in (u, w) turn about +a, so the -a face takes them reversed.
            int[][] steps = { new[] { 0, 0 }, new[] { 1, 0 }, new[] { 1, 1 }, new[] { 0, 1 } };
            if (s < 0)
            {
                // steps is allocated fresh on each call, so reversing it does not carry over to
                // later calls.
                Array.Reverse(steps);
            }
            var corners = new double[4][];
            for (int c = 0; c < 4; c++)
            {
                var p = new double[3];
                // The face lies on the voxel's upper boundary along a for s = 1 and on its lower
                // one for s = -1; e.g. voxel (2, 3, 4) with a = 2 and s = 1 gives corners at z = 5
                // running (2, 3), (3, 3), (3, 4), (2, 4).
                p[a] = v[a] + (s > 0 ? 1 : 0);
                p[u] = v[u] + steps[c][0];
                p[w] = v[w] + steps[c][1];
                corners[c] = axes.FramePointToWorld(p[0], p[1], p[2], voxelLOD);
            }
            return corners;
        }

        internal static void CheckLimit(double count, double limit, string what)
        {
            if (count > limit)
            {
                throw new InvalidOperationException($"The result would hold {count} {what}, more than the limit of {limit}.");
            }
        }
    }

    public static class VoxelTessellationCLI
    {
        /// <summary>Two triangles per exposed face, nine numbers each.</summary>
        public static List<double> TessellateVoxelModel(VoxelModelCLI voxelModel, int voxelLOD, double triangleLimit)
        {
            List<double[][]> faces = ExposedFaces.Of(voxelModel, voxelLOD);
            // The limit is checked before any triangle is built, at two triangles per face.
            ExposedFaces.CheckLimit(2.0 * faces.Count, triangleLimit, "triangles");
            var triangles = new List<double>(18 * faces.Count);
            foreach (double[][] face in faces)
            {
                // Corners 0, 1, 2 and then 0, 2, 3 split the quad along its 0 to 2 diagonal, and
                // both triangles keep the corners' winding.
                foreach (int c in new[] { 0, 1, 2, 0, 2, 3 })
                {
                    triangles.AddRange(face[c]);
                }
            }
            return triangles;
        }
    }

    public static class VoxelSolidizationCLI
    {
        /// <summary>One quad per exposed face, twelve numbers each.</summary>
        public static List<double> SolidizeVoxelModel(VoxelModelCLI voxelModel, int voxelLOD, double rectangleLimit)
        {
            List<double[][]> faces = ExposedFaces.Of(voxelModel, voxelLOD);
            ExposedFaces.CheckLimit(faces.Count, rectangleLimit, "rectangles");
            var quads = new List<double>(12 * faces.Count);
            foreach (double[][] face in faces)
            {
                foreach (double[] corner in face)
                {
                    quads.AddRange(corner);
                }
            }
            return quads;
        }
    }

    public static class VoxelCuboidizationCLI
    {
        /// <summary>
        /// The filled voxels merged greedily into boxes (runs along X, grown along Y, then along Z);
        /// six numbers per box: its world centre, then its sizes along the frame's X, Y and Z.
        /// </summary>
        public static List<double> CuboidizeVoxelModel(VoxelModelCLI voxelModel, int voxelLOD, double cuboidLimit)
        {
            VoxelModelCLI grid = voxelModel.ReadAt(voxelModel.Extents(voxelLOD));
            ExtentsCLI e = grid.extents_;
            // left starts as the filled flags and marks filled voxels not yet in a box; it is a
            // copy, so the grid's own flags stay unchanged.
            bool[] left = (bool[])grid.voxels_.Clone();
            bool Free(int i, int j, int k) => e.Contains(i, j, k) && left[e.Offset(i, j, k)];
            bool FreeBox(int x0, int x1, int y0, int y1, int k)
            {
                for (int j = y0; j <= y1; j++)
                    for (int i = x0; i <= x1; i++)
                        if (!Free(i, j, k)) return false;
                return true;
            }
            double[] size = grid.axesCLI_.VoxelSizes(voxelLOD);
            var cuboids = new List<double>();
            for (int n = 0; n < left.Length; n++)
            {
                if (!left[n])
                {
                    continue;
                }
                int[] v = e.Voxel(n);
                // The box grows only upward from v: first along X while voxels are free, then one
                // Y row at a time while the whole row over the current X range is free, then one Z
                // layer at a time while the full X by Y rectangle is free; Free is false outside
                // the extents, which stops each loop there.
                int x1 = v[0], y1 = v[1], z1 = v[2];
                while (Free(x1 + 1, v[1], v[2])) x1++;
                while (FreeBox(v[0], x1, y1 + 1, y1 + 1, v[2])) y1++;
                while (FreeBox(v[0], x1, v[1], y1, z1 + 1)) z1++;
                for (int k = v[2]; k <= z1; k++)
                    for (int j = v[1]; j <= y1; j++)
                        for (int i = v[0]; i <= x1; i++)
                            left[e.Offset(i, j, k)] = false;
                // The box spans frame indices v to x1 + 1 along X (likewise Y and Z), so its
                // centre is their midpoint; e.g. v[0] = 2 and x1 = 4 give centre 3.5 and an X size
                // of 3 voxels.
                cuboids.AddRange(grid.axesCLI_.FramePointToWorld((v[0] + x1 + 1) / 2.0, (v[1] + y1 + 1) / 2.0, (v[2] + z1 + 1) / 2.0, voxelLOD));
                cuboids.AddRange(new[] { (x1 - v[0] + 1) * size[0], (y1 - v[1] + 1) * size[1], (z1 - v[2] + 1) * size[2] });
            }
            // Unlike the face outputs, this limit is checked only after every box has been built.
            ExposedFaces.CheckLimit(cuboids.Count / 6, cuboidLimit, "cuboids");
            return cuboids;
        }
    }
}
