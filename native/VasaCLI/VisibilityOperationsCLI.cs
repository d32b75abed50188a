using System;
using System.Collections.Generic;
using System.Linq;

namespace VasaCLI
{
    /// <summary>
    /// Propagated visibility: each voxel gets a value in [0, 1], 0 in filled voxels; an empty voxel
    /// takes the mean of its upstream face neighbours (one per axis, on the viewer's side) weighted
    /// by the sightline's component along that axis in voxels; a neighbour outside the extents counts
    /// as 1. The result holds the empty voxels whose value reaches the threshold.
    /// </summary>
    public static class VisibilityOperationsCLI
    {
        /// <summary>Parallel sightlines travelling along the world direction.</summary>
        public static VoxelModelCLI VisibilityFromDirection(VoxelModelCLI voxelModel, List<double> direction, int voxelLOD, double threshold)
        {
            double[] size = voxelModel.axesCLI_.VoxelSizes(voxelLOD);
            double[] d = voxelModel.axesCLI_.DirectionToFrame(direction[0], direction[1], direction[2]);
            double[] component = { d[0] / size[0], d[1] / size[1], d[2] / size[2] };
            return Visible(voxelModel, voxelModel.Extents(voxelLOD), v => component, v => Math.Sign(d[0]) * v[0] + Math.Sign(d[1]) * v[1] + Math.Sign(d[2]) * v[2], threshold, v => true);
        }

        public static VoxelModelCLI VisibilityFromPoint(VoxelModelCLI voxelModel, List<double> point, int voxelLOD, double maxRadius, double threshold, bool autoAdjustExtents)
        {
            return FromPoint(voxelModel, point, voxelLOD, maxRadius, threshold, autoAdjustExtents, sightline => true);
        }

        /// <summary>Keeps the voxels whose centre lies within angle / 2 degrees of the direction.</summary>
        public static VoxelModelCLI VisibilityWithinCone(VoxelModelCLI voxelModel, List<double> point, List<double> direction, double angle, int voxelLOD, double maxRadius, double threshold, bool autoAdjustExtents)
        {
            return FromPoint(voxelModel, point, voxelLOD, maxRadius, threshold, autoAdjustExtents, s =>
            {
                double dot = s[0] * direction[0] + s[1] * direction[1] + s[2] * direction[2];
                double lengths = Math.Sqrt(s.Sum(x => x * x) * direction.Sum(x => x * x));
                return lengths == 0.0 || Math.Acos(Math.Clamp(dot / lengths, -1.0, 1.0)) * 180.0 / Math.PI <= angle / 2.0;
            });
        }

        /// <summary>Keeps the voxels whose bearing and elevation lie within half the angles of the direction's.</summary>
        public static VoxelModelCLI VisibilityWithinPyramid(VoxelModelCLI voxelModel, List<double> point, List<double> direction, double horizontalAngle, double verticalAngle, int voxelLOD, double maxRadius, double threshold, bool autoAdjustExtents)
        {
            double bearing = Bearing(direction[0], direction[1]), elevation = Elevation(direction[0], direction[1], direction[2]);
            return FromPoint(voxelModel, point, voxelLOD, maxRadius, threshold, autoAdjustExtents, s =>
            {
                double turn = Math.Abs(Bearing(s[0], s[1]) - bearing) % 360.0;
                return Math.Min(turn, 360.0 - turn) <= horizontalAngle / 2.0 && Math.Abs(Elevation(s[0], s[1], s[2]) - elevation) <= verticalAngle / 2.0;
            });
        }

        private static double Bearing(double x, double y) { return Math.Atan2(y, x) * 180.0 / Math.PI; }

        private static double Elevation(double x, double y, double z) { return Math.Atan2(z, Math.Sqrt(x * x + y * y)) * 180.0 / Math.PI; }

        /// <summary>
        /// Sightlines from the voxel holding the point (value 1); only voxels whose centre lies
        /// within maxRadius of the point, and whose sightline (centre less point, in the world) the
        /// filter keeps, can be visible.
        /// </summary>
        private static VoxelModelCLI FromPoint(VoxelModelCLI voxelModel, List<double> point, int voxelLOD, double maxRadius, double threshold, bool autoAdjustExtents, Func<double[], bool> keep)
        {
            AxesCLI axes = voxelModel.axesCLI_;
            int[] source = axes.ContainingVoxel(point, voxelLOD).ToArray();
            ExtentsCLI extents = voxelModel.Extents(voxelLOD);
            if (!extents.Contains(source[0], source[1], source[2]))
            {
                if (!autoAdjustExtents)
                {
                    throw new ArgumentException("The point lies outside the voxel model's extents: move it inside, or set autoAdjustExtents.");
                }
                extents = extents.Union(new ExtentsCLI(axes, source, source, voxelLOD));
            }
            Func<int[], double[]> offset = v => new double[] { v[0] - source[0], v[1] - source[1], v[2] - source[2] };
            return Visible(voxelModel, extents, offset, v => offset(v).Sum(Math.Abs), threshold, v =>
            {
                double[] c = axes.FramePointToWorld(v[0] + 0.5, v[1] + 0.5, v[2] + 0.5, voxelLOD);
                double[] sightline = { c[0] - point[0], c[1] - point[1], c[2] - point[2] };
                return Math.Sqrt(sightline.Sum(x => x * x)) <= maxRadius && keep(sightline);
            });
        }

        /// <summary>
        /// Propagates the values over the extents, given each voxel's sightline component per axis
        /// in voxels (all zero at a viewpoint, whose value is 1), and keeps the visible voxels. The
        /// order puts every voxel after its upstream neighbours.
        /// </summary>
        private static VoxelModelCLI Visible(VoxelModelCLI voxelModel, ExtentsCLI extents, Func<int[], double[]> components, Func<int[], double> order, double threshold, Func<int[], bool> keep)
        {
            VoxelModelCLI grid = voxelModel.ReadAt(extents);
            var values = new double[grid.voxels_.Length];
            var result = new VoxelModelCLI(extents);
            foreach (int n in Enumerable.Range(0, values.Length).OrderBy(n => order(extents.Voxel(n))))
            {
                int[] v = extents.Voxel(n);
                double[] c = components(v);
                double weights = c.Sum(Math.Abs), sum = 0.0;
                for (int a = 0; a < 3; a++)
                {
                    int[] u = (int[])v.Clone();
                    u[a] -= Math.Sign(c[a]);
                    sum += c[a] == 0.0 ? 0.0 : Math.Abs(c[a]) * (extents.Contains(u[0], u[1], u[2]) ? values[extents.Offset(u[0], u[1], u[2])] : 1.0);
                }
                values[n] = grid.voxels_[n] ? 0.0 : weights == 0.0 ? 1.0 : sum / weights;
                result.voxels_[n] = !grid.voxels_[n] && values[n] >= threshold && keep(v);
            }
            return result;
        }
    }
}
