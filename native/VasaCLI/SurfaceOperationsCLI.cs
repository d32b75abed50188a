using System;
using System.Collections.Generic;
using System.Linq;

namespace VasaCLI
{
    /// <summary>
    /// Offsets at the finest LOD. An expansion fills an empty voxel when a filled voxel lies at one
    /// of its neighbourhood's offsets; a reduction empties a filled voxel when an empty voxel does.
    /// Voxels outside the extents count as empty.
    /// </summary>
    public static class SurfaceOperationsCLI
    {
        public static VoxelModelCLI ExpandByOneVoxel(VoxelModelCLI voxelModel, int horizontalAdjacency, int verticalAdjacency, VoxelModelCLI guideVoxels, bool autoAdjustExtents)
        {
            return Offset(voxelModel, Box(horizontalAdjacency, verticalAdjacency), true, guideVoxels, autoAdjustExtents);
        }

        public static VoxelModelCLI ReduceByOneVoxel(VoxelModelCLI voxelModel, int horizontalAdjacency, int verticalAdjacency, VoxelModelCLI guideVoxels, bool autoAdjustExtents)
        {
            return Offset(voxelModel, Box(horizontalAdjacency, verticalAdjacency), false, guideVoxels, autoAdjustExtents);
        }

        public static VoxelModelCLI ExpandHorizontally(VoxelModelCLI voxelModel, int diameterOffset, VoxelModelCLI guideVoxels, bool autoAdjustExtents)
        {
            return Offset(voxelModel, Disc(diameterOffset), true, guideVoxels, autoAdjustExtents);
        }

        public static VoxelModelCLI ReduceHorizontally(VoxelModelCLI voxelModel, int diameterOffset, VoxelModelCLI guideVoxels, bool autoAdjustExtents)
        {
            return Offset(voxelModel, Disc(diameterOffset), false, guideVoxels, autoAdjustExtents);
        }

        // A run grows toward -axis by lower when a filled voxel lies up to lower voxels above an
        // empty one, and shrinks at its -axis end when an empty voxel lies up to lower below.
        public static VoxelModelCLI ExpandAlongX(VoxelModelCLI voxelModel, int lowerOffset, int upperOffset, VoxelModelCLI guideVoxels, bool autoAdjustExtents)
        {
            return Offset(voxelModel, Line(0, -upperOffset, lowerOffset), true, guideVoxels, autoAdjustExtents);
        }

        public static VoxelModelCLI ExpandAlongY(VoxelModelCLI voxelModel, int lowerOffset, int upperOffset, VoxelModelCLI guideVoxels, bool autoAdjustExtents)
        {
            return Offset(voxelModel, Line(1, -upperOffset, lowerOffset), true, guideVoxels, autoAdjustExtents);
        }

        public static VoxelModelCLI ExpandAlongZ(VoxelModelCLI voxelModel, int lowerOffset, int upperOffset, VoxelModelCLI guideVoxels, bool autoAdjustExtents)
        {
            return Offset(voxelModel, Line(2, -upperOffset, lowerOffset), true, guideVoxels, autoAdjustExtents);
        }

        public static VoxelModelCLI ReduceAlongX(VoxelModelCLI voxelModel, int lowerOffset, int upperOffset, VoxelModelCLI guideVoxels, bool autoAdjustExtents)
        {
            return Offset(voxelModel, Line(0, -lowerOffset, upperOffset), false, guideVoxels, autoAdjustExtents);
        }

        public static VoxelModelCLI ReduceAlongY(VoxelModelCLI voxelModel, int lowerOffset, int upperOffset, VoxelModelCLI guideVoxels, bool autoAdjustExtents)
        {
            return Offset(voxelModel, Line(1, -lowerOffset, upperOffset), false, guideVoxels, autoAdjustExtents);
        }

        public static VoxelModelCLI ReduceAlongZ(VoxelModelCLI voxelModel, int lowerOffset, int upperOffset, VoxelModelCLI guideVoxels, bool autoAdjustExtents)
        {
            return Offset(voxelModel, Line(2, -lowerOffset, upperOffset), false, guideVoxels, autoAdjustExtents);
        }

        private static List<int[]> Box(int horizontal, int vertical)
        {
            var offsets = new List<int[]>();
            for (int dz = -vertical; dz <= vertical; dz++)
                for (int dy = -horizontal; dy <= horizontal; dy++)
                    for (int dx = -horizontal; dx <= horizontal; dx++)
                        offsets.Add(new[] { dx, dy, dz });
            return offsets;
        }

        /// <summary>The offsets on the same level within diameterOffset / 2 voxels, centre to centre.</summary>
        internal static List<int[]> Disc(int diameterOffset)
        {
            int r = diameterOffset / 2;
            return Box(r, 0).Where(o => 4 * (o[0] * o[0] + o[1] * o[1]) <= diameterOffset * diameterOffset).ToList();
        }

