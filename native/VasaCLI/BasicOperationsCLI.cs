using System;

namespace VasaCLI
{
    public static class BasicOperationsCLI
    {
        public static bool IsEmpty(VoxelModelCLI voxelModel) { return Array.IndexOf(voxelModel.voxels_, true) < 0; }

        public static bool IsFull(VoxelModelCLI voxelModel) { return Array.IndexOf(voxelModel.voxels_, false) < 0; }

        public static double CountFilled(VoxelModelCLI voxelModel, int voxelLOD)
        {
            bool[] voxels = voxelModel.ReadAt(voxelModel.Extents(voxelLOD)).voxels_;
            return Array.FindAll(voxels, filled => filled).Length;
        }

        /// <summary>
        /// The extents shrink to the box of the filled voxels grown by the depths, never past the
        /// input's extents; an empty model comes back unchanged.
        /// </summary>
        public static VoxelModelCLI Crop(VoxelModelCLI voxelModel, int lowerXDepth, int upperXDepth, int lowerYDepth, int upperYDepth, int lowerZDepth, int upperZDepth)
        {
            ExtentsCLI e = voxelModel.extents_;
            int[] lower = { int.MaxValue, int.MaxValue, int.MaxValue }, upper = { int.MinValue, int.MinValue, int.MinValue };
            for (int n = 0; n < voxelModel.voxels_.Length; n++)
            {
                if (voxelModel.voxels_[n])
                {
                    int[] v = e.Voxel(n);
                    for (int d = 0; d < 3; d++)
                    {
                        lower[d] = Math.Min(lower[d], v[d]);
                        upper[d] = Math.Max(upper[d], v[d]);
                    }
                }
            }
            if (lower[0] > upper[0])
            {
                return voxelModel.ReadAt(e);
            }
            int[] below = { lowerXDepth, lowerYDepth, lowerZDepth }, above = { upperXDepth, upperYDepth, upperZDepth };
            for (int d = 0; d < 3; d++)
            {
                lower[d] = Math.Max(lower[d] - below[d], e.lower_[d]);
                upper[d] = Math.Min(upper[d] + above[d], e.upper_[d]);
            }
            return voxelModel.ReadAt(new ExtentsCLI(voxelModel.axesCLI_, lower, upper, e.lod_));
        }

        /// <summary>The extents grow by the paddings; the new voxels are empty.</summary>
        public static VoxelModelCLI Enlarge(VoxelModelCLI voxelModel, int lowerXPadding, int upperXPadding, int lowerYPadding, int upperYPadding, int lowerZPadding, int upperZPadding)
        {
            return voxelModel.ReadAt(voxelModel.extents_.Grown(new[] { lowerXPadding, lowerYPadding, lowerZPadding }, new[] { upperXPadding, upperYPadding, upperZPadding }));
        }

        /// <summary>
        /// The model resampled onto new axes where it stands in the world: over the new axes'
        /// voxels that cover the world box of its extents.
        /// </summary>
        public static VoxelModelCLI Relocate(VoxelModelCLI voxelModel, AxesCLI newAxes)
        {
            ExtentsCLI e = voxelModel.extents_;
            double[] min = { double.MaxValue, double.MaxValue, double.MaxValue }, max = { double.MinValue, double.MinValue, double.MinValue };
            foreach (int x in new[] { e.lower_[0], e.upper_[0] + 1 })
                foreach (int y in new[] { e.lower_[1], e.upper_[1] + 1 })
                    foreach (int z in new[] { e.lower_[2], e.upper_[2] + 1 })
                    {
                        double[] w = voxelModel.axesCLI_.FramePointToWorld(x, y, z, e.lod_);
                        double[] p = newAxes.ToFrame(w[0], w[1], w[2]);
                        for (int d = 0; d < 3; d++)
                        {
                            min[d] = Math.Min(min[d], p[d]);
                            max[d] = Math.Max(max[d], p[d]);
                        }
                    }
            double[] size = newAxes.VoxelSizes(e.lod_);
            var lower = new int[3];
            var upper = new int[3];
            for (int d = 0; d < 3; d++)
            {
                // A corner a rounding error past a voxel boundary does not take in the next voxel.
                lower[d] = (int)Math.Floor(min[d] / size[d] + 1e-9);
                upper[d] = Math.Max(lower[d], (int)Math.Ceiling(max[d] / size[d] - 1e-9) - 1);
            }
            return Resample(voxelModel, new ExtentsCLI(newAxes, lower, upper, e.lod_));
        }

        /// <summary>The model over new extents, converted (covering) to its finest LOD on their axes.</summary>
        public static VoxelModelCLI Resize(VoxelModelCLI voxelModel, ExtentsCLI newExtents)
        {
            return Resample(voxelModel, newExtents.CoveringAt(voxelModel.FinestLOD()));
        }

        /// <summary>A voxel of the result is filled when its centre lies in a filled voxel of the model.</summary>
        private static VoxelModelCLI Resample(VoxelModelCLI voxelModel, ExtentsCLI extents)
        {
            AxesCLI from = voxelModel.axesCLI_, to = extents.axesCLI_;
            return VoxelModelCLI.Build(extents, (i, j, k) =>
            {
                double[] w = to.FramePointToWorld(i + 0.5, j + 0.5, k + 0.5, extents.lod_);
                int[] v = from.ContainingVoxel(from.ToFrame(w[0], w[1], w[2]), voxelModel.FinestLOD());
                return voxelModel.Get(v[0], v[1], v[2]);
            });
        }

        /// <summary>
        /// The same region at a new finest LOD: finer voxels copy their parent, a coarser voxel is
        /// filled when at least half of the finer voxels inside it are.
        /// </summary>
        public static VoxelModelCLI Refine(VoxelModelCLI voxelModel, int newFinestLOD)
        {
            int d = voxelModel.FinestLOD() - TypesCLI.ValidateLOD(newFinestLOD);
            ExtentsCLI extents = voxelModel.Extents(newFinestLOD);
            if (d <= 0)
            {
                return voxelModel.ReadAt(extents);
            }
            return VoxelModelCLI.Build(extents, (i, j, k) => 2 * voxelModel.CountAt(i, j, k, newFinestLOD) >= 1 << (2 * d));
        }
    }
}
