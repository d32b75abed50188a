using Autodesk.DesignScript.Runtime;
using VASA.Core;
using VasaCLI;

namespace VASA.Operations
{
    public static class SurfaceOperations
    {
        /// <summary>
        /// Adds a layer of voxel as shrink wrap around the voxel model. Use this to block access to the float regions within the model.
        /// Retains the extents of the input voxel model, if auto adjusting is false.
        /// </summary>
        /// <param name="voxelModel">Voxel model to expand.</param>
        /// <param name="horizontalAdjacency">How far to look around a voxel on the lower horizontal axis.</param>
        /// <param name="verticalAdjacency">How far to look around a voxel on the vertical axis.</param>
        /// <param name="guideVoxels">Expansion is limited within this voxel model, unless auto adjust is required.</param>
        /// <param name="autoAdjustExtents">Auto adjust the guide voxels if the voxel model extends outside of them.</param>
        /// <returns>Expanded voxel model.</returns>
        /// <search>ExpandByOneVoxel,SurfaceOperations</search>
        public static VoxelModel ExpandByOneVoxel(VoxelModel voxelModel, int horizontalAdjacency = 1, int verticalAdjacency = 0, [DefaultArgument("null")] VoxelModel guideVoxels = null, bool autoAdjustExtents = false)
        {
            // A null guide stays null and reaches native code as no guide at all, so no
            // VoxelModelRef call is made on it.
            VoxelModelCLI guideVoxelsCLI = null;
            if (guideVoxels != null)
            {
                guideVoxelsCLI = guideVoxels.VoxelModelRef();
            }

            // Native code returns a new model, and the input model reference is passed in as
            // given.
            return new VoxelModel(SurfaceOperationsCLI.ExpandByOneVoxel(voxelModel.VoxelModelRef(), horizontalAdjacency, verticalAdjacency, guideVoxelsCLI, autoAdjustExtents));
        }

        /// <summary>
        /// Removes a layer of voxel from the surface of the voxel model. Use this to adjust the boundary of the voxel model.
        /// Retains the extents of the input voxel model, if auto adjusting is false.
        /// </summary>
        /// <param name="voxelModel">Voxel model to reduce.</param>
        /// <param name="horizontalAdjacency">How far to look around a voxel on the lower horizontal axis.</param>
        /// <param name="verticalAdjacency">How far to look around a voxel on the vertical axis.</param>
        /// <param name="guideVoxels">Reduction is limited within this voxel model, unless auto adjust is required.</param>
        /// <param name="autoAdjustExtents">Auto adjust the guide voxels if the voxel model extends outside of them.</param>
        /// <returns>Reduced voxel model.</returns>
        /// <search>ReduceByOneVoxel,SurfaceOperations</search>
        public static VoxelModel ReduceByOneVoxel(VoxelModel voxelModel, int horizontalAdjacency = 1, int verticalAdjacency = 0, [DefaultArgument("null")] VoxelModel guideVoxels = null, bool autoAdjustExtents = false)
        {
            VoxelModelCLI guideVoxelsCLI = null;
            if (guideVoxels != null)
            {
                guideVoxelsCLI = guideVoxels.VoxelModelRef();
            }

            // Same null-guide rule as in the expand operations; native code does the reduction.
            return new VoxelModel(SurfaceOperationsCLI.ReduceByOneVoxel(voxelModel.VoxelModelRef(), horizontalAdjacency, verticalAdjacency, guideVoxelsCLI, autoAdjustExtents));
        }

        /// <summary>
        /// Adds a layer of voxel circumferences horizontally around the voxel model. Use this to introduce a width offset to the model.
        /// Retains the extents of the input voxel model, if auto adjusting is false.
        /// </summary>
        /// <param name="voxelModel">Voxel model to expand.</param>
        /// <param name="diameterOffset">Height in circumferences to expand.</param>
        /// <param name="guideVoxels">Expansion is limited within this voxel model, unless auto adjust is required.</param>
        /// <param name="autoAdjustExtents">Auto adjust the guide voxels if the voxel model extends outside of them.</param>
        /// <returns>Expanded voxel model.</returns>
        /// <search>ExpandHorizontally,SurfaceOperations</search>
        public static VoxelModel ExpandHorizontally(VoxelModel voxelModel, int diameterOffset = 5, [DefaultArgument("null")] VoxelModel guideVoxels = null, bool autoAdjustExtents = false)
        {
            VoxelModelCLI guideVoxelsCLI = null;
            if (guideVoxels != null)
            {
                guideVoxelsCLI = guideVoxels.VoxelModelRef();
            }

            // diameterOffset defaults to 5; its units and its checks are handled by native code.
            return new VoxelModel(SurfaceOperationsCLI.ExpandHorizontally(voxelModel.VoxelModelRef(), diameterOffset, guideVoxelsCLI, autoAdjustExtents));
        }

