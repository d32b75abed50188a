using Autodesk.DesignScript.Geometry;

using VASA.Core;
using VASA.Iterators;
using VasaCLI;

namespace VASA.Operations
{
    public static class ProximityOperations
    {
        /// <summary>
        /// Finds the nearest filled voxel within the arguments and retrieves its iterator.
        /// </summary>
        /// <param name="voxelModel">Voxel model to work with.</param>
        /// <param name="point">Query point in the voxel model.</param>
        /// <param name="lowerOffset">Low voxel count along the X axis to look around.</param>
        /// <param name="upperOffset">Up to voxel count along the X axis to look around.</param>
        /// <returns>Appropriate voxel iterator.</returns>
        /// <search>NearestFilledAlongX,ProximityOperations</search>
        public static VoxelIterator NearestFilledAlongX(VoxelModel voxelModel, Point point, int lowerOffset, int upperOffset)
        {
            // Coordinates are flattened for the native call, which returns an iterator; callers
            // should check IsValid on the result.
            var pointValues = new System.Collections.Generic.List<double>(3){ point.X, point.Y, point.Z };
            // The search covers lowerOffset voxels below and upperOffset voxels above along X.
            return new VoxelIterator(ProximityOperationsCLI.NearestFilledAlongX(voxelModel.VoxelModelRef(), pointValues, lowerOffset, upperOffset));
        }

        /// <summary>
        /// Finds the nearest filled voxel within the arguments and retrieves its iterator.
        /// </summary>
        /// <param name="voxelModel">Voxel model to work with.</param>
        /// <param name="point">Query point in the voxel model.</param>
        /// <param name="lowerOffset">Low voxel count along the Y axis to look around.</param>
        /// <param name="upperOffset">Up to voxel count along the Y axis to look around.</param>
        /// <returns>Appropriate voxel iterator.</returns>
        /// <search>NearestFilledAlongY,ProximityOperations</search>
        public static VoxelIterator NearestFilledAlongY(VoxelModel voxelModel, Point point, int lowerOffset, int upperOffset)
        {
            var pointValues = new System.Collections.Generic.List<double>(3){ point.X, point.Y, point.Z };
            return new VoxelIterator(ProximityOperationsCLI.NearestFilledAlongY(voxelModel.VoxelModelRef(), pointValues, lowerOffset, upperOffset));
        }

        /// <summary>
        /// Finds the nearest filled voxel within the arguments and retrieves its iterator.
        /// </summary>
        /// <param name="voxelModel">Voxel model to work with.</param>
        /// <param name="point">Query point in the voxel model.</param>
        /// <param name="lowerOffset">Low voxel count along the Z axis to look around.</param>
        /// <param name="upperOffset">Up to voxel count along the Z axis to look around.</param>
        /// <returns>Appropriate voxel iterator.</returns>
        /// <search>NearestFilledAlongZ,ProximityOperations</search>
        public static VoxelIterator NearestFilledAlongZ(VoxelModel voxelModel, Point point, int lowerOffset, int upperOffset)
        {
            var pointValues = new System.Collections.Generic.List<double>(3){ point.X, point.Y, point.Z };
            return new VoxelIterator(ProximityOperationsCLI.NearestFilledAlongZ(voxelModel.VoxelModelRef(), pointValues, lowerOffset, upperOffset));
        }

        /// <summary>
        /// Finds the nearest filled voxel within the arguments and retrieves its iterator.
        /// </summary>
        /// <param name="voxelModel">Voxel model to work with.</param>
        /// <param name="point">Query point in the voxel model.</param>
        /// <param name="diameterOffset">Number of radii to look around.</param>
        /// <returns>Appropriate voxel iterator.</returns>
        /// <search>NearestFilledHorizontally,ProximityOperations</search>
        public static VoxelIterator NearestFilledHorizontally(VoxelModel voxelModel, Point point, int diameterOffset)
        {
            var pointValues = new System.Collections.Generic.List<double>(3){ point.X, point.Y, point.Z };
            // Searches horizontally within diameterOffset; check IsValid, since there may be no
            // filled voxel in range.
            return new VoxelIterator(ProximityOperationsCLI.NearestFilledHorizontally(voxelModel.VoxelModelRef(), pointValues, diameterOffset));
        }
    }
}
