using VASA.Core;
using VasaCLI;

namespace VASA.Iterators
{
    /// <summary>
    /// SliceIterator object that enables querying a two-dimensional slice of a voxel model.
    /// It can be used to extract equivalent matrix data from a three-dimensional voxel model,
    /// or a portion of it can be extracted into a two-dimensional voxel model or line geometry.
    /// </summary>
    public class SliceIterator
    {
        /// <summary>
        /// SliceIteratorCLI reference.
        /// </summary>
        private readonly SliceIteratorCLI sliceIteratorCLI_;
        
        /// <summary>
        /// Constructs a slice iterator at an X index along a voxel model.
        /// </summary>
        /// <param name="voxelModel">Voxel model.</param>
        /// <param name="sliceXIndex">X index along a voxel model.</param>
        /// <param name="voxelLOD">Level of Detail (LOD), where the finest is 0. -1 indicates the finest LOD.</param>
        /// <returns>Slice iterator.</returns>
        /// <search>SliceIterator,SpawnByXIndex</search>
        public static SliceIterator ByVoxelModelAndXIndex(VoxelModel voxelModel, int sliceXIndex, int voxelLOD = -1)
        {
            // The LOD is checked against the model's finest LOD before the native iterator is
            // built, so -1 becomes a concrete level.
            voxelLOD = TypesCLI.ValidateLOD(voxelLOD, voxelModel.FinestLOD());
            // Dimension index 0 picks the X axis; the Y and Z factories pass 1 and 2.
            return new SliceIterator(voxelModel, 0, sliceXIndex, voxelLOD);
        }

        /// <summary>
        /// Constructs a slice iterator at a Y index along a voxel model.
        /// </summary>
        /// <param name="voxelModel">Voxel model.</param>
        /// <param name="sliceYIndex">Y index along a voxel model.</param>
        /// <param name="voxelLOD">Level of Detail (LOD), where the finest is 0. -1 indicates the finest LOD.</param>
        /// <returns>Slice iterator.</returns>
        /// <search>SliceIterator,SpawnByYIndex</search>
        public static SliceIterator ByVoxelModelAndYIndex(VoxelModel voxelModel, int sliceYIndex, int voxelLOD = -1)
        {
            voxelLOD = TypesCLI.ValidateLOD(voxelLOD, voxelModel.FinestLOD());
            return new SliceIterator(voxelModel, 1, sliceYIndex, voxelLOD);
        }

        /// <summary>
        /// Constructs a slice iterator at a Z index along a voxel model.
        /// </summary>
        /// <param name="voxelModel">Voxel model.</param>
        /// <param name="sliceZIndex">Z index along a voxel model.</param>
        /// <param name="voxelLOD">Level of Detail (LOD), where the finest is 0. -1 indicates the finest LOD.</param>
        /// <returns>Slice iterator.</returns>
        /// <search>SliceIterator,SpawnByZIndex</search>
        public static SliceIterator ByVoxelModelAndZIndex(VoxelModel voxelModel, int sliceZIndex, int voxelLOD = -1)
        {
            voxelLOD = TypesCLI.ValidateLOD(voxelLOD, voxelModel.FinestLOD());
            return new SliceIterator(voxelModel, 2, sliceZIndex, voxelLOD);
        }

        /// <summary>
        /// Gets the low indices of the voxel model sliced at the specified index.
        /// </summary>
        /// <returns>Low indices.</returns>
        /// <search>SliceIterator,LowerIndices</search>
        public System.Collections.Generic.List<int> LowerIndices()
        {
            return sliceIteratorCLI_.LowerIndices();
        }

        /// <summary>
        /// Gets the high indices of the voxel model sliced at the specified index.
        /// </summary>
        /// <returns>Up to indices.</returns>
        /// <search>SliceIterator,UpperIndices</search>
        public System.Collections.Generic.List<int> UpperIndices()
        {
            return sliceIteratorCLI_.UpperIndices();
        }

        /// <summary>
        /// Gets the Level of Detail (LOD) of the slice, where the finest is 0.
        /// </summary>
        /// <returns>LOD.</returns>
        /// <search>SliceIterator,VoxelLOD</search>
        public int VoxelLOD()
        {
            return sliceIteratorCLI_.VoxelLOD();
        }

