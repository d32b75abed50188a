using System.Collections.Generic;

namespace VasaCLI
{
    public static class VisibilityOperationsCLI
    {
        public static VoxelModelCLI VisibilityFromDirection(VoxelModelCLI voxelModel, List<double> direction, int voxelLOD, double threshold) { throw Pending.Issue(6); }

        public static VoxelModelCLI VisibilityFromPoint(VoxelModelCLI voxelModel, List<double> point, int voxelLOD, double maxRadius, double threshold, bool autoAdjustExtents) { throw Pending.Issue(6); }

        public static VoxelModelCLI VisibilityWithinCone(VoxelModelCLI voxelModel, List<double> point, List<double> direction, double angle, int voxelLOD, double maxRadius, double threshold, bool autoAdjustExtents) { throw Pending.Issue(6); }

        public static VoxelModelCLI VisibilityWithinPyramid(VoxelModelCLI voxelModel, List<double> point, List<double> direction, double horizontalAngle, double verticalAngle, int voxelLOD, double maxRadius, double threshold, bool autoAdjustExtents) { throw Pending.Issue(6); }
    }
}