        /// <summary>
        /// Removes a layer of voxel circumferences horizontally around the voxel model. Use this to introduce a width offset to the model.
        /// Retains the extents of the input voxel model, if auto adjusting is false.
        /// </summary>
        /// <param name="voxelModel">Voxel model to reduce.</param>
        /// <param name="diameterOffset">Height in circumferences to reduce.</param>
        /// <param name="guideVoxels">Reduction is limited within this voxel model, unless auto adjust is required.</param>
        /// <param name="autoAdjustExtents">Auto adjust the guide voxels if the voxel model extends outside of them.</param>
        /// <returns>Reduced voxel model.</returns>
        /// <search>ReduceHorizontally,SurfaceOperations</search>
        public static VoxelModel ReduceHorizontally(VoxelModel voxelModel, int diameterOffset = 5, [DefaultArgument("null")] VoxelModel guideVoxels = null, bool autoAdjustExtents = false)
        {
            VoxelModelCLI guideVoxelsCLI = null;
            if (guideVoxels != null)
            {
                guideVoxelsCLI = guideVoxels.VoxelModelRef();
            }

            // Mirror of ExpandHorizontally, with the same null-guide handling.
            return new VoxelModel(SurfaceOperationsCLI.ReduceHorizontally(voxelModel.VoxelModelRef(), diameterOffset, guideVoxelsCLI, autoAdjustExtents));
        }

        /// <summary>
        /// Adds a layer of voxel around the voxel model along the X axis.
        /// Use this to introduce a height offset.
        /// </summary>
        /// <param name="voxelModel">Voxel model to expand.</param>
        /// <param name="lowerOffset">Low voxel count to expand.</param>
        /// <param name="upperOffset">Up to voxel count to expand.</param>
        /// <param name="guideVoxels">Expansion is limited within this voxel model, unless auto adjust is required.</param>
        /// <param name="autoAdjustExtents">Auto adjust the guide voxels if the voxel model extends outside of them.</param>
        /// <returns>Expanded voxel model.</returns>
        /// <search>ExpandAlongX,SurfaceOperations</search>
        public static VoxelModel ExpandAlongX(VoxelModel voxelModel, int lowerOffset = 1, int upperOffset = 1, [DefaultArgument("null")] VoxelModel guideVoxels = null, bool autoAdjustExtents = false)
        {
            VoxelModelCLI guideVoxelsCLI = null;
            if (guideVoxels != null)
            {
                guideVoxelsCLI = guideVoxels.VoxelModelRef();
            }

            // The lower and upper offsets are separate, so growth along the axis can be one-sided,
            // for example lower 0 and upper 2.
            return new VoxelModel(SurfaceOperationsCLI.ExpandAlongX(voxelModel.VoxelModelRef(), lowerOffset, upperOffset, guideVoxelsCLI, autoAdjustExtents));
        }

        /// <summary>
        /// Adds a layer of voxel around the voxel model along the Y axis.
        /// Use this to introduce a height offset.
        /// </summary>
        /// <param name="voxelModel">Voxel model to expand.</param>
        /// <param name="lowerOffset">Low voxel count to expand.</param>
        /// <param name="upperOffset">Up to voxel count to expand.</param>
        /// <param name="guideVoxels">Expansion is limited within this voxel model, unless auto adjust is required.</param>
        /// <param name="autoAdjustExtents">Auto adjust the guide voxels if the voxel model extends outside of them.</param>
        /// <returns>Expanded voxel model.</returns>
        /// <search>ExpandAlongY,SurfaceOperations</search>
        public static VoxelModel ExpandAlongY(VoxelModel voxelModel, int lowerOffset = 1, int upperOffset = 1, [DefaultArgument("null")] VoxelModel guideVoxels = null, bool autoAdjustExtents = false)
        {
            VoxelModelCLI guideVoxelsCLI = null;
            if (guideVoxels != null)
            {
                guideVoxelsCLI = guideVoxels.VoxelModelRef();
            }

            // The same pattern as ExpandAlongX, applied to the Y axis.
            return new VoxelModel(SurfaceOperationsCLI.ExpandAlongY(voxelModel.VoxelModelRef(), lowerOffset, upperOffset, guideVoxelsCLI, autoAdjustExtents));
        }

        /// <summary>
        /// Adds a layer of voxel around the voxel model along the Z axis.
        /// Use this to introduce a height offset.
        /// </summary>
        /// <param name="voxelModel">Voxel model to expand.</param>
        /// <param name="lowerOffset">Low voxel count to expand.</param>
        /// <param name="upperOffset">Up to voxel count to expand.</param>
        /// <param name="guideVoxels">Expansion is limited within this voxel model, unless auto adjust is required.</param>
        /// <param name="autoAdjustExtents">Auto adjust the guide voxels if the voxel model extends outside of them.</param>
        /// <returns>Expanded voxel model.</returns>
        /// <search>ExpandAlongZ,SurfaceOperations</search>
        public static VoxelModel ExpandAlongZ(VoxelModel voxelModel, int lowerOffset = 1, int upperOffset = 1, [DefaultArgument("null")] VoxelModel guideVoxels = null, bool autoAdjustExtents = false)
        {
            VoxelModelCLI guideVoxelsCLI = null;
            if (guideVoxels != null)
            {
                guideVoxelsCLI = guideVoxels.VoxelModelRef();
            }

            // The same pattern as ExpandAlongX, applied to the Z axis.
            return new VoxelModel(SurfaceOperationsCLI.ExpandAlongZ(voxelModel.VoxelModelRef(), lowerOffset, upperOffset, guideVoxelsCLI, autoAdjustExtents));
        }

