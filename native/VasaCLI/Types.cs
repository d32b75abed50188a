using System;
using System.Collections.Generic;

namespace VasaCLI
{
    public static class TypesCLI
    {
        /// <summary>LOD 0 is the coarsest, numLODs - 1 the finest.</summary>
        public const int numLODs = 8;

        public static int ValidateLOD(int voxelLOD)
        {
            if (voxelLOD < 0 || voxelLOD >= numLODs)
            {
                throw new ArgumentOutOfRangeException(nameof(voxelLOD), voxelLOD, $"The LOD must be from 0 to {numLODs - 1}.");
            }
            return voxelLOD;
        }

        /// <summary>-1 stands for the given finest LOD.</summary>
        public static int ValidateLOD(int voxelLOD, int finestLOD)
        {
            return voxelLOD == -1 ? finestLOD : ValidateLOD(voxelLOD);
        }
    }

    /// <summary>
    /// The voxel frame: an origin, a rotation in degrees about the vertical axis, the coarse voxel
    /// width and the vertical LOD that sets the voxel height at every LOD.
    /// </summary>
    public class AxesCLI
    {
        private readonly double coarseVoxelWidth_;
        private readonly double[] origin_;
        private readonly double rotation_;
        private readonly int verticalLOD_;

        public AxesCLI(double coarseVoxelWidth, List<double> voxelOrigin, double voxelRotation, int verticalLOD)
        {
            if (!(coarseVoxelWidth > 0.0) || double.IsInfinity(coarseVoxelWidth))
            {
                throw new ArgumentException($"The coarse voxel width must be finite and greater than 0, not {coarseVoxelWidth}.");
            }
            coarseVoxelWidth_ = coarseVoxelWidth;
            origin_ = new[] { voxelOrigin[0], voxelOrigin[1], voxelOrigin[2] };
            rotation_ = voxelRotation;
            verticalLOD_ = TypesCLI.ValidateLOD(verticalLOD);
        }

        public List<double> VoxelOrigin() { return new List<double>(origin_); }

        public double VoxelRotation() { return rotation_; }

        public int VerticalLOD() { return verticalLOD_; }

        public double VoxelWidth(int voxelLOD) { return Math.ScaleB(coarseVoxelWidth_, -voxelLOD); }

        internal double VoxelHeight() { return VoxelWidth(verticalLOD_); }

        /// <summary>The sizes of a voxel at the LOD along the frame's X, Y and Z.</summary>
        internal double[] VoxelSizes(int voxelLOD) { return new[] { VoxelWidth(voxelLOD), VoxelWidth(voxelLOD), VoxelHeight() }; }

        public List<int> ContainingVoxel(List<double> point, int voxelLOD)
        {
            return new List<int>(ContainingVoxel(ToFrame(point[0], point[1], point[2]), voxelLOD));
        }

        internal int[] ContainingVoxel(double[] framePoint, int voxelLOD)
        {
            double[] size = VoxelSizes(voxelLOD);
            var indices = new int[3];
            for (int d = 0; d < 3; d++)
            {
                indices[d] = (int)Math.Floor(framePoint[d] / size[d]);
            }
            return indices;
        }

        public List<double> VoxelCorner(List<int> voxelIndices, int voxelLOD)
        {
            return new List<double>(FramePointToWorld(voxelIndices[0], voxelIndices[1], voxelIndices[2], voxelLOD));
        }

        public List<double> VoxelCenter(List<int> voxelIndices, int voxelLOD)
        {
            return new List<double>(FramePointToWorld(voxelIndices[0] + 0.5, voxelIndices[1] + 0.5, voxelIndices[2] + 0.5, voxelLOD));
        }

        /// <summary>A negative distance means no limit.</summary>
        public double ValidateDistance(double distance)
        {
            return distance < 0.0 ? double.MaxValue : distance;
        }

        /// <summary>A point given in voxel units at the LOD, in world coordinates.</summary>
        internal double[] FramePointToWorld(double i, double j, double k, int voxelLOD)
        {
            double[] size = VoxelSizes(voxelLOD);
            double[] p = Turn(i * size[0], j * size[1], rotation_);
            return new[] { origin_[0] + p[0], origin_[1] + p[1], origin_[2] + k * size[2] };
        }

        internal double[] ToFrame(double x, double y, double z)
        {
            double[] p = Turn(x - origin_[0], y - origin_[1], -rotation_);
            return new[] { p[0], p[1], z - origin_[2] };
        }

        /// <summary>A world direction in the frame (turned, not moved).</summary>
        internal double[] DirectionToFrame(double x, double y, double z)
        {
            double[] p = Turn(x, y, -rotation_);
            return new[] { p[0], p[1], z };
        }

        private static double[] Turn(double x, double y, double degrees)
        {
            double r = degrees * Math.PI / 180.0;
            double c = Math.Cos(r), s = Math.Sin(r);
            return new[] { x * c - y * s, x * s + y * c };
        }

        internal bool SameAs(AxesCLI other)
        {
            return coarseVoxelWidth_ == other.coarseVoxelWidth_ && rotation_ == other.rotation_ && verticalLOD_ == other.verticalLOD_
                && origin_[0] == other.origin_[0] && origin_[1] == other.origin_[1] && origin_[2] == other.origin_[2];
        }
    }

