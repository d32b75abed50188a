using System.Collections.Generic;

namespace VasaCLI
{
    public static class SurfaceOperationsCLI
    {
        public static VoxelModelCLI ExpandByOneVoxel(VoxelModelCLI voxelModel, int horizontalAdjacency, int verticalAdjacency, VoxelModelCLI guideVoxels, bool autoAdjustExtents) { throw Pending.Issue(5); }

        public static VoxelModelCLI ReduceByOneVoxel(VoxelModelCLI voxelModel, int horizontalAdjacency, int verticalAdjacency, VoxelModelCLI guideVoxels, bool autoAdjustExtents) { throw Pending.Issue(5); }

        public static VoxelModelCLI ExpandHorizontally(VoxelModelCLI voxelModel, int diameterOffset, VoxelModelCLI guideVoxels, bool autoAdjustExtents) { throw Pending.Issue(5); }

        public static VoxelModelCLI ReduceHorizontally(VoxelModelCLI voxelModel, int diameterOffset, VoxelModelCLI guideVoxels, bool autoAdjustExtents) { throw Pending.Issue(5); }

        public static VoxelModelCLI ExpandAlongX(VoxelModelCLI voxelModel, int lowerOffset, int upperOffset, VoxelModelCLI guideVoxels, bool autoAdjustExtents) { throw Pending.Issue(5); }

        public static VoxelModelCLI ExpandAlongY(VoxelModelCLI voxelModel, int lowerOffset, int upperOffset, VoxelModelCLI guideVoxels, bool autoAdjustExtents) { throw Pending.Issue(5); }

        public static VoxelModelCLI ExpandAlongZ(VoxelModelCLI voxelModel, int lowerOffset, int upperOffset, VoxelModelCLI guideVoxels, bool autoAdjustExtents) { throw Pending.Issue(5); }

        public static VoxelModelCLI ReduceAlongX(VoxelModelCLI voxelModel, int lowerOffset, int upperOffset, VoxelModelCLI guideVoxels, bool autoAdjustExtents) { throw Pending.Issue(5); }

        public static VoxelModelCLI ReduceAlongY(VoxelModelCLI voxelModel, int lowerOffset, int upperOffset, VoxelModelCLI guideVoxels, bool autoAdjustExtents) { throw Pending.Issue(5); }

        public static VoxelModelCLI ReduceAlongZ(VoxelModelCLI voxelModel, int lowerOffset, int upperOffset, VoxelModelCLI guideVoxels, bool autoAdjustExtents) { throw Pending.Issue(5); }
    }

    public static class ProximityOperationsCLI
    {
        public static VoxelIteratorCLI NearestFilledAlongX(VoxelModelCLI voxelModel, List<double> point, int lowerOffset, int upperOffset) { throw Pending.Issue(5); }

        public static VoxelIteratorCLI NearestFilledAlongY(VoxelModelCLI voxelModel, List<double> point, int lowerOffset, int upperOffset) { throw Pending.Issue(5); }

        public static VoxelIteratorCLI NearestFilledAlongZ(VoxelModelCLI voxelModel, List<double> point, int lowerOffset, int upperOffset) { throw Pending.Issue(5); }

        public static VoxelIteratorCLI NearestFilledHorizontally(VoxelModelCLI voxelModel, List<double> point, int diameterOffset) { throw Pending.Issue(5); }
    }

    public static class VisibilityOperationsCLI
    {
        public static VoxelModelCLI VisibilityFromDirection(VoxelModelCLI voxelModel, List<double> direction, int voxelLOD, double threshold) { throw Pending.Issue(6); }

        public static VoxelModelCLI VisibilityFromPoint(VoxelModelCLI voxelModel, List<double> point, int voxelLOD, double maxRadius, double threshold, bool autoAdjustExtents) { throw Pending.Issue(6); }

        public static VoxelModelCLI VisibilityWithinCone(VoxelModelCLI voxelModel, List<double> point, List<double> direction, double angle, int voxelLOD, double maxRadius, double threshold, bool autoAdjustExtents) { throw Pending.Issue(6); }

        public static VoxelModelCLI VisibilityWithinPyramid(VoxelModelCLI voxelModel, List<double> point, List<double> direction, double horizontalAngle, double verticalAngle, int voxelLOD, double maxRadius, double threshold, bool autoAdjustExtents) { throw Pending.Issue(6); }
    }
}
