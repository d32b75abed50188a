using System.Collections.Generic;

namespace VasaCLI
{
    /// <summary>One voxel of a model at a LOD.</summary>
    public class VoxelIteratorCLI
    {
        private readonly VoxelModelCLI voxelModel_;
        private readonly int[] indices_;
        private readonly int lod_;
        private readonly bool found_;

        public VoxelIteratorCLI(VoxelModelCLI voxelModel, List<int> voxelIndices, int voxelLOD)
            : this(voxelModel, voxelIndices.ToArray(), voxelLOD, true)
        {
        }

        /// <summary>At the voxel holding the point.</summary>
        public VoxelIteratorCLI(VoxelModelCLI voxelModel, List<double> point, int voxelLOD)
            : this(voxelModel, voxelModel.axesCLI_.ContainingVoxel(point, voxelLOD).ToArray(), voxelLOD, true)
        {
        }

        /// <summary>found is false for a search that found nothing: such an iterator is not valid.</summary>
        internal VoxelIteratorCLI(VoxelModelCLI voxelModel, int[] indices, int voxelLOD, bool found)
        {
            voxelModel_ = voxelModel;
            indices_ = new[] { indices[0], indices[1], indices[2] };
            lod_ = voxelLOD;
            found_ = found;
        }

        public List<int> VoxelIndices() { return new List<int>(indices_); }

        public int VoxelLOD() { return lod_; }

        public bool IsValid() { return found_ && voxelModel_.Extents(lod_).Contains(indices_[0], indices_[1], indices_[2]); }

        public bool IsFilled() { return IsValid() && voxelModel_.IsFilledAt(indices_[0], indices_[1], indices_[2], lod_); }

        public VoxelIteratorCLI Advance(int xOffset, int yOffset, int zOffset)
        {
            return new VoxelIteratorCLI(voxelModel_, new[] { indices_[0] + xOffset, indices_[1] + yOffset, indices_[2] + zOffset }, lod_, found_);
        }

        public List<double> VoxelCenter() { return voxelModel_.axesCLI_.VoxelCenter(VoxelIndices(), lod_); }

        public ExtentsCLI VoxelExtents() { return new ExtentsCLI(voxelModel_.axesCLI_, indices_, indices_, lod_); }
    }

    /// <summary>The layer of a model across one axis (0 X, 1 Y, 2 Z) at one index and LOD.</summary>
    public class SliceIteratorCLI
    {
        private readonly VoxelModelCLI voxelModel_;
        private readonly int dim_;
        private readonly int slice_;
        private readonly int lod_;

        public SliceIteratorCLI(VoxelModelCLI voxelModel, int dimIndex, int sliceIndex, int voxelLOD)
        {
            voxelModel_ = voxelModel;
            dim_ = dimIndex;
            slice_ = sliceIndex;
            lod_ = voxelLOD;
        }

        public List<int> LowerIndices()
        {
            List<int> lower = voxelModel_.Extents(lod_).LowerIndices();
            lower[dim_] = slice_;
            return lower;
        }

        public List<int> UpperIndices()
        {
            List<int> upper = voxelModel_.Extents(lod_).UpperIndices();
            upper[dim_] = slice_;
            return upper;
        }

        public int VoxelLOD() { return lod_; }

        public bool IsValid()
        {
            ExtentsCLI e = voxelModel_.Extents(lod_);
            return slice_ >= e.lower_[dim_] && slice_ <= e.upper_[dim_];
        }

        public SliceIteratorCLI Advance(int offset) { return new SliceIteratorCLI(voxelModel_, dim_, slice_ + offset, lod_); }

        /// <summary>True where at least one finest voxel inside the slice's voxel is filled.</summary>
        public bool[][] SliceBools(bool startAtUpperRow, bool startAtUpperColumn)
        {
            return SliceData(startAtUpperRow, startAtUpperColumn).ConvertAll(row => row.ConvertAll(count => count > 0).ToArray()).ToArray();
        }

        /// <summary>
        /// Per voxel, how many finest voxels inside it are filled. Rows run along the higher of the
        /// two other axes and columns along the lower, from their lowest indices unless a flag asks
        /// for the upper end.
        /// </summary>
        public List<List<int>> SliceData(bool startAtUpperRow, bool startAtUpperColumn)
        {
            int rowAxis = dim_ == 2 ? 1 : 2, columnAxis = dim_ == 0 ? 1 : 0;
            List<int> lower = LowerIndices(), upper = UpperIndices();
            var rows = new List<List<int>>();
            for (int r = 0; r <= upper[rowAxis] - lower[rowAxis]; r++)
            {
                var row = new List<int>();
                for (int c = 0; c <= upper[columnAxis] - lower[columnAxis]; c++)
                {
                    var v = new int[3];
                    v[dim_] = slice_;
                    v[rowAxis] = startAtUpperRow ? upper[rowAxis] - r : lower[rowAxis] + r;
                    v[columnAxis] = startAtUpperColumn ? upper[columnAxis] - c : lower[columnAxis] + c;
                    row.Add(voxelModel_.CountAt(v[0], v[1], v[2], lod_));
                }
                rows.Add(row);
            }
            return rows;
        }

        public ExtentsCLI SliceExtents() { return new ExtentsCLI(voxelModel_.axesCLI_, LowerIndices(), UpperIndices(), lod_); }

        public VoxelModelCLI SliceVoxels() { return voxelModel_.ReadAt(SliceExtents()); }
    }
}
