using System.Collections.Generic;

using Autodesk.DesignScript.Geometry;

using VASA.Core;
using VasaCLI;

namespace VASA.Iterators
{
    /// <summary>
    /// VoxelIterator object that enables querying for a single voxel in a voxel model.
    /// This iterator is useful for tracking a voxel while advancing it forwards or backwards
    /// synchronously across multiple voxel models.
    /// </summary>
    public class VoxelIterator
    {
        /// <summary>
        /// VoxelIteratorCLI reference.
        /// </summary>
        private readonly VoxelIteratorCLI voxelIteratorCLI_;
        
        /// <summary>
        /// Constructs a voxel iterator at the specified voxel indices along a voxel model.
        /// </summary>
        /// <param name="voxelModel">Voxel model.</param>
        /// <param name="voxelIndices">Voxel indices along a voxel model.</param>
        /// <param name="voxelLOD">Level of Detail (LOD), where the finest is 0. -1 indicates the finest LOD.</param>
        /// <returns>Voxel iterator.</returns>
        /// <search>VoxelIterator,SpawnByIndices</search>
        public static VoxelIterator ByVoxelModelAndIndices(VoxelModel voxelModel, List<int> voxelIndices, int voxelLOD = -1)
        {
            // The LOD is checked against the model's finest LOD first, which turns -1 into a
            // concrete level.
            voxelLOD = TypesCLI.ValidateLOD(voxelLOD, voxelModel.FinestLOD());
            return new VoxelIterator(voxelModel, voxelIndices, voxelLOD);
        }

        /// <summary>
        /// Constructs a voxel iterator at the specified point along a voxel model.
        /// </summary>
        /// <param name="voxelModel">Voxel model.</param>
        /// <param name="point">Point within a voxel model.</param>
        /// <param name="voxelLOD">Level of Detail (LOD), where the finest is 0. -1 indicates the finest LOD.</param>
        /// <returns>Voxel iterator.</returns>
        /// <search>VoxelIterator,SpawnByPoint</search>
        public static VoxelIterator ByVoxelModelAndPoint(VoxelModel voxelModel, Point point, int voxelLOD = -1)
        {
            voxelLOD = TypesCLI.ValidateLOD(voxelLOD, voxelModel.FinestLOD());
            return new VoxelIterator(voxelModel, point, voxelLOD);
        }

        /// <summary>
        /// Gets the indices of the dereferenced voxel.
        /// </summary>
        /// <returns>Voxel indices.</returns>
        /// <search>VoxelIterator,VoxelIndices</search>
        public List<int> VoxelIndices()
        {
            return voxelIteratorCLI_.VoxelIndices();
        }

        /// <summary>
        /// Gets the Level of Detail (LOD) of the voxel, where the finest is 0.
        /// </summary>
        /// <returns>LOD.</returns>
        /// <search>VoxelIterator,VoxelLOD</search>
        public int VoxelLOD()
        {
            return voxelIteratorCLI_.VoxelLOD();
        }

        /// <summary>
        /// Checks whether the voxel was filled or not.
        /// </summary>
        /// <returns>True if filled.</returns>
        /// <search>VoxelIterator,IsFilled</search>
        public bool IsFilled()
        {
            return voxelIteratorCLI_.IsFilled();
        }
        
        /// <summary>
        /// Checks for a valid voxel iterator.
        /// Invalid iterators are returned when advancing this one, possibly outside of the voxel model... etc.
        /// </summary>
        /// <returns>True if valid.</returns>
        /// <search>VoxelIterator,IsValid</search>
        public bool IsValid()
        {
            return voxelIteratorCLI_.IsValid();
        }

        /// <summary>
        /// Spawns a new iterator by advancing along the axes of a three-dimensional voxel model.
        /// </summary>
        /// <param name="xOffset">X offset (can be negative).</param>
        /// <param name="yOffset">Y offset (can be negative).</param>
        /// <param name="zOffset">Z offset (can be negative).</param>
        /// <returns>Voxel iterator.</returns>
        /// <search>VoxelIterator,Advance</search>
        public VoxelIterator Advance(int xOffset = 0, int yOffset = 0, int zOffset = 0)
        {
            // Offsets are applied together in one step; the result may be invalid, so check
            // IsValid before reading from it.
            return new VoxelIterator(voxelIteratorCLI_.Advance(xOffset, yOffset, zOffset));
        }

        /// <summary>
        /// Gets the center point of the voxel.
        /// </summary>
        /// <returns>Voxel center.</returns>
        /// <search>VoxelIterator,VoxelCenter</search>
        public Point VoxelCenter()
        {
            List<double> coordinates = voxelIteratorCLI_.VoxelCenter();
            // The native center is returned as an x, y, z list, which is read by index here.
            return Point.ByCoordinates(coordinates[0], coordinates[1], coordinates[2]);
        }

        /// <summary>
        /// Gets the extents of the voxel.
        /// </summary>
        /// <returns>Extents.</returns>
        /// <search>VoxelIterator,VoxelExtents</search>
        public Extents VoxelExtents()
        {
            return new Extents(voxelIteratorCLI_.VoxelExtents());
        }

        /// <summary>
        /// Constructs a voxel iterator from the voxel model and indices of the specified voxel.
        /// </summary>
        /// <param name="voxelModel">Voxel model.</param>
        /// <param name="voxelIndices">Voxel indices to dereference the voxel model with.</param>
        /// <param name="voxelLOD">Level of Detail (LOD), where the finest is 0.</param>
        internal VoxelIterator(VoxelModel voxelModel, List<int> voxelIndices, int voxelLOD)
        {
            voxelIteratorCLI_ = new VoxelIteratorCLI(voxelModel.VoxelModelRef(), voxelIndices, voxelLOD);
        }

        /// <summary>
        /// Constructs a voxel iterator from the voxel model and a point within the specified voxel.
        /// </summary>
        /// <param name="voxelModel">Voxel model.</param>
        /// <param name="point">Point to convert into voxel indices to dereference the voxel model with.</param>
        /// <param name="voxelLOD">Level of Detail (LOD), where the finest is 0.</param>
        internal VoxelIterator(VoxelModel voxelModel, Point point, int voxelLOD)
        {
            // The point is flattened to x, y, z so native code can find the voxel that contains
            // it.
            List<double> pointValues = new List<double>(3) { point.X, point.Y, point.Z };
            voxelIteratorCLI_ = new VoxelIteratorCLI(voxelModel.VoxelModelRef(), pointValues, voxelLOD);
        }

        /// <summary>
        /// Constructor for a C++ voxel iterator.
        /// </summary>
        /// <param name="voxelIteratorCLI">C++ voxel iterator.</param>
        internal VoxelIterator(VoxelIteratorCLI voxelIteratorCLI)
        {
            voxelIteratorCLI_ = voxelIteratorCLI;
        }

        /// <summary>
        /// Gets the reference to this iterator.
        /// </summary>
        /// <returns>VoxelIteratorCLI reference.</returns>
        internal VoxelIteratorCLI VoxelIteratorRef()
        {
            return voxelIteratorCLI_;
        }
    }
}
