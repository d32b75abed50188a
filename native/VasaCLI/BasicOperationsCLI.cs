using System;
using System.Collections.Generic;

namespace VasaCLI
{
    public static class BasicOperationsCLI
    {
        public static bool IsEmpty(VoxelModelCLI voxelModel) { return Array.IndexOf(voxelModel.voxels_, true) < 0; }

        public static bool IsFull(VoxelModelCLI voxelModel) { return Array.IndexOf(voxelModel.voxels_, false) < 0; }

        public static double CountFilled(VoxelModelCLI voxelModel, int voxelLOD)
        {
            bool[] voxels = voxelModel.ReadAt(voxelModel.Extents(voxelLOD)).voxels_;
            return Array.FindAll(voxels, filled => filled).Length;
        }

        public static VoxelModelCLI Crop(VoxelModelCLI voxelModel, int lowerXDepth, int upperXDepth, int lowerYDepth, int upperYDepth, int lowerZDepth, int upperZDepth) { throw Pending.Issue(3); }

        public static VoxelModelCLI Enlarge(VoxelModelCLI voxelModel, int lowerXPadding, int upperXPadding, int lowerYPadding, int upperYPadding, int lowerZPadding, int upperZPadding) { throw Pending.Issue(3); }

        public static VoxelModelCLI Relocate(VoxelModelCLI voxelModel, AxesCLI newAxes) { throw Pending.Issue(3); }

        public static VoxelModelCLI Resize(VoxelModelCLI voxelModel, ExtentsCLI newExtents) { throw Pending.Issue(3); }

        public static VoxelModelCLI Refine(VoxelModelCLI voxelModel, int newFinestLOD) { throw Pending.Issue(3); }
    }

    /// <summary>The placeholders of the parts that later issues implement.</summary>
    internal static class Pending
    {
        private static readonly Dictionary<int, string> parts = new Dictionary<int, string>
        {
            { 3, "basic edits, iterators, STL and meshes" },
            { 4, "fill, boolean and special operations" },
            { 5, "surface and proximity operations" },
            { 6, "visibility operations" },
            { 7, "pathfinding" },
        };

        internal static NotImplementedException Issue(int issue)
        {
            return new NotImplementedException($"Not implemented yet: issue {issue} ({parts[issue]}).");
        }
    }
}
