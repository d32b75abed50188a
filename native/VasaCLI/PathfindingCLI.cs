using System.Collections.Generic;

namespace VasaCLI
{
    public class PathModelCLI
    {
        public readonly AxesCLI axesCLI_;

        public PathModelCLI(VoxelModelCLI voxelModel, int voxelLOD, int agentDiameterOffset, int agentHeightOffset, bool autoAdjustExtents) { throw Pending.Issue(7); }

        public int VoxelLOD() { throw Pending.Issue(7); }

        public int AgentDiameterOffset() { throw Pending.Issue(7); }

        public int AgentHeightOffset() { throw Pending.Issue(7); }

        public VoxelModelCLI TraversableVoxels() { throw Pending.Issue(7); }

        public List<List<double>> GenerateSamplePoints(double spacing, int minDiameterOffset, int gridSizeLimit) { throw Pending.Issue(7); }
    }

    public class DistanceFieldCLI
    {
        public readonly AxesCLI axesCLI_;

        public DistanceFieldCLI(PathModelCLI pathModel, List<double> sourcePoint, double maxDistance) { throw Pending.Issue(7); }

        public int VoxelLOD() { throw Pending.Issue(7); }

        public bool IsValid() { throw Pending.Issue(7); }

        public double FarthestDistance() { throw Pending.Issue(7); }

        public double SampleDistance(List<double> samplePoint) { throw Pending.Issue(7); }

        public List<double> VoxelDistances() { throw Pending.Issue(7); }

        public VoxelModelCLI ReachableVoxels(double distance) { throw Pending.Issue(7); }

        public List<List<double>> GenerateSamplePoints(double spacing, int minDiameterOffset, double minDistance, double maxDistance, int gridSizeLimit) { throw Pending.Issue(7); }
    }

    public class PathCLI
    {
        public PathCLI(PathModelCLI pathModel, List<double> sourcePoint, List<double> samplePoint) { throw Pending.Issue(7); }

        public PathCLI(DistanceFieldCLI distanceField, List<double> samplePoint) { throw Pending.Issue(7); }

        public int VoxelLOD() { throw Pending.Issue(7); }

        public bool IsValid() { throw Pending.Issue(7); }

        public List<List<double>> PointsFromSampleToSource() { throw Pending.Issue(7); }

        public List<List<double>> PointsFromSourceToSample() { throw Pending.Issue(7); }

        public double PathLength() { throw Pending.Issue(7); }

        public VoxelModelCLI PathVoxels() { throw Pending.Issue(7); }
    }
}