        private static List<int[]> Line(int axis, int from, int to)
        {
            var offsets = new List<int[]>();
            for (int t = from; t <= to; t++)
            {
                var o = new int[3];
                o[axis] = t;
                offsets.Add(o);
            }
            return offsets;
        }

        private static VoxelModelCLI Offset(VoxelModelCLI voxelModel, List<int[]> offsets, bool expand, VoxelModelCLI guideVoxels, bool autoAdjustExtents)
        {
            ExtentsCLI extents = voxelModel.extents_;
            if (expand && autoAdjustExtents)
            {
                // A filled voxel reaches the voxels at minus each offset.
                int[] below = Enumerable.Range(0, 3).Select(a => Math.Max(0, offsets.Max(o => o[a]))).ToArray();
                int[] above = Enumerable.Range(0, 3).Select(a => Math.Max(0, offsets.Max(o => -o[a]))).ToArray();
                extents = extents.Grown(below, above);
            }
            return VoxelModelCLI.Build(extents, (i, j, k) =>
            {
                bool filled = voxelModel.Get(i, j, k);
                bool changes = filled != expand && offsets.Any(o => voxelModel.Get(i + o[0], j + o[1], k + o[2]) != filled);
                return changes && Guides(guideVoxels, autoAdjustExtents, voxelModel.axesCLI_.FramePointToWorld(i + 0.5, j + 0.5, k + 0.5, extents.lod_)) ? !filled : filled;
            });
        }

        /// <summary>
        /// Whether the guide is filled at a world point (no guide allows everything); outside the
        /// guide's extents counts as not filled, unless autoAdjustExtents.
        /// </summary>
        private static bool Guides(VoxelModelCLI guideVoxels, bool autoAdjustExtents, double[] point)
        {
            if (guideVoxels == null)
            {
                return true;
            }
            int[] v = guideVoxels.axesCLI_.ContainingVoxel(guideVoxels.axesCLI_.ToFrame(point[0], point[1], point[2]), guideVoxels.FinestLOD());
            return guideVoxels.extents_.Contains(v[0], v[1], v[2]) ? guideVoxels.Get(v[0], v[1], v[2]) : autoAdjustExtents;
        }
    }

    /// <summary>The nearest filled voxel at the finest LOD from the voxel holding a point (outside the extents counts as empty).</summary>
    public static class ProximityOperationsCLI
    {
        public static VoxelIteratorCLI NearestFilledAlongX(VoxelModelCLI voxelModel, List<double> point, int lowerOffset, int upperOffset)
        {
            return Nearest(voxelModel, point, AlongAxis(0, lowerOffset, upperOffset));
        }

        public static VoxelIteratorCLI NearestFilledAlongY(VoxelModelCLI voxelModel, List<double> point, int lowerOffset, int upperOffset)
        {
            return Nearest(voxelModel, point, AlongAxis(1, lowerOffset, upperOffset));
        }

        public static VoxelIteratorCLI NearestFilledAlongZ(VoxelModelCLI voxelModel, List<double> point, int lowerOffset, int upperOffset)
        {
            return Nearest(voxelModel, point, AlongAxis(2, lowerOffset, upperOffset));
        }

        /// <summary>On the same level within diameterOffset / 2 voxels; ties go to the lower Y, then the lower X.</summary>
        public static VoxelIteratorCLI NearestFilledHorizontally(VoxelModelCLI voxelModel, List<double> point, int diameterOffset)
        {
            return Nearest(voxelModel, point, SurfaceOperationsCLI.Disc(diameterOffset).OrderBy(o => o[0] * o[0] + o[1] * o[1]).ThenBy(o => o[1]).ThenBy(o => o[0]));
        }

        /// <summary>Offsets 0, -1, +1, -2, +2, ... down to -lowerOffset and up to +upperOffset.</summary>
        private static IEnumerable<int[]> AlongAxis(int axis, int lowerOffset, int upperOffset)
        {
            for (int t = 0; t <= Math.Max(lowerOffset, upperOffset); t++)
            {
                foreach (int s in t == 0 ? new[] { 0 } : new[] { -t, t })
                {
                    if (s >= -lowerOffset && s <= upperOffset)
                    {
                        var o = new int[3];
                        o[axis] = s;
                        yield return o;
                    }
                }
            }
        }

        /// <summary>An iterator at the first filled voxel at the offsets in order, or a not valid one at the start.</summary>
        private static VoxelIteratorCLI Nearest(VoxelModelCLI voxelModel, List<double> point, IEnumerable<int[]> offsets)
        {
            int[] start = voxelModel.axesCLI_.ContainingVoxel(point, voxelModel.FinestLOD()).ToArray();
            foreach (int[] o in offsets)
            {
                int[] v = { start[0] + o[0], start[1] + o[1], start[2] + o[2] };
                if (voxelModel.Get(v[0], v[1], v[2]))
                {
                    return new VoxelIteratorCLI(voxelModel, v, voxelModel.FinestLOD(), true);
                }
            }
            return new VoxelIteratorCLI(voxelModel, start, voxelModel.FinestLOD(), false);
        }
    }
}
