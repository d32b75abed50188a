using System;
using System.Collections.Generic;

using VASA.Core;
using VasaCLI;

namespace VASA.Operations
{
    public static class SpecialOperations
    {
        /// <summary>
        /// Quickly reduces the amount of computing required to work with a voxel model by clipping the outer empty voxel rows.
        /// </summary>
        /// <param name="voxelModel">Voxel model.</param>
        /// <returns>Cropped voxel model.</returns>
        /// <search>AutoCrop,SpecialOperations</search>
        public static VoxelModel AutoCrop(VoxelModel voxelModel)
        {
            return new VoxelModel(SpecialOperationsCLI.AutoCrop(voxelModel.VoxelModelRef()));
        }

        /// <summary>
        /// Splits the voxel model into separate voxel models.
        /// </summary>
        /// <param name="voxelModel">Voxel model.</param>
        /// <returns>List of voxel models.</returns>
        /// <search>AutoSplit,SpecialOperations</search>
        public static List<VoxelModel> AutoSplit(VoxelModel voxelModel)
        {
            List<VoxelModelCLI> voxelModelsCLI = SpecialOperationsCLI.AutoSplit(voxelModel.VoxelModelRef());
            List<VoxelModel> voxelModels = new List<VoxelModel>(voxelModelsCLI.Count);
            for (int voxelModelIndex = 0; voxelModelIndex < voxelModelsCLI.Count; ++voxelModelIndex)
            {
                voxelModels.Add(new VoxelModel(voxelModelsCLI[voxelModelIndex]));
            }

            return voxelModels;
        }

        /// <summary>
        /// Adds the input voxel models and displaces the levels where domains overlap.
        /// This may be used for creating a density map to reveal the number of overlapping domains from each collection.
        /// </summary>
        /// <param name="voxelModels">Voxel models.</param>
        /// <param name="levels">Displacement levels per voxel model.</param>
        /// <param name="voxelLOD">Level of Detail (LOD), where the finest is 0. -1 indicates the finest LOD in the input voxel models.</param>
        /// <returns>List of displaced voxel models.</returns>
        /// <search>DensityMap,SpecialOperations</search>
        public static List<VoxelModel> DensityMap(List<VoxelModel> voxelModels, List<double> levels, int voxelLOD = -1)
        {
            // With -1, the LOD becomes the largest FinestLOD among the inputs; with an empty list
            // it stays -1.
            if (voxelLOD == -1)
            {
                for (int voxelModelIndex = 0; voxelModelIndex < voxelModels.Count; ++voxelModelIndex)
                {
                    // Starting from -1, the largest value wins, so for finest LODs 2 and 4 the
                    // result is 4.
                    voxelLOD = Math.Max(voxelLOD, voxelModels[voxelModelIndex].FinestLOD());
                }
            }
            else
            {
                // The result is discarded, so this call only checks the value and does not change
                // voxelLOD.
                TypesCLI.ValidateLOD(voxelLOD);
            }

            var voxelModelsCLI = new List<VoxelModelCLI>(voxelModels.Count);
            var weights = new List<double>(voxelModels.Count);
            for (int voxelModelIndex = 0; voxelModelIndex < voxelModels.Count; ++voxelModelIndex)
            {
                voxelModelsCLI.Add(voxelModels[voxelModelIndex].VoxelModelRef());
                // Every model gets weight 1.0, which makes this the unweighted form of
                // DensityMapWithWeights.
                weights.Add(1.0);
            }

            // Levels are forwarded as given; checking their count against the number of models is
            // left to native code.
            List<VoxelModelCLI> aggregatedVoxelModelsCLI = SpecialOperationsCLI.DensityMap(voxelModelsCLI, weights, levels, voxelLOD);
            var aggregatedVoxelModels = new List<VoxelModel>(aggregatedVoxelModelsCLI.Count);
            for (int aggregatedVoxelModelIndex = 0; aggregatedVoxelModelIndex < aggregatedVoxelModelsCLI.Count; ++aggregatedVoxelModelIndex)
            {
                aggregatedVoxelModels.Add(new VoxelModel(aggregatedVoxelModelsCLI[aggregatedVoxelModelIndex]));
            }

            return aggregatedVoxelModels;
        }

        /// <summary>
        /// Adds the input voxel models and displaces the levels where domains overlap.
        /// This may be used for creating a weighted density map to reveal every combination of domains, rather than
        /// ubiquitously between all other voxel models.
        /// </summary>
        /// <param name="voxelModels">Voxel models.</param>
        /// <param name="weights">Transform multipliers per voxel model.</param>
        /// <param name="levels">Displacement levels per voxel model.</param>
        /// <param name="voxelLOD">Level of Detail (LOD), where the finest is 0. -1 indicates the finest LOD in the input voxel models.</param>
        /// <returns>List of displaced voxel models.</returns>
        /// <search>DensityMapWithWeights,SpecialOperations</search>
        public static List<VoxelModel> DensityMapWithWeights(List<VoxelModel> voxelModels, List<double> weights, List<double> levels, int voxelLOD = -1)
        {
            if (voxelLOD == -1)
            {
                for (int voxelModelIndex = 0; voxelModelIndex < voxelModels.Count; ++voxelModelIndex)
                {
                    // Same rule as DensityMap: the largest finest LOD among the inputs, or -1 when
                    // the list is empty.
                    voxelLOD = Math.Max(voxelLOD, voxelModels[voxelModelIndex].FinestLOD());
                }
            }
            else
            {
                TypesCLI.ValidateLOD(voxelLOD);
            }

            var voxelModelsCLI = new List<VoxelModelCLI>(voxelModels.Count);
            for (int voxelModelIndex = 0; voxelModelIndex < voxelModels.Count; ++voxelModelIndex)
            {
                voxelModelsCLI.Add(voxelModels[voxelModelIndex].VoxelModelRef());
            }

            // Weights and levels are passed through as given, so their counts should match the
            // number of models.
            List<VoxelModelCLI> aggregatedVoxelModelsCLI = SpecialOperationsCLI.DensityMap(voxelModelsCLI, weights, levels, voxelLOD);
            var aggregatedVoxelModels = new List<VoxelModel>(aggregatedVoxelModelsCLI.Count);
            for (int aggregatedVoxelModelIndex = 0; aggregatedVoxelModelIndex < aggregatedVoxelModelsCLI.Count; ++aggregatedVoxelModelIndex)
            {
                aggregatedVoxelModels.Add(new VoxelModel(aggregatedVoxelModelsCLI[aggregatedVoxelModelIndex]));
            }

            return aggregatedVoxelModels;
        }
    }
}
