using System;
using System.Collections.Generic;

namespace VasaCLI
{
    /// <summary>
    /// A binary voxel grid at its finest LOD over its extents at that LOD. Reads at another LOD
    /// follow the LOD rule: a coarser voxel is filled when any finest voxel inside it is, a finer
    /// voxel takes the value of the finest voxel that holds it.
    /// </summary>
    public class VoxelModelCLI
    {
        public readonly AxesCLI axesCLI_;
        internal readonly ExtentsCLI extents_;
        internal readonly bool[] voxels_;

        public VoxelModelCLI(ExtentsCLI extents, int finestLOD, double voxelLimit)
            : this(Limited(extents.CoveringAt(TypesCLI.ValidateLOD(finestLOD)), voxelLimit))
        {
        }

        public VoxelModelCLI(List<double> trianglesAsNineNumbers, double coarseVoxelWidth, int verticalLOD, int finestLOD, double voxelLimit)
            : this(trianglesAsNineNumbers, new AxesCLI(coarseVoxelWidth, new List<double> { 0.0, 0.0, 0.0 }, 0.0, verticalLOD), finestLOD, voxelLimit)
        {
        }

        public VoxelModelCLI(List<double> trianglesAsNineNumbers, AxesCLI axes, int finestLOD, double voxelLimit)
            : this(trianglesAsNineNumbers, BoundingExtents(trianglesAsNineNumbers, axes, TypesCLI.ValidateLOD(finestLOD)), finestLOD, voxelLimit)
        {
        }

        public VoxelModelCLI(List<double> trianglesAsNineNumbers, ExtentsCLI extents, int finestLOD, double voxelLimit)
            : this(extents, finestLOD, voxelLimit)
        {
            Voxelize(trianglesAsNineNumbers);
        }

        /// <summary>An empty model over the extents, whose LOD is its finest.</summary>
        internal VoxelModelCLI(ExtentsCLI extents)
        {
            axesCLI_ = extents.axesCLI_;
            extents_ = extents;
            voxels_ = new bool[(long)extents.VoxelCount()];
        }

        public int FinestLOD() { return extents_.lod_; }

        public ExtentsCLI Extents(int voxelLOD) { return extents_.CoveringAt(voxelLOD); }

        private static ExtentsCLI Limited(ExtentsCLI extents, double voxelLimit)
        {
            if (extents.VoxelCount() > voxelLimit)
            {
                throw new InvalidOperationException($"The voxel model would hold {extents.VoxelCount()} voxels, more than the voxel limit of {voxelLimit}.");
            }
            return extents;
        }

        /// <summary>The voxels at the LOD that hold the bounding box of all vertices in the voxel frame.</summary>
        private static ExtentsCLI BoundingExtents(List<double> triangles, AxesCLI axes, int finestLOD)
        {
            if (triangles.Count < 9)
            {
                throw new ArgumentException("The voxel model needs at least one triangle (nine numbers).");
            }
            double[] min = { double.MaxValue, double.MaxValue, double.MaxValue };
            double[] max = { double.MinValue, double.MinValue, double.MinValue };
            for (int v = 0; v + 2 < triangles.Count / 9 * 9; v += 3)
            {
                double[] p = axes.ToFrame(triangles[v], triangles[v + 1], triangles[v + 2]);
                for (int d = 0; d < 3; d++)
                {
                    min[d] = Math.Min(min[d], p[d]);
                    max[d] = Math.Max(max[d], p[d]);
                }
            }
            return new ExtentsCLI(axes, axes.ContainingVoxel(min, finestLOD), axes.ContainingVoxel(max, finestLOD), finestLOD);
        }

        /// <summary>
        /// Fills every voxel holding a point of a triangle: the triangle's bounding voxels are
        /// halved, block by block, keeping only the blocks that it meets, down to single voxels.
        /// </summary>
        private void Voxelize(List<double> t)
        {
            int lod = FinestLOD();
            double[] size = axesCLI_.VoxelSizes(lod);
            for (int m = 0; m + 8 < t.Count; m += 9)
            {
                double[][] v =
                {
                    axesCLI_.ToFrame(t[m], t[m + 1], t[m + 2]),
                    axesCLI_.ToFrame(t[m + 3], t[m + 4], t[m + 5]),
                    axesCLI_.ToFrame(t[m + 6], t[m + 7], t[m + 8]),
                };
                var min = new double[3];
                var max = new double[3];
                for (int d = 0; d < 3; d++)
                {
                    min[d] = Math.Min(v[0][d], Math.Min(v[1][d], v[2][d]));
                    max[d] = Math.Max(v[0][d], Math.Max(v[1][d], v[2][d]));
                }
                int[] lower = axesCLI_.ContainingVoxel(min, lod), upper = axesCLI_.ContainingVoxel(max, lod);
                bool inside = true;
                for (int d = 0; d < 3; d++)
                {
                    lower[d] = Math.Max(lower[d], extents_.lower_[d]);
                    upper[d] = Math.Min(upper[d], extents_.upper_[d]);
                    inside &= lower[d] <= upper[d];
                }
                if (inside)
                {
                    FillMet(v, SeparatingAxes(v), size, lower, upper);
                }
            }
        }