        /// <summary>
        /// Checks for a valid slice iterator.
        /// Invalid iterators are returned when advancing this one, possibly outside of the voxel model... etc.
        /// </summary>
        /// <returns>True if valid.</returns>
        /// <search>SliceIterator,IsValid</search>
        public bool IsValid()
        {
            return sliceIteratorCLI_.IsValid();
        }

        /// <summary>
        /// Spawns a new iterator by advancing along an axis.
        /// </summary>
        /// <param name="offset">Offset (can be negative).</param>
        /// <returns>Slice iterator.</returns>
        /// <search>SliceIterator,Advance</search>
        public SliceIterator Advance(int offset)
        {
            // Returns a new iterator and leaves this one as it was; the new one may be invalid if
            // the offset leaves the model.
            return new SliceIterator(sliceIteratorCLI_.Advance(offset));
        }

        /// <summary>
        /// Converts the underlying data from the voxel model into boolean data.
        /// 0 is false and 1 or more is true.
        /// </summary>
        /// <param name="startAtUpperRow">Whether to start building the row matrix from the upper row.</param>
        /// <param name="startAtUpperColumn">Whether to start building the column matrix from the upper column.</param>
        /// <returns>Rows of booleans by columns.</returns>
        /// <search>SliceIterator,SliceBools</search>
        public bool[][] SliceBools(bool startAtUpperRow = false, bool startAtUpperColumn = false)
        {
            // The two flags only set the order in which rows and columns are read; the cell values
            // themselves do not change.
            return sliceIteratorCLI_.SliceBools(startAtUpperRow, startAtUpperColumn);
        }

        /// <summary>
        /// Converts the underlying data from the voxel model into integer data.
        /// </summary>
        /// <param name="startAtUpperRow">Whether to start building the row matrix from the upper row.</param>
        /// <param name="startAtUpperColumn">Whether to start building the column matrix from the upper column.</param>
        /// <returns>Rows of integers by columns.</returns>
        /// <search>SliceIterator,SliceData</search>
        public System.Collections.Generic.List<System.Collections.Generic.List<int>> SliceData(bool startAtUpperRow = false, bool startAtUpperColumn = false)
        {
            return sliceIteratorCLI_.SliceData(startAtUpperRow, startAtUpperColumn);
        }

        /// <summary>
        /// Gets the extents of the slice.
        /// </summary>
        /// <returns>Extents.</returns>
        /// <search>SliceIterator,SliceExtents</search>
        public Extents SliceExtents()
        {
            // Each call wraps the native extents in a new Extents object.
            return new Extents(sliceIteratorCLI_.SliceExtents());
        }

        /// <summary>
        /// Extracts the underlying data into a 2D/1D voxel model.
        /// </summary>
        /// <returns>Voxel model.</returns>
        /// <search>SliceIterator,SliceVoxels</search>
        public VoxelModel SliceVoxels()
        {
            // Produces a new voxel model that holds just this slice's data.
            return new VoxelModel(sliceIteratorCLI_.SliceVoxels());
        }
        
        /// <summary>
        /// Constructs a slice iterator from the voxel model and dimension index at the specified slice index.
        /// </summary>
        /// <param name="voxelModel">Voxel model.</param>
        /// <param name="dimIndex">Dimension index, where X is 0, Y is 1, and Z is 2.</param>
        /// <param name="sliceIndex">Slice index to chop the voxel model into.</param>
        /// <param name="voxelLOD">Level of Detail (LOD), where the finest is 0.</param>
        internal SliceIterator(VoxelModel voxelModel, int dimIndex, int sliceIndex, int voxelLOD)
        {
            sliceIteratorCLI_ = new SliceIteratorCLI(voxelModel.VoxelModelRef(), dimIndex, sliceIndex, voxelLOD);
        }

        /// <summary>
        /// Constructor for a C++ slice iterator.
        /// </summary>
        /// <param name="sliceIteratorCLI">C++ slice iterator.</param>
        internal SliceIterator(SliceIteratorCLI sliceIteratorCLI)
        {
            sliceIteratorCLI_ = sliceIteratorCLI;
        }

        /// <summary>
        /// Gets the reference to this iterator.
        /// </summary>
        /// <returns>SliceIteratorCLI reference.</returns>
        internal SliceIteratorCLI SliceIteratorRef()
        {
            return sliceIteratorCLI_;
        }
    }
}