        /// <summary>
        /// Removes a layer of voxel from the surface of the voxel model along the X axis.
        /// Use this to introduce a height offset.
        /// </summary>
        /// <param name="voxelModel">Voxel model to reduce.</param>
        /// <param name="lowerOffset">Low voxel count to reduce.</param>
        /// <param name="upperOffset">Up to voxel count to reduce.</param>
        /// <param name="guideVoxels">Reduction is limited within this voxel model, unless auto adjust is required.</param>
        /// <param name="autoAdjustExtents">Auto adjust the guide voxels if the voxel model extends outside of them.</param>
        /// <returns>Reduced voxel model.</returns>
        /// <search>ReduceAlongX,SurfaceOperations</search>
        public static VoxelModel ReduceAlongX(VoxelModel voxelModel, int lowerOffset = 1, int upperOffset = 1, [DefaultArgument("null")] VoxelModel guideVoxels = null, bool autoAdjustExtents = false)
        {
            VoxelModelCLI guideVoxelsCLI = null;
            if (guideVoxels != null)
            {
                guideVoxelsCLI = guideVoxels.VoxelModelRef();
            }

            // Reduces by the lower and upper counts separately along X, with the guide passed as
            // null when none is given.
            return new VoxelModel(SurfaceOperationsCLI.ReduceAlongX(voxelModel.VoxelModelRef(), lowerOffset, upperOffset, guideVoxelsCLI, autoAdjustExtents));
        }

        /// <summary>
        /// Removes a layer of voxel from the surface of the voxel model along the Y axis.
        /// Use this to introduce a height offset.
        /// </summary>
        /// <param name="voxelModel">Voxel model to reduce.</param>
        /// <param name="lowerOffset">Low voxel count to reduce.</param>
        /// <param name="upperOffset">Up to voxel count to reduce.</param>
        /// <param name="guideVoxels">Reduction is limited within this voxel model, unless auto adjust is required.</param>
        /// <param name="autoAdjustExtents">Auto adjust the guide voxels if the voxel model extends outside of them.</param>
        /// <returns>Reduced voxel model.</returns>
        /// <search>ReduceAlongY,SurfaceOperations</search>
        public static VoxelModel ReduceAlongY(VoxelModel voxelModel, int lowerOffset = 1, int upperOffset = 1, [DefaultArgument("null")] VoxelModel guideVoxels = null, bool autoAdjustExtents = false)
        {
            VoxelModelCLI guideVoxelsCLI = null;
            if (guideVoxels != null)
            {
                guideVoxelsCLI = guideVoxels.VoxelModelRef();
            }

            // The same pattern as ReduceAlongX, applied to the Y axis.
            return new VoxelModel(SurfaceOperationsCLI.ReduceAlongY(voxelModel.VoxelModelRef(), lowerOffset, upperOffset, guideVoxelsCLI, autoAdjustExtents));
        }

        /// <summary>
        /// Removes a layer of voxel from the surface of the voxel model along the Z axis.
        /// Use this to introduce a height offset.
        /// </summary>
        /// <param name="voxelModel">Voxel model to reduce.</param>
        /// <param name="lowerOffset">Low voxel count to reduce.</param>
        /// <param name="upperOffset">Up to voxel count to reduce.</param>
        /// <param name="guideVoxels">Reduction is limited within this voxel model, unless auto adjust is required.</param>
        /// <param name="autoAdjustExtents">Auto adjust the guide voxels if the voxel model extends outside of them.</param>
        /// <returns>Reduced voxel model.</returns>
        /// <search>ReduceAlongZ,SurfaceOperations</search>
        public static VoxelModel ReduceAlongZ(VoxelModel voxelModel, int lowerOffset = 1, int upperOffset = 1, [DefaultArgument("null")] VoxelModel guideVoxels = null, bool autoAdjustExtents = false)
        {
            VoxelModelCLI guideVoxelsCLI = null;
            if (guideVoxels != null)
            {
                guideVoxelsCLI = guideVoxels.VoxelModelRef();
            }

            // The same pattern as ReduceAlongX, applied to the Z axis.
            return new VoxelModel(SurfaceOperationsCLI.ReduceAlongZ(voxelModel.VoxelModelRef(), lowerOffset, upperOffset, guideVoxelsCLI, autoAdjustExtents));
        }
    }
}
