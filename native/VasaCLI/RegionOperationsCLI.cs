/*
 * Finds face-connected regions of voxels with one value by breadth-first flood fill over flat
 * positions, and builds on them fills of empty regions that touch or avoid the extents' boundary
 * or hold a point, and a split of filled regions into separate models. The Boolean operations read
 * every model at one LOD over shared extents and combine the filled flags per voxel with a rule;
 * the density map sums weights per voxel and picks the voxels of each level.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace VasaCLI
{
    /// <summary>Face-connected regions of the finest voxels that hold one value.</summary>
    internal static class Regions
    {
        /// <summary>Each voxel's region number, in the order of a scan X fastest, then Y, then Z; -1 for the other value.</summary>
        internal static int[] Label(VoxelModelCLI voxelModel, bool value, out int count)
        {
            ExtentsCLI e = voxelModel.extents_;
            // stride makes the flat position x + y * size[0] + z * size[0] * size[1], with x, y
            // and z counted from the lower corner.
            int[] size = { e.Size(0), e.Size(1), e.Size(2) }, stride = { 1, size[0], size[0] * size[1] };
            var labels = Enumerable.Repeat(-1, voxelModel.voxels_.Length).ToArray();
            var queue = new Queue<int>();
            count = 0;
            for (int start = 0; start < labels.Length; start++)
            {
                if (labels[start] >= 0 || voxelModel.voxels_[start] != value)
                {
                    continue;
                }
                // Region numbers rise in the order each region's first voxel is met in the scan.
                labels[start] = count;
                queue.Enqueue(start);
                while (queue.Count > 0)
                {
                    int n = queue.Dequeue();
                    for (int a = 0; a < 3; a++)
                    {
                        // position is the voxel's index along axis a; e.g. sizes (4, 3, 2) and n =
                        // 13 give 1 along X, 0 along Y and 1 along Z.
                        int position = n / stride[a] % size[a];
                        foreach (int s in new[] { -1, 1 })
                        {
                            int m = n + s * stride[a];
                            // The bounds test stops a step from wrapping onto the next row or
                            // layer, and labelling on enqueue keeps a voxel from being queued
                            // twice.
                            if (position + s >= 0 && position + s < size[a] && labels[m] < 0 && voxelModel.voxels_[m] == value)
                            {
                                labels[m] = count;
                                queue.Enqueue(m);
                            }
                        }
                    }
                }
                count++;
            }
            return labels;
        }

        /// <summary>Which regions hold a voxel on the boundary of the extents.</summary>
        internal static bool[] Exposed(ExtentsCLI e, int[] labels, int count)
        {
            var exposed = new bool[count];
            for (int n = 0; n < labels.Length; n++)
            {
                int[] v = e.Voxel(n);
                if (labels[n] >= 0 && Enumerable.Range(0, 3).Any(a => v[a] == e.lower_[a] || v[a] == e.upper_[a]))
                {
                    exposed[labels[n]] = true;
                }
            }
            return exposed;
        }

        /// <summary>A copy of the model with the empty regions (labelled by Label) that the rule picks filled.</summary>
        internal static VoxelModelCLI FillEmpty(VoxelModelCLI voxelModel, int[] labels, Func<int, bool> fillRegion)
        {
            // The result starts from the model's own values and |= only adds, so filled voxels
            // stay filled; a label of -1 marks a filled voxel and skips the rule.
            VoxelModelCLI result = voxelModel.ReadAt(voxelModel.extents_);
            for (int n = 0; n < labels.Length; n++)
            {
                result.voxels_[n] |= labels[n] >= 0 && fillRegion(labels[n]);
            }
            return result;
        }
    }

    public static class FillOperationsCLI
    {
        public static VoxelModelCLI FillExposedRegions(VoxelModelCLI voxelModel)
        {
            int[] labels = Regions.Label(voxelModel, false, out int count);
            bool[] exposed = Regions.Exposed(voxelModel.extents_, labels, count);
            // Filling the empty regions that touch the boundary leaves only the enclosed cavities
            // empty.
            return Regions.FillEmpty(voxelModel, labels, region => exposed[region]);
        }

        public static VoxelModelCLI FillEnclosedRegions(VoxelModelCLI voxelModel)
        {
            int[] labels = Regions.Label(voxelModel, false, out int count);
            bool[] exposed = Regions.Exposed(voxelModel.extents_, labels, count);
            return Regions.FillEmpty(voxelModel, labels, region => !exposed[region]);
        }

        /// <summary>Fills the empty region holding the point's voxel; otherwise an unchanged copy.</summary>
        public static VoxelModelCLI FillFromPoint(VoxelModelCLI voxelModel, List<double> point)
        {
            int[] v = voxelModel.axesCLI_.ContainingVoxel(point, voxelModel.FinestLOD()).ToArray();
            if (!voxelModel.extents_.Contains(v[0], v[1], v[2]))
            {
                return voxelModel.ReadAt(voxelModel.extents_);
            }
            int[] labels = Regions.Label(voxelModel, false, out _);
            int start = voxelModel.extents_.Offset(v[0], v[1], v[2]);
            // If the point's voxel is filled its label is -1, and since FillEmpty skips -1 labels
            // before calling the rule, nothing is filled.
            return Regions.FillEmpty(voxelModel, labels, region => region == labels[start]);
        }
    }

    public static class SolidOperationsCLI
    {
        public static VoxelModelCLI Union(List<VoxelModelCLI> voxelModels, int voxelLOD, bool autoAdjustExtents)
        {
            return Combine(voxelModels, voxelLOD, autoAdjustExtents, filled => filled.Any(f => f));
        }

        public static VoxelModelCLI Intersect(List<VoxelModelCLI> voxelModels, int voxelLOD, bool autoAdjustExtents)
        {
            return Combine(voxelModels, voxelLOD, autoAdjustExtents, filled => filled.All(f => f));
        }

        /// <summary>voxelModel1 taken away from voxelModel0.</summary>
        public static VoxelModelCLI Subtract(VoxelModelCLI voxelModel0, VoxelModelCLI voxelModel1, int voxelLOD, bool autoAdjustExtents)
        {
            // The rule gets the filled flags in list order, so index 0 is voxelModel0 and index 1
            // is voxelModel1.
            return Combine(new List<VoxelModelCLI> { voxelModel0, voxelModel1 }, voxelLOD, autoAdjustExtents, filled => filled[0] && !filled[1]);
        }

        /// <summary>Every voxel of the extents flipped, at the finest LOD.</summary>
        public static VoxelModelCLI Invert(VoxelModelCLI voxelModel)
        {
            return VoxelModelCLI.Build(voxelModel.extents_, (i, j, k) => !voxelModel.Get(i, j, k));
        }

        /// <summary>
        /// The models' extents at the LOD: the first model's, or with autoAdjustExtents the
        /// smallest box holding every model's. The models must be on the same axes.
        /// </summary>
        internal static ExtentsCLI CommonExtents(List<VoxelModelCLI> voxelModels, int voxelLOD, bool autoAdjustExtents)
        {
            if (voxelModels.Count == 0)
            {
                throw new ArgumentException("At least one voxel model is needed.");
            }
            TypesCLI.ValidateLOD(voxelLOD);
            ExtentsCLI extents = voxelModels[0].Extents(voxelLOD);
            foreach (VoxelModelCLI voxelModel in voxelModels)
            {
                // Every model, the first included, is compared with the first model's axes, so a
                // mismatch throws even without autoAdjustExtents.
                if (!voxelModel.axesCLI_.SameAs(voxelModels[0].axesCLI_))
                {
                    throw new ArgumentException("The voxel models are on different axes: Relocate one onto the other's axes first.");
                }
                // Without autoAdjustExtents the result keeps the first model's extents, and other
                // models count only inside them.
                extents = autoAdjustExtents ? extents.Union(voxelModel.extents_) : extents;
            }
            return extents;
        }

        private static VoxelModelCLI Combine(List<VoxelModelCLI> voxelModels, int voxelLOD, bool autoAdjustExtents, Func<bool[], bool> rule)
        {
            ExtentsCLI extents = CommonExtents(voxelModels, voxelLOD, autoAdjustExtents);
            return VoxelModelCLI.Build(extents, (i, j, k) => rule(voxelModels.Select(m => m.IsFilledAt(i, j, k, voxelLOD)).ToArray()));
        }
    }

    public static class SpecialOperationsCLI
    {
        public static VoxelModelCLI AutoCrop(VoxelModelCLI voxelModel) { return BasicOperationsCLI.Crop(voxelModel, 0, 0, 0, 0, 0, 0); }

        /// <summary>One model per face-connected region of filled voxels, each over the input's extents.</summary>
        public static List<VoxelModelCLI> AutoSplit(VoxelModelCLI voxelModel)
        {
            // A model with no filled voxel gives count 0 and so an empty list.
            int[] labels = Regions.Label(voxelModel, true, out int count);
            var parts = new List<VoxelModelCLI>();
            for (int region = 0; region < count; region++)
            {
                var part = new VoxelModelCLI(voxelModel.extents_);
                for (int n = 0; n < labels.Length; n++)
                {
                    part.voxels_[n] = labels[n] == region;
                }
                parts.Add(part);
            }
            return parts;
        }

        /// <summary>
        /// A voxel's density is the sum of the weights of the models filled there; one model per
        /// level holds the voxels whose density equals it, over the box holding every model.
        /// </summary>
        public static List<VoxelModelCLI> DensityMap(List<VoxelModelCLI> voxelModels, List<double> weights, List<double> levels, int voxelLOD)
        {
            // An empty model list with no weights gets past this check and is rejected in
            // CommonExtents.
            if (weights.Count != voxelModels.Count)
            {
                throw new ArgumentException($"There are {weights.Count} weights for {voxelModels.Count} voxel models: give one weight per model.");
            }
            ExtentsCLI extents = SolidOperationsCLI.CommonExtents(voxelModels, voxelLOD, true);
            // Reading every model at the shared extents lines up their flat positions, so index n
            // is the same voxel in each.
            VoxelModelCLI[] read = voxelModels.Select(m => m.ReadAt(extents)).ToArray();
            var density = new double[read[0].voxels_.Length];
            for (int m = 0; m < read.Length; m++)
            {
                for (int n = 0; n < density.Length; n++)
                {
                    density[n] += read[m].voxels_[n] ? weights[m] : 0.0;
                }
            }
            return levels.Select(level =>
            {
                var model = new VoxelModelCLI(extents);
                for (int n = 0; n < density.Length; n++)
                {
                    // e.g. weights 1 and 2 give density 3 where both models are filled, 2 where
                    // only the second is and 0 where neither is, so a level of 0 picks the voxels
                    // no model fills; the tolerance lets sums of fractional weights match a level.
                    model.voxels_[n] = Math.Abs(density[n] - level) <= 1e-9;
                }
                return model;
            }).ToList();
        }
    }
}
