/*
 * Checks growing and shrinking filled regions by one voxel, by horizontal discs and along single
 * axes, then the nearest-filled-voxel searches, all on unit voxels at LOD 0. Each centre given to
 * Voxels is repeated three times as a degenerate triangle, so it fills just the voxel holding it.
 * Bounds are read, often after AutoCrop, to show how far each operation moved the filled region or
 * its extents.
 */
using System.Collections.Generic;
using System.Linq;
using VASA.Core;
using VASA.Iterators;
using VASA.Operations;
using Xunit;
using static Helpers;

public class SurfaceProximityTests
{
    // Unit voxels (coarse width 1, vertical LOD 0, finest LOD 0) filled at the given centres.
    private static VoxelModel Voxels(params double[] centres) =>
        VoxelModel.ByTriangles(centres.Chunk(3).SelectMany(c => c.Concat(c).Concat(c)).ToList(), 1, 0, 0);

    /// <summary>
    /// Fills voxel (0,0,0) only.
    /// </summary>
    private static VoxelModel Single() => Voxels(0.5, 0.5, 0.5);

    private static int[] Bounds(VoxelModel m) => m.Extents().LowerIndices().Concat(m.Extents().UpperIndices()).ToArray();

    [Fact]
    public void ExpandAndReduceByOneVoxelFollowAdjacencyGuideAndExtents()
    {
        // Enlarging by two gives extents -2 to 2 on each axis round the single voxel, room to
        // grow.
        VoxelModel room = Single().Enlarge(2, 2, 2, 2, 2, 2);
        // By default growth is flat, a 3 x 3 square on level 0, while 1, 1 grows the 3 x 3 x 3
        // cube; each reduces back to one voxel by its own rule, but flat reduction of the cube
        // keeps the centre column on all three levels.
        VoxelModel flat = SurfaceOperations.ExpandByOneVoxel(room);
        VoxelModel cube = SurfaceOperations.ExpandByOneVoxel(room, 1, 1);
        Assert.Equal((9.0, 27.0), (flat.CountFilled(), cube.CountFilled()));
        Assert.Equal(1, SurfaceOperations.ReduceByOneVoxel(flat).CountFilled());
        Assert.Equal(1, SurfaceOperations.ReduceByOneVoxel(cube, 1, 1).CountFilled());
        Assert.Equal(3, SurfaceOperations.ReduceByOneVoxel(cube).CountFilled());

        // The guide fills X 0 to 2 on level 0; outside its extents it guides only with autoAdjustExtents.
        VoxelModel guide = VoxelModel.ByTriangles(Quad(0.1, -2.9, 2.9, 2.9, 0.5), 1, 0, 0);
        // The guide covers only X 0 and 1 of the 3 x 3 square, so growth stops at 2 x 3 = 6.
        Assert.Equal(6, SurfaceOperations.ExpandByOneVoxel(room, 1, 0, guide).CountFilled());
        Assert.Equal(9, SurfaceOperations.ExpandByOneVoxel(room, 1, 0, guide, true).CountFilled());
        // Of the cube's 9 voxels on level 0, the 6 at X 0 and 1 lie under the guide and all but
        // the centre are on the edge, so reduction removes 5.
        Assert.Equal(27 - 5, SurfaceOperations.ReduceByOneVoxel(cube, 1, 0, guide).CountFilled());

        // Extents that fit only the one voxel leave no room to grow; with autoAdjustExtents they
        // widen to -1 to 1 and take the whole cube.
        Assert.Equal(1, SurfaceOperations.ExpandByOneVoxel(Single(), 1, 1).CountFilled());
        VoxelModel grown = SurfaceOperations.ExpandByOneVoxel(Single(), 1, 1, null, true);
        Assert.Equal(27, grown.CountFilled());
        Assert.Equal(new[] { -1, -1, -1, 1, 1, 1 }, Bounds(grown));
    }

    [Fact]
    public void HorizontalOffsetsGrowAndShrinkDiscs()
    {
        // A size of 5 gives rows of 3, 5, 5, 5 and 3 voxels over Y -2 to 2, 21 in all; reducing by
        // 5 returns to the centre and by 3 leaves 5.
        VoxelModel disc = SurfaceOperations.ExpandHorizontally(Single(), 5, null, true);
        Assert.Equal(5 + 2 * 5 + 2 * 3, disc.CountFilled());
        Assert.Equal(new[] { -2, -2, 0, 2, 2, 0 }, Bounds(disc));
        Assert.Equal(1, SurfaceOperations.ReduceHorizontally(disc, 5).CountFilled());
        Assert.Equal(5, SurfaceOperations.ReduceHorizontally(disc, 3).CountFilled());
    }