    /// <summary>Inclusive voxel index bounds at one LOD on an axes.</summary>
    public class ExtentsCLI
    {
        public readonly AxesCLI axesCLI_;
        internal readonly int[] lower_;
        internal readonly int[] upper_;
        internal readonly int lod_;

        public ExtentsCLI(AxesCLI axes, List<int> lowerIndices, List<int> upperIndices, int voxelLOD)
            : this(axes, lowerIndices.ToArray(), upperIndices.ToArray(), voxelLOD)
        {
        }

        internal ExtentsCLI(AxesCLI axes, int[] lower, int[] upper, int voxelLOD)
        {
            for (int d = 0; d < 3; d++)
            {
                if (lower[d] > upper[d])
                {
                    throw new ArgumentException($"The lower index {lower[d]} is above the upper index {upper[d]} on axis {d}.");
                }
            }
            axesCLI_ = axes;
            lower_ = new[] { lower[0], lower[1], lower[2] };
            upper_ = new[] { upper[0], upper[1], upper[2] };
            lod_ = voxelLOD;
        }

        public List<int> LowerIndices() { return new List<int>(lower_); }

        public List<int> UpperIndices() { return new List<int>(upper_); }

        public int VoxelLOD() { return lod_; }

        public bool ContainsVoxel(List<int> voxelIndices) { return Contains(voxelIndices[0], voxelIndices[1], voxelIndices[2]); }

        public List<int> ClosestVoxel(List<int> voxelIndices)
        {
            var closest = new List<int>(3);
            for (int d = 0; d < 3; d++)
            {
                closest.Add(Math.Clamp(voxelIndices[d], lower_[d], upper_[d]));
            }
            return closest;
        }

        /// <summary>X and Y bounds are scaled by 2^d going finer and floor-divided going coarser.</summary>
        public ExtentsCLI RescaledCopy(int newLOD)
        {
            int d = newLOD - lod_;
            int[] lower = (int[])lower_.Clone(), upper = (int[])upper_.Clone();
            for (int a = 0; a < 2; a++)
            {
                lower[a] = d >= 0 ? lower[a] << d : lower[a] >> -d;
                upper[a] = d >= 0 ? upper[a] << d : upper[a] >> -d;
            }
            return new ExtentsCLI(axesCLI_, lower, upper, newLOD);
        }

        public double VoxelCount() { return (double)Size(0) * Size(1) * Size(2); }

        /// <summary>
        /// The extents at another LOD that cover the same region: going finer, the upper bound
        /// reaches the last finer voxel inside the upper voxel; going coarser, floor division.
        /// </summary>
        internal ExtentsCLI CoveringAt(int voxelLOD)
        {
            int d = voxelLOD - lod_;
            if (d <= 0)
            {
                return RescaledCopy(voxelLOD);
            }
            return new ExtentsCLI(axesCLI_, new[] { lower_[0] << d, lower_[1] << d, lower_[2] },
                new[] { ((upper_[0] + 1) << d) - 1, ((upper_[1] + 1) << d) - 1, upper_[2] }, voxelLOD);
        }

        internal int Size(int axis) { return upper_[axis] - lower_[axis] + 1; }

        internal bool Contains(int i, int j, int k)
        {
            return i >= lower_[0] && i <= upper_[0] && j >= lower_[1] && j <= upper_[1] && k >= lower_[2] && k <= upper_[2];
        }

        /// <summary>The position of a voxel in a flat array, X fastest, then Y, then Z.</summary>
        internal int Offset(int i, int j, int k)
        {
            return ((k - lower_[2]) * Size(1) + (j - lower_[1])) * Size(0) + (i - lower_[0]);
        }

        /// <summary>The voxel at a flat array position.</summary>
        internal int[] Voxel(int offset)
        {
            int nx = Size(0), ny = Size(1);
            return new[] { lower_[0] + offset % nx, lower_[1] + offset / nx % ny, lower_[2] + offset / (nx * ny) };
        }

        /// <summary>The smallest extents holding both, at this LOD (the other is converted first).</summary>
        internal ExtentsCLI Union(ExtentsCLI other)
        {
            ExtentsCLI o = other.CoveringAt(lod_);
            return new ExtentsCLI(axesCLI_, new[] { Math.Min(lower_[0], o.lower_[0]), Math.Min(lower_[1], o.lower_[1]), Math.Min(lower_[2], o.lower_[2]) },
                new[] { Math.Max(upper_[0], o.upper_[0]), Math.Max(upper_[1], o.upper_[1]), Math.Max(upper_[2], o.upper_[2]) }, lod_);
        }

        /// <summary>These extents grown by the given number of voxels below and above on each axis.</summary>
        internal ExtentsCLI Grown(int[] below, int[] above)
        {
            return new ExtentsCLI(axesCLI_, new[] { lower_[0] - below[0], lower_[1] - below[1], lower_[2] - below[2] },
                new[] { upper_[0] + above[0], upper_[1] + above[1], upper_[2] + above[2] }, lod_);
        }
    }
}
