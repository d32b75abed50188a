using Autodesk.DesignScript.Geometry;

using VASA.Core;
using VasaCLI;

namespace VASA.Operations
{
    public static class FillOperations
    {
        /// <summary>
        /// Fill exposed regions within the input voxel model.
        /// </summary>
        /// <param name="voxelModel">Voxel model to work with.</param>
        /// <returns>Filled voxel model.</returns>
        /// <search>FillExposedRegions,FillOperations</search>
        public static VoxelModel FillExposedRegions(VoxelModel voxelModel)
        {
            // Returns a new model made by native code from the input reference.
            return new VoxelModel(FillOperationsCLI.FillExposedRegions(voxelModel.VoxelModelRef()));
        }

        /// <summary>
        /// Fill enclosed regions within the input voxel model.
        /// </summary>
        /// <param name="voxelModel">Voxel model to work with.</param>
        /// <returns>Filled voxel model.</returns>
        /// <search>FillEnclosedRegions,FillOperations</search>
        public static VoxelModel FillEnclosedRegions(VoxelModel voxelModel)
        {
            return new VoxelModel(FillOperationsCLI.FillEnclosedRegions(voxelModel.VoxelModelRef()));
        }

        /// <summary>
        /// Fills exposed and enclosed regions from a given point within the input voxel model.
        /// </summary>
        /// <param name="voxelModel">Voxel model to work with.</param>
        /// <param name="point">Point to tag the voxel model with.</param>
        /// <returns>Filled voxel model.</returns>
        /// <search>FillFromPoint,FillOperations</search>
        public static VoxelModel FillFromPoint(VoxelModel voxelModel, Point point)
        {
            // The point is flattened to x, y, z because the native call takes plain coordinates
            // rather than a geometry Point.
            var pointValues = new System.Collections.Generic.List<double>(3){ point.X, point.Y, point.Z };
            // The fill starts from the voxel that contains the point; what happens for a point
            // outside the model is decided in native code.
            return new VoxelModel(FillOperationsCLI.FillFromPoint(voxelModel.VoxelModelRef(), pointValues));
        }
    }
}
