using System.Collections.Generic;

namespace VasaCLI
{
    public class VoxelIteratorCLI
    {
        public VoxelIteratorCLI(VoxelModelCLI voxelModel, List<int> voxelIndices, int voxelLOD) { throw Pending.Issue(3); }

        public VoxelIteratorCLI(VoxelModelCLI voxelModel, List<double> point, int voxelLOD) { throw Pending.Issue(3); }

        public List<int> VoxelIndices() { throw Pending.Issue(3); }

        public int VoxelLOD() { throw Pending.Issue(3); }

        public bool IsValid() { throw Pending.Issue(3); }

        public bool IsFilled() { throw Pending.Issue(3); }

        public VoxelIteratorCLI Advance(int xOffset, int yOffset, int zOffset) { throw Pending.Issue(3); }

        public List<double> VoxelCenter() { throw Pending.Issue(3); }

        public ExtentsCLI VoxelExtents() { throw Pending.Issue(3); }
    }

    public class SliceIteratorCLI
    {
        public SliceIteratorCLI(VoxelModelCLI voxelModel, int dimIndex, int sliceIndex, int voxelLOD) { throw Pending.Issue(3); }

        public List<int> LowerIndices() { throw Pending.Issue(3); }

        public List<int> UpperIndices() { throw Pending.Issue(3); }

        public int VoxelLOD() { throw Pending.Issue(3); }

        public bool IsValid() { throw Pending.Issue(3); }

        public SliceIteratorCLI Advance(int offset) { throw Pending.Issue(3); }

        public bool[][] SliceBools(bool startAtUpperRow, bool startAtUpperColumn) { throw Pending.Issue(3); }

        public List<List<int>> SliceData(bool startAtUpperRow, bool startAtUpperColumn) { throw Pending.Issue(3); }

        public ExtentsCLI SliceExtents() { throw Pending.Issue(3); }

        public VoxelModelCLI SliceVoxels() { throw Pending.Issue(3); }
    }
}
