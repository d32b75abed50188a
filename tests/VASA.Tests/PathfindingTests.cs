/*
 * Checks the walkable voxel model built for an agent, the distance field spread from a source
 * point and paths traced back from a sample point, on a small scene of floor, wall and low plate.
 * Source and sample lie on opposite sides of the wall, so any route must go round its end at Y 8
 * and 9. The last test switches to a finer grid to check how high a step the default agent can
 * climb.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.DesignScript.Geometry;
using VASA.Core;
using VASA.Iterators;
using VASA.Pathfinding;
using Xunit;
using static Helpers;

public class PathfindingTests
{
    /// <summary>
    /// Source and sample stand on level 1, just above the floor, at X 2 and 8 on Y 4; WallTop is
    /// the voxel on top of the wall.
    /// </summary>
    private static readonly Point Source = P(2.5, 4.5, 1.5), Sample = P(8.5, 4.5, 1.5), WallTop = P(5.5, 2.5, 3.5);

    // Unit voxels: a floor at level 0 over X and Y 0-9, a wall at X 5 over Y 0-7 and levels 0-2,
    // and a plate at level 2 over X and Y 1-2.
    private static VoxelModel Scene() => VoxelModel.ByTriangles(Quad(0.1, 0.1, 9.9, 9.9, 0.5)
        .Concat(new List<double> { 5.5, 0.1, 0.1, 5.5, 7.9, 0.1, 5.5, 7.9, 2.9, 5.5, 0.1, 0.1, 5.5, 7.9, 2.9, 5.5, 0.1, 2.9 })
        .Concat(Quad(1.1, 1.1, 2.9, 2.9, 2.5)).ToList(), 1, 0, 0);

    private static PathModel Walkable(int agentHeightOffset = 2) => PathModel.ByVoxelModel(Scene(), -1, 3, agentHeightOffset, true);

    private static bool Holds(VoxelModel m, double x, double y, double z) => VoxelIterator.ByVoxelModelAndPoint(m, P(x, y, z)).IsFilled();

    [Fact]
    public void PathModelKeepsTheAgentClearOfWallsAndLowObstacles()
    {
        // With the last argument true the walkable extents reach level 4, above the scene's top
        // level 2; without it, as checked further down, they stop at 2.
        VoxelModel walkable = Walkable().TraversableVoxels();
        Assert.Equal(4, walkable.Extents().UpperZOffset() - 1);
        // Walkable voxels here lie beyond the wall's far face, past its end at Y 9 and on its top
        // at level 3; the voxel touching the wall, the one at Y 8 beside its end and the second
        // level above the floor are not.
        Assert.True(Holds(walkable, 7.5, 2.5, 1.5) && Holds(walkable, 5.5, 9.5, 1.5) && Holds(walkable, 5.5, 2.5, 3.5));
        Assert.False(Holds(walkable, 6.5, 2.5, 1.5) || Holds(walkable, 5.5, 8.5, 1.5) || Holds(walkable, 7.5, 2.5, 2.5));
        // Under the plate at level 2 only level 1 is free, room for a height offset of 1 but not
        // 2.
        Assert.False(Holds(walkable, 1.5, 1.5, 1.5));
        Assert.True(Holds(Walkable(1).TraversableVoxels(), 1.5, 1.5, 1.5));
        Assert.Equal(2, PathModel.ByVoxelModel(Scene(), -1, 3, 2).TraversableVoxels().Extents().UpperZOffset() - 1);

        // Every sample's X is a centre from 2.5 to 8.5, and no level 1 sample comes within three
        // voxels of the wall at X 5.5; a zero first argument and the extra third argument both
        // throw.
        List<Point> samples = Walkable().GenerateSamplePoints(2, 3);
        Assert.NotEmpty(samples);
        Assert.All(samples, p => Assert.Contains(p.X, new[] { 2.5, 4.5, 6.5, 8.5 }));
        Assert.All(samples.Where(p => p.Z == 1.5), p => Assert.True(Math.Abs(p.X - 5.5) >= 3));
        Assert.Throws<ArgumentException>(() => Walkable().GenerateSamplePoints(0));
        Assert.Throws<InvalidOperationException>(() => Walkable().GenerateSamplePoints(2, 3, 4));
    }

    [Fact]
    public void DistanceFieldWalksRoundTheWallWithinItsReach()
    {
        DistanceField field = DistanceField.ByPathModelAndSourcePoint(Walkable(), Source);
        Assert.True(field.IsValid());
        // Going round the wall's end is longer than the straight 6, hence the lower bound of 8;
        // WallTop is walkable but unreached, so it reads -1.
        double round = field.SampleDistance(Sample);
        Assert.InRange(round, 6 + 2, 20);
        Assert.Equal(-1, field.SampleDistance(WallTop));
        List<double> distances = field.VoxelDistances();
        // The field holds a value for each of the 10 x 10 x 5 voxels of the walkable extents, so
        // counting the ones from 0 to 3 must match the model of voxels within 3.
        Assert.Equal(10 * 10 * 5, distances.Count);
        Assert.Equal(distances.Max(), field.FarthestDistance());
        Assert.Equal(distances.Count(d => d >= 0 && d <= 3), field.ReachableVoxels(3).CountFilled());
        // Samples drawn from distances 3 to 6 all read back inside that band.
        List<Point> band = field.GenerateSamplePoints(2, 1, 3, 6);
        Assert.NotEmpty(band);
        Assert.All(band, p => Assert.InRange(field.SampleDistance(p), 3, 6));

        // Limited to 4 the field stops short of the sample across the wall; a source at Y 8 beside
        // the wall's end is not walkable and gives an invalid field.
        DistanceField near = DistanceField.ByPathModelAndSourcePoint(Walkable(), Source, 4);
        Assert.InRange(near.FarthestDistance(), 3, 4);
        Assert.Equal(-1, near.SampleDistance(Sample));
        Assert.False(DistanceField.ByPathModelAndSourcePoint(Walkable(), P(5.5, 8.5, 1.5)).IsValid());
    }

    [Fact]
    public void PathFollowsTheShortestRouteBetweenItsEnds()
    {
        Path path = Path.ByPathModelAndPoints(Walkable(), Source, Sample);
        Assert.True(path.IsValid());
        // Points run from the sample back to the source and reach Y above 8, round the wall's end;
        // the other direction gives the same X values reversed.
        List<Point> points = path.PointsFromSampleToSource();
        Near(8.5, 4.5, 1.5, points[0]);
        Near(2.5, 4.5, 1.5, points[^1]);
        Assert.Contains(points, p => p.Y > 8);
        Assert.Equal(points.Select(p => p.X).Reverse(), path.PointsFromSourceToSample().Select(p => p.X));
        // Path length and both curves match the field's distance at the sample, and the path has
        // one voxel per point.
        double length = DistanceField.ByPathModelAndSourcePoint(Walkable(), Source).SampleDistance(Sample);
        Assert.Equal(length, path.PathLength(), 9);
        Assert.Equal(length, path.CurveFromSampleToSource().Length, 9);
        Assert.Equal(length, path.CurveFromSourceToSample().Length, 9);
        Assert.Equal(points.Count, path.PathVoxels().CountFilled());

        DistanceField field = DistanceField.ByPathModelAndSourcePoint(Walkable(), Source);
        Assert.Equal(length, Path.ByDistanceFieldAndSamplePoint(field, Sample).PathLength(), 9);
        // WallTop is unreached in the field, so this path is invalid, with no points, length -1
        // and an empty voxel model.
        Path none = Path.ByDistanceFieldAndSamplePoint(field, WallTop);
        Assert.False(none.IsValid());
        Assert.Equal((0, -1.0, true), (none.PointsFromSampleToSource().Count, none.PathLength(), none.PathVoxels().IsEmpty()));
    }

    [Fact]
    public void TheDefaultAgentClimbsAStepOfOneLevelButNotOfTwo()
    {
        // Voxels 0.25 wide and high: a floor at level 0 over X 0-4, a raised floor over X 4-8.
        PathModel Steps(int levels) => PathModel.ByVoxelModel(VoxelModel.ByTriangles(
            Quad(0.1, 0.1, 3.9, 3.9, 0.1).Concat(Quad(4, 0.1, 7.9, 3.9, 0.1 + 0.25 * levels)).ToList(), 1, 2, 2), -1, 7, 4, true);
        // The lower point stands on level 1 above the low floor at finest X 4, the upper point on
        // level 2 at X 24, above the raised floor when the step is one level.
        Point lower = P(1.125, 2.125, 0.3);
        Point upper = P(6.125, 2.125, 0.55);

        // 20 voxels along X, one of them climbing a level.
        Assert.Equal(19 * 0.25 + Math.Sqrt(2) * 0.25, DistanceField.ByPathModelAndSourcePoint(Steps(1), lower).SampleDistance(upper), 9);
        // The path's points sit only at Z 0.375 and 0.625, the centres of levels 1 and 2.
        List<Point> path = Path.ByPathModelAndPoints(Steps(1), lower, upper).PointsFromSourceToSample();
        Assert.Equal(new[] { 0.375, 0.625 }, path.Select(p => p.Z).Distinct());

        // With a two-level step the standing voxel is on level 3 (Z 0.8): walkable, yet neither
        // the field nor a path reaches it from below.
        Assert.Equal(-1, DistanceField.ByPathModelAndSourcePoint(Steps(2), lower).SampleDistance(P(6.125, 2.125, 0.8)));
        Assert.False(Path.ByPathModelAndPoints(Steps(2), lower, P(6.125, 2.125, 0.8)).IsValid());
        Assert.True(Holds(Steps(2).TraversableVoxels(), 6.125, 2.125, 0.8));
    }
}