        /// <summary>Fills the voxels from lower to upper (inclusive) that the triangle meets.</summary>
        private void FillMet(double[][] v, List<double[]> axes, double[] size, int[] lower, int[] upper)
        {
            if (!Meets(v, axes, size, lower, upper))
            {
                return;
            }
            int a = 0;
            for (int d = 1; d < 3; d++)
            {
                if (upper[d] - lower[d] > upper[a] - lower[a])
                {
                    a = d;
                }
            }
            if (lower[a] == upper[a])
            {
                Set(lower[0], lower[1], lower[2], true);
                return;
            }
            int[] upperHalf = (int[])upper.Clone(), lowerHalf = (int[])lower.Clone();
            upperHalf[a] = (lower[a] + upper[a]) >> 1;
            lowerHalf[a] = upperHalf[a] + 1;
            FillMet(v, axes, size, lower, upperHalf);
            FillMet(v, axes, size, lowerHalf, upper);
        }

        /// <summary>The frame axes, the triangle's normal and its edges crossed with the frame axes.</summary>
        private static List<double[]> SeparatingAxes(double[][] v)
        {
            var axes = new List<double[]> { new[] { 1.0, 0, 0 }, new[] { 0, 1.0, 0 }, new[] { 0, 0, 1.0 } };
            var edges = new double[3][];
            for (int n = 0; n < 3; n++)
            {
                edges[n] = new double[3];
                for (int d = 0; d < 3; d++)
                {
                    edges[n][d] = v[(n + 1) % 3][d] - v[n][d];
                }
            }
            axes.Add(Cross(edges[0], edges[1]));
            foreach (double[] e in edges)
            {
                for (int d = 0; d < 3; d++)
                {
                    axes.Add(Cross(e, axes[d]));
                }
            }
            return axes;
        }

        /// <summary>
        /// Whether the triangle holds a point of the block of voxels, as no separating axis parts
        /// them. The block holds its lower faces and not its upper ones, which are pulled in by a
        /// billionth of a voxel.
        /// </summary>
        private static bool Meets(double[][] v, List<double[]> axes, double[] size, int[] lower, int[] upper)
        {
            var q = new double[3][];
            var span = new double[3];
            for (int n = 0; n < 3; n++)
            {
                q[n] = new double[3];
                for (int d = 0; d < 3; d++)
                {
                    q[n][d] = v[n][d] - lower[d] * size[d];
                }
            }
            for (int d = 0; d < 3; d++)
            {
                span[d] = (upper[d] + 1) * size[d] - lower[d] * size[d] - 1e-9 * size[d];
            }
            foreach (double[] axis in axes)
            {
                double lo = double.MaxValue, hi = double.MinValue, boxLo = 0.0, boxHi = 0.0;
                for (int n = 0; n < 3; n++)
                {
                    double p = axis[0] * q[n][0] + axis[1] * q[n][1] + axis[2] * q[n][2];
                    lo = Math.Min(lo, p);
                    hi = Math.Max(hi, p);
                    boxLo += Math.Min(0.0, axis[n] * span[n]);
                    boxHi += Math.Max(0.0, axis[n] * span[n]);
                }
                if (lo > boxHi || hi < boxLo)
                {
                    return false;
                }
            }
            return true;
        }

        private static double[] Cross(double[] a, double[] b)
        {
            return new[] { a[1] * b[2] - a[2] * b[1], a[2] * b[0] - a[0] * b[2], a[0] * b[1] - a[1] * b[0] };
        }

        /// <summary>A finest voxel; outside the extents counts as empty.</summary>
        internal bool Get(int i, int j, int k)
        {
            return extents_.Contains(i, j, k) && voxels_[extents_.Offset(i, j, k)];
        }

        /// <summary>Sets a finest voxel; outside the extents is dropped.</summary>
        internal void Set(int i, int j, int k, bool filled)
        {
            if (extents_.Contains(i, j, k))
            {
                voxels_[extents_.Offset(i, j, k)] = filled;
            }
        }

        /// <summary>A voxel at any LOD, by the LOD rule; outside the extents counts as empty.</summary>
        internal bool IsFilledAt(int i, int j, int k, int voxelLOD) { return CountAt(i, j, k, voxelLOD) > 0; }

        /// <summary>
        /// How many finest voxels inside a voxel at the LOD are filled; at a finer LOD, its
        /// parent's 0 or 1.
        /// </summary>
        internal int CountAt(int i, int j, int k, int voxelLOD)
        {
            int d = FinestLOD() - voxelLOD;
            if (d <= 0)
            {
                return Get(i >> -d, j >> -d, k) ? 1 : 0;
            }
            int count = 0;
            int x1 = Math.Min(((i + 1) << d) - 1, extents_.upper_[0]), y1 = Math.Min(((j + 1) << d) - 1, extents_.upper_[1]);
            for (int y = Math.Max(j << d, extents_.lower_[1]); y <= y1; y++)
            {
                for (int x = Math.Max(i << d, extents_.lower_[0]); x <= x1; x++)
                {
                    count += Get(x, y, k) ? 1 : 0;
                }
            }
            return count;
        }

        /// <summary>A new model over the extents (its finest LOD is theirs), each voxel set by the rule.</summary>
        internal static VoxelModelCLI Build(ExtentsCLI extents, Func<int, int, int, bool> filled)
        {
            var model = new VoxelModelCLI(extents);
            for (int n = 0; n < model.voxels_.Length; n++)
            {
                int[] v = extents.Voxel(n);
                model.voxels_[n] = filled(v[0], v[1], v[2]);
            }
            return model;
        }

        /// <summary>This model read at the extents' LOD over the extents (same axes), by the LOD rule.</summary>
        internal VoxelModelCLI ReadAt(ExtentsCLI extents)
        {
            return Build(extents, (i, j, k) => IsFilledAt(i, j, k, extents.lod_));
        }
    }
}
