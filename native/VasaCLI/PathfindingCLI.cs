/*
 * Finds walking routes through a voxel model. PathModelCLI reads the model once into traversable_,
 * the voxels an agent can stand in, and also snaps points to it and picks sample voxels.
 * DistanceFieldCLI runs Dijkstra from a snapped source over that grid, storing per flat position a
 * distance and the position it was reached from, and PathCLI follows those links back from a
 * sample point. All three index by the flat positions of traversable_'s extents.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace VasaCLI
{
    /// <summary>
    /// The traversable voxels of a model at a LOD for an agent: empty voxels over a filled one,
    /// clear within agentDiameterOffset / 2 voxels on their level and the agentHeightOffset - 1
    /// levels above (outside the extents counts as empty); on their own level, a filled voxel with
    /// an empty one above it is a step of one level that the agent climbs, and does not block.
    /// </summary>
    public class PathModelCLI
    {
        public readonly AxesCLI axesCLI_;
        private readonly int agentDiameterOffset_;
        private readonly int agentHeightOffset_;
        internal readonly VoxelModelCLI traversable_;

        public PathModelCLI(VoxelModelCLI voxelModel, int voxelLOD, int agentDiameterOffset, int agentHeightOffset, bool autoAdjustExtents)
        {
            axesCLI_ = voxelModel.axesCLI_;
            agentDiameterOffset_ = agentDiameterOffset;
            agentHeightOffset_ = agentHeightOffset;
            ExtentsCLI extents = voxelModel.Extents(voxelLOD);
            if (autoAdjustExtents)
            {
                // Growing the upper Z bound by the agent height gives the model's top level room
                // above it; without it, voxels over the topmost filled layer lie outside the
                // extents and cannot be traversable.
                extents = extents.Grown(new[] { 0, 0, 0 }, new[] { 0, 0, agentHeightOffset });
            }
            VoxelModelCLI grid = voxelModel.ReadAt(extents);
            List<int[]> disc = SurfaceOperationsCLI.Disc(agentDiameterOffset);
            // Levels k up to k + max(1, agentHeightOffset) - 1 are checked, so a height of 0 or 1
            // checks only the voxel's own level and a height of 3 checks k, k + 1 and k + 2. Only
            // on level k may a disc voxel be filled, and only if the voxel above it is empty. A
            // voxel on the lowest level is never traversable, as the level below it counts as
            // empty.
            traversable_ = VoxelModelCLI.Build(extents, (i, j, k) => !grid.Get(i, j, k) && grid.Get(i, j, k - 1)
                && Enumerable.Range(0, Math.Max(1, agentHeightOffset)).All(h => disc.All(o => !grid.Get(i + o[0], j + o[1], k + h)
                    || h == 0 && !grid.Get(i + o[0], j + o[1], k + 1))));
        }

        public int VoxelLOD() { return traversable_.FinestLOD(); }

        public int AgentDiameterOffset() { return agentDiameterOffset_; }

        public int AgentHeightOffset() { return agentHeightOffset_; }

        public VoxelModelCLI TraversableVoxels() { return traversable_.ReadAt(traversable_.extents_); }

        public List<List<double>> GenerateSamplePoints(double spacing, int minDiameterOffset, int gridSizeLimit)
        {
            return SampleVoxels(spacing, minDiameterOffset, gridSizeLimit).Select(Center).ToList();
        }

        /// <summary>
        /// In columns every spacing scene units along the frame's X and Y (the first through the
        /// centre of the lower corner voxel), each traversable voxel whose level is traversable all
        /// round it within minDiameterOffset / 2 voxels; X fastest, then Y, then Z.
        /// </summary>
        internal IEnumerable<int[]> SampleVoxels(double spacing, int minDiameterOffset, int gridSizeLimit)
        {
            // The negated test rejects NaN as well as zero and negatives. As this method yields,
            // this check and the limit run only when enumeration starts, not at the call.
            if (!(spacing > 0.0))
            {
                throw new ArgumentException($"The sample spacing must be greater than 0, not {spacing}.");
            }
            ExtentsCLI e = traversable_.extents_;
            double width = axesCLI_.VoxelWidth(e.lod_);
            var columns = new int[2][];
            for (int a = 0; a < 2; a++)
            {
                // The span from the first voxel centre to the upper boundary is Size - 0.5 voxels,
                // and count is how many spaced columns start inside it; e.g. 10 voxels of width 1
                // with spacing 2 give ceil(9.5 / 2) = 5.
                int count = (int)Math.Ceiling((e.Size(a) - 0.5) * width / spacing);
                if (count > gridSizeLimit)
                {
                    throw new InvalidOperationException($"The sample grid would have {count} columns along {(a == 0 ? "X" : "Y")}, more than the grid size limit of {gridSizeLimit}.");
                }
                // Column m is at floor(lower + 0.5 + m * spacing / width); with lower = 0 and the
                // example above this gives indices 0, 2, 4, 6 and 8.
                columns[a] = Enumerable.Range(0, count).Select(m => (int)Math.Floor((e.lower_[a] + 0.5) + m * spacing / width)).ToArray();
            }
            List<int[]> disc = SurfaceOperationsCLI.Disc(minDiameterOffset);
            for (int k = e.lower_[2]; k <= e.upper_[2]; k++)
                foreach (int j in columns[1])
                    foreach (int i in columns[0])
                        if (disc.All(o => traversable_.Get(i + o[0], j + o[1], k)))
                            yield return new[] { i, j, k };
        }

        internal List<double> Center(int[] v) { return new List<double>(axesCLI_.FramePointToWorld(v[0] + 0.5, v[1] + 0.5, v[2] + 0.5, VoxelLOD())); }

        /// <summary>
        /// The voxel holding the point if traversable, else the nearest traversable voxel in its
        /// column within agentHeightOffset levels (below first); null when there is none.
        /// </summary>
        internal int[] Snap(List<double> point)
        {
            int[] v = axesCLI_.ContainingVoxel(point, VoxelLOD()).ToArray();
            // Offsets are tried as 0, -1, +1, -2, +2 and on up to agentHeightOffset, so a voxel
            // below wins over one equally far above.
            for (int h = 0; h <= agentHeightOffset_; h++)
            {
                foreach (int dz in h == 0 ? new[] { 0 } : new[] { -h, h })
                {
                    if (traversable_.Get(v[0], v[1], v[2] + dz))
                    {
                        return new[] { v[0], v[1], v[2] + dz };
                    }
                }
            }
            return null;
        }
    }

    /// <summary>Shortest travel distances over the traversable voxels from a snapped source (Dijkstra).</summary>
    public class DistanceFieldCLI
    {
        public readonly AxesCLI axesCLI_;
        internal readonly PathModelCLI pathModel_;
        internal readonly double[] distances_;
        internal readonly int[] previous_;
        private readonly bool valid_;

        public DistanceFieldCLI(PathModelCLI pathModel, List<double> sourcePoint, double maxDistance)
        {
            axesCLI_ = pathModel.axesCLI_;
            pathModel_ = pathModel;
            VoxelModelCLI t = pathModel.traversable_;
            ExtentsCLI e = t.extents_;
            // -1 marks an unreached voxel; previous_ holds -1 for the source and for unreached
            // voxels, which ends the walk back from any path.
            distances_ = Enumerable.Repeat(-1.0, t.voxels_.Length).ToArray();
            previous_ = Enumerable.Repeat(-1, t.voxels_.Length).ToArray();
            int[] source = pathModel.Snap(sourcePoint);
            valid_ = source != null;
            if (!valid_)
            {
                return;
            }
            double[] size = axesCLI_.VoxelSizes(e.lod_);
            var queue = new PriorityQueue<int, double>();
            int start = e.Offset(source[0], source[1], source[2]);
            distances_[start] = 0.0;
            queue.Enqueue(start, 0.0);
            // A voxel may be queued several times as shorter distances are found; done lets only
            // its first, smallest dequeue expand it and skips the stale entries.
            var done = new bool[distances_.Length];
            while (queue.TryDequeue(out int n, out double distance))
            {
                if (done[n])
                {
                    continue;
                }
                done[n] = true;
                int[] v = e.Voxel(n);
                for (int dz = -1; dz <= 1; dz++)
                    for (int dy = -1; dy <= 1; dy++)
                        for (int dx = -1; dx <= 1; dx++)
                        {
                            // All 26 neighbours except straight up and down are tried, 24 moves in
                            // all, and the target must be traversable; a change of level therefore
                            // always comes with a sideways step.
                            if ((dx == 0 && dy == 0) || !t.Get(v[0] + dx, v[1] + dy, v[2] + dz))
                            {
                                continue;
                            }
                            int m = e.Offset(v[0] + dx, v[1] + dy, v[2] + dz);
                            // The step is the move's length in scene units, so unequal voxel sizes
                            // count; e.g. sizes 1, 1, 0.5 make the move (1, 1, 1) cost sqrt(1 + 1
                            // + 0.25) = 1.5.
                            double step = Math.Sqrt(dx * dx * size[0] * size[0] + dy * dy * size[1] * size[1] + dz * dz * size[2] * size[2]);
                            // A voxel farther than maxDistance never gets a distance, so it stays
                            // at -1 as if unreachable.
                            if (distance + step <= maxDistance && (distances_[m] < 0.0 || distance + step < distances_[m]))
                            {
                                distances_[m] = distance + step;
                                previous_[m] = n;
                                queue.Enqueue(m, distance + step);
                            }
                        }
            }
        }

        public int VoxelLOD() { return pathModel_.VoxelLOD(); }

        public bool IsValid() { return valid_; }

        /// <summary>
        /// In a valid field the source holds 0, so the result is at least 0.
        /// </summary>
        public double FarthestDistance() { return valid_ ? distances_.Max() : -1.0; }

        public double SampleDistance(List<double> samplePoint)
        {
            int n = Reached(samplePoint);
            return n < 0 ? -1.0 : distances_[n];
        }

        /// <summary>The flat position of the voxel the point snaps to, or -1 when it is not reached.</summary>
        internal int Reached(List<double> point)
        {
            int[] v = pathModel_.Snap(point);
            int n = v == null ? -1 : pathModel_.traversable_.extents_.Offset(v[0], v[1], v[2]);
            // A voxel that snaps but was never reached still holds -1 and gives -1.
            return n >= 0 && distances_[n] >= 0.0 ? n : -1;
        }

        public List<double> VoxelDistances() { return new List<double>(distances_); }

        public VoxelModelCLI ReachableVoxels(double distance)
        {
            var reachable = new VoxelModelCLI(pathModel_.traversable_.extents_);
            for (int n = 0; n < distances_.Length; n++)
            {
                reachable.voxels_[n] = distances_[n] >= 0.0 && distances_[n] <= distance;
            }
            return reachable;
        }

        public List<List<double>> GenerateSamplePoints(double spacing, int minDiameterOffset, double minDistance, double maxDistance, int gridSizeLimit)
        {
            ExtentsCLI e = pathModel_.traversable_.extents_;
            // minDistance is raised to 0 so voxels left at -1 are excluded even for a negative
            // minDistance.
            return pathModel_.SampleVoxels(spacing, minDiameterOffset, gridSizeLimit)
                .Where(v => distances_[e.Offset(v[0], v[1], v[2])] >= Math.Max(0.0, minDistance) && distances_[e.Offset(v[0], v[1], v[2])] <= maxDistance)
                .Select(pathModel_.Center).ToList();
        }
    }

    /// <summary>One shortest path from a distance field's source to a sample point.</summary>
    public class PathCLI
    {
        private readonly DistanceFieldCLI distanceField_;
        private readonly List<int> voxels_ = new List<int>();

        public PathCLI(PathModelCLI pathModel, List<double> sourcePoint, List<double> samplePoint)
            : this(new DistanceFieldCLI(pathModel, sourcePoint, double.MaxValue), samplePoint)
        {
        }

        public PathCLI(DistanceFieldCLI distanceField, List<double> samplePoint)
        {
            distanceField_ = distanceField;
            // The walk starts at the sample's voxel and follows previous_ until the source's -1,
            // so voxels_ runs from sample to source; an unreached sample leaves it empty.
            for (int n = distanceField.Reached(samplePoint); n >= 0; n = distanceField.previous_[n])
            {
                voxels_.Add(n);
            }
        }

        public int VoxelLOD() { return distanceField_.VoxelLOD(); }

        public bool IsValid() { return voxels_.Count > 0; }

        public List<List<double>> PointsFromSampleToSource()
        {
            ExtentsCLI e = distanceField_.pathModel_.traversable_.extents_;
            return voxels_.Select(n => distanceField_.pathModel_.Center(e.Voxel(n))).ToList();
        }

        public List<List<double>> PointsFromSourceToSample()
        {
            List<List<double>> points = PointsFromSampleToSource();
            points.Reverse();
            return points;
        }

        /// <summary>
        /// voxels_[0] is the sample's voxel, whose distance is the whole path's length.
        /// </summary>
        public double PathLength() { return IsValid() ? distanceField_.distances_[voxels_[0]] : -1.0; }

        public VoxelModelCLI PathVoxels()
        {
            var path = new VoxelModelCLI(distanceField_.pathModel_.traversable_.extents_);
            voxels_.ForEach(n => path.voxels_[n] = true);
            return path;
        }
    }
}