    [Fact]
    public void AxisOffsetsMoveEachEndOfARun()
    {
        // One voxel toward lower X and three toward upper X give X -1 to 3, five voxels; the Y and
        // Z calls take the lower then the upper amount the same way.
        VoxelModel row = SurfaceOperations.ExpandAlongX(Single(), 1, 3, null, true);
        Assert.Equal(5, row.CountFilled());
        Assert.Equal(new[] { -1, 0, 0, 3, 0, 0 }, Bounds(row));
        Assert.Equal(new[] { 0, -2, 0, 0, 0, 0 }, Bounds(SurfaceOperations.ExpandAlongY(Single(), 2, 0, null, true)));
        Assert.Equal(new[] { 0, 0, 0, 0, 0, 2 }, Bounds(SurfaceOperations.ExpandAlongZ(Single(), 0, 2, null, true)));

        // After enlarging, reducing by 2 at the lower end and 1 at the upper end leaves X 1 to 2;
        // the Z and Y cases trim a five-voxel run to 0 to 3 and -3 to -1 the same way.
        VoxelModel shortened = SurfaceOperations.ReduceAlongX(row.Enlarge(1, 1), 2, 1);
        Assert.Equal(new[] { 1, 0, 0, 2, 0, 0 }, Bounds(SpecialOperations.AutoCrop(shortened)));
        VoxelModel column = SurfaceOperations.ExpandAlongZ(Single(), 0, 4, null, true);
        Assert.Equal(new[] { 0, 0, 0, 0, 0, 3 }, Bounds(SpecialOperations.AutoCrop(SurfaceOperations.ReduceAlongZ(column, 0, 1))));
        VoxelModel wide = SurfaceOperations.ExpandAlongY(Single(), 4, 0, null, true);
        Assert.Equal(new[] { 0, -3, 0, 0, -1, 0 }, Bounds(SpecialOperations.AutoCrop(SurfaceOperations.ReduceAlongY(wide, 1, 1))));
    }

    [Fact]
    public void ProximityFindsTheNearestFilledVoxelOrNone()
    {
        // Filled voxels sit at (0,0,0), (4,0,0), (2,3,0) and (2,0,-2); searches start from empty
        // (2,0,0).
        VoxelModel m = Voxels(0.5, 0.5, 0.5, 4.5, 0.5, 0.5, 2.5, 3.5, 0.5, 2.5, 0.5, -1.5);
        var from2 = P(2.5, 0.5, 0.5);
        List<int> Found(VoxelIterator it) { Assert.True(it.IsValid() && it.IsFilled()); return it.VoxelIndices(); }
        // A tie goes to the lower side.
        Assert.Equal(new List<int> { 0, 0, 0 }, Found(ProximityOperations.NearestFilledAlongX(m, from2, 5, 5)));
        Assert.Equal(new List<int> { 4, 0, 0 }, Found(ProximityOperations.NearestFilledAlongX(m, from2, 1, 5)));
        Assert.Equal(new List<int> { 0, 0, 0 }, Found(ProximityOperations.NearestFilledAlongX(m, P(-0.5, 0.5, 0.5), 0, 1)));
        Assert.Equal(new List<int> { 2, 3, 0 }, Found(ProximityOperations.NearestFilledAlongY(m, from2, 0, 5)));
        Assert.Equal(new List<int> { 2, 0, -2 }, Found(ProximityOperations.NearestFilledAlongZ(m, from2, 3, 0)));
        // Horizontally (0,0,0) beats (4,0,0) by the tie rule and (2,3,0), three away; from (3,2,0)
        // the diagonal neighbour (2,3,0) is nearest.
        Assert.Equal(new List<int> { 0, 0, 0 }, Found(ProximityOperations.NearestFilledHorizontally(m, from2, 4)));
        Assert.Equal(new List<int> { 2, 3, 0 }, Found(ProximityOperations.NearestFilledHorizontally(m, P(3.5, 2.5, 0.5), 4)));

        // Reaches of 1 each way miss both voxels two away, and the failed iterator stays at the
        // start indices; a horizontal reach of 3 finds nothing either, though 4 did.
        VoxelIterator none = ProximityOperations.NearestFilledAlongX(m, from2, 1, 1);
        Assert.False(none.IsValid());
        Assert.Equal(new List<int> { 2, 0, 0 }, none.VoxelIndices());
        Assert.False(ProximityOperations.NearestFilledHorizontally(m, from2, 3).IsValid());
    }
}
