using System.Collections.Generic;

namespace VasaCLI
{
    public static class FillOperationsCLI
    {
        public static VoxelModelCLI FillExposedRegions(VoxelModelCLI voxelModel) { throw Pending.Issue(4); }

        public static VoxelModelCLI FillEnclosedRegions(VoxelModelCLI voxelModel) { throw Pending.Issue(4); }

        public static VoxelModelCLI FillFromPoint(VoxelModelCLI voxelModel, List<double> point) { throw Pending.Issue(4); }
    }

    public static class SolidOperationsCLI
    {
        public static VoxelModelCLI Union(List<VoxelModelCLI> voxelModels, int voxelLOD, bool autoAdjustExtents) { throw Pending.Issue(4); }

        public static VoxelModelCLI Intersect(List<VoxelModelCLI> voxelModels, int voxelLOD, bool autoAdjustExtents) { throw Pending.Issue(4); }

        public static VoxelModelCLI Subtract(VoxelModelCLI voxelModel0, VoxelModelCLI voxelModel1, int voxelLOD, bool autoAdjustExtents) { throw Pending.Issue(4); }

        public static VoxelModelCLI Invert(VoxelModelCLI voxelModel) { throw Pending.Issue(4); }
    }

    public static class SpecialOperationsCLI
    {
        public static VoxelModelCLI AutoCrop(VoxelModelCLI voxelModel) { return BasicOperationsCLI.Crop(voxelModel, 0, 0, 0, 0, 0, 0); }

        public static List<VoxelModelCLI> AutoSplit(VoxelModelCLI voxelModel) { throw Pending.Issue(4); }

        public static List<VoxelModelCLI> DensityMap(List<VoxelModelCLI> voxelModels, List<double> weights, List<double> levels, int voxelLOD) { throw Pending.Issue(4); }
    }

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
