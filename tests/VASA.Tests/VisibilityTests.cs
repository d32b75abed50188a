/*
 * Checks the visibility operations on two unit-voxel scenes: a slab under a partial roof seen
 * along parallel sightlines, and a floored room split by a wall seen from a point inside it.
 * Results are read at world points through Seen, and the expected counts show that only empty
 * voxels a sightline reaches are marked, never solid ones.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.DesignScript.Geometry;
using VASA.Core;
using VASA.Iterators;
using VASA.Operations;
using Xunit;
using static Helpers;

public class VisibilityTests
{
    private static Vector V(double x, double y, double z) => Vector.ByCoordinates(x, y, z);

    private static bool Seen(VoxelModel visible, double x, double y, double z) => VoxelIterator.ByVoxelModelAndPoint(visible, P(x, y, z)).IsFilled();

    // Unit voxels: a slab at level 0 over X 0-9 and Y 0-1, a roof at level 3 over X 0-4, open up to level 5.
    private static VoxelModel Roofed() =>
        VoxelModel.ByTriangles(Quad(0.1, 0.1, 9.9, 1.9, 0.5).Concat(Quad(0.1, 0.1, 4.9, 1.9, 3.5)).ToList(), 1, 0, 0).Enlarge(0, 0, 0, 0, 0, 2);

    // Unit voxels: a floor at level 0 over X 0-9 and Y 0-4, and a wall from floor to top at X 5.
    private static VoxelModel Room() =>
        VoxelModel.ByTriangles(Quad(0.1, 0.1, 9.9, 4.9, 0.5).Concat(new List<double> { 5.5, 0.1, 0.1, 5.5, 4.9, 0.1, 5.5, 4.9, 4.9, 5.5, 0.1, 0.1, 5.5, 4.9, 4.9, 5.5, 0.1, 4.9 }).ToList(), 1, 0, 0);

    [Fact]
    public void VisibilityFromDirectionCastsShadowsAlongTheSightlines()
    {
        VoxelModel roofed = Roofed();
        VoxelModel down = VisibilityOperations.VisibilityFromDirection(roofed, V(0, 0, -1));
        // Looking down, the open columns X 5-9 show levels 1 to 5 and the roofed columns X 0-4
        // only levels 4 and 5, so 50 + 20 = 70.
        Assert.Equal(5 * 2 * 5 + 5 * 2 * 2, down.CountFilled());
        Assert.True(Seen(down, 2.5, 0.5, 4.5) && Seen(down, 5.5, 0.5, 1.5));
        // The roof voxel at level 3 itself stays unmarked.
        Assert.False(Seen(down, 2.5, 0.5, 1.5) || Seen(down, 2.5, 0.5, 3.5));

        // Slanted sightlines move the shadow under the roof's edge the way they travel.
        VoxelModel east = VisibilityOperations.VisibilityFromDirection(roofed, V(1, 0, -1));
        VoxelModel west = VisibilityOperations.VisibilityFromDirection(roofed, V(-1, 0, -1));
        // Traced back up and west from level 1, X 5 and X 6 meet the roof at level 3 over X 3 and
        // X 4.
        Assert.False(Seen(east, 5.5, 0.5, 1.5) || Seen(east, 6.5, 0.5, 1.5));
        // Traced back up and east, X 5 and X 3 reach open X 7 and X 5 at level 3, while X 2
        // reaches roofed X 4.
        Assert.True(Seen(west, 5.5, 0.5, 1.5) && Seen(west, 3.5, 0.5, 1.5));
        Assert.False(Seen(west, 2.5, 0.5, 1.5));

        // On axes turned 90 degrees the same world direction casts the same shadow.
        VoxelModel turned = roofed.Relocate(Axes.ByCoarseVoxelWidthAndOrigin(1, P(0, 0, 0), 90, 0));
        Assert.False(Seen(VisibilityOperations.VisibilityFromDirection(turned, V(1, 0, -1)), 5.5, 0.5, 1.5));
        Assert.True(Seen(VisibilityOperations.VisibilityFromDirection(turned, V(-1, 0, -1)), 5.5, 0.5, 1.5));
    }

    [Fact]
    public void VisibilityFromPointStopsAtWallsAndRadius()
    {
        VoxelModel room = Room();
        VoxelModel seen = VisibilityOperations.VisibilityFromPoint(room, P(2.5, 2.5, 2.5));
        // X 0-4 by Y 0-4 at levels 1-4: the floor and the wall at X 5 are solid and hide what lies
        // beyond.
        Assert.Equal(5 * 5 * 4, seen.CountFilled());
        Assert.False(Seen(seen, 7.5, 2.5, 2.5));
        // Offsets (di, dj, dk) with di² + dj² + dk² <= 4, less the one in the floor.
        Assert.Equal(1 + 6 + 12 + 8 + 6 - 1, VisibilityOperations.VisibilityFromPoint(room, P(2.5, 2.5, 2.5), -1, 2).CountFilled());

        // With the default arguments a viewpoint outside the extents throws; the longer call below
        // passes true and is expected to succeed.
        Assert.Throws<ArgumentException>(() => VisibilityOperations.VisibilityFromPoint(room, P(20.5, 2.5, 2.5)));
        VoxelModel outside = VisibilityOperations.VisibilityFromPoint(room, P(20.5, 2.5, 2.5), -1, -1, 0.5, true);
        // The result's extents are expected to reach UpperXOffset 21, one past the viewpoint's
        // voxel at X 20.
        Assert.Equal(20, outside.Extents().UpperXOffset() - 1);
        Assert.True(Seen(outside, 7.5, 2.5, 2.5));
        Assert.False(Seen(outside, 2.5, 2.5, 2.5));
    }

    [Fact]
    public void VisibilityWithinConeKeepsHalfTheAngleRoundTheDirection()
    {
        // A 60-degree cone keeps sightlines within 30 degrees of -X.
        VoxelModel cone = VisibilityOperations.VisibilityWithinCone(Room(), P(2.5, 2.5, 2.5), V(-1, 0, 0), 60);
        // From voxel (2, 2, 2), offset (-2, 0, 0) lies on the axis and (-2, 1, 0) is about 26.6
        // degrees off, both inside.
        Assert.True(Seen(cone, 0.5, 2.5, 2.5) && Seen(cone, 0.5, 3.5, 2.5));
        // Offset (-2, 2, 0) is 45 degrees off, straight up is 90 and (4, 2, 2) lies behind.
        Assert.False(Seen(cone, 0.5, 4.5, 2.5) || Seen(cone, 2.5, 2.5, 4.5) || Seen(cone, 4.5, 2.5, 2.5));
    }

    [Fact]
    public void VisibilityWithinPyramidBoundsBearingAndElevationApart()
    {
        VoxelModel wide = VisibilityOperations.VisibilityWithinPyramid(Room(), P(2.5, 2.5, 2.5), V(-1, 0, 0), 90, 20);
        // Bearing half-angle 45: offsets (-2, ±2, 0) sit exactly on it and still count as seen.
        Assert.True(Seen(wide, 0.5, 0.5, 2.5) && Seen(wide, 0.5, 4.5, 2.5));
        // Elevation half-angle 10 rejects (-2, 0, 2) at 45 degrees up.
        Assert.False(Seen(wide, 0.5, 2.5, 4.5) || Seen(wide, 4.5, 2.5, 2.5));
        VoxelModel tall = VisibilityOperations.VisibilityWithinPyramid(Room(), P(2.5, 2.5, 2.5), V(-1, 0, 0), 20, 90);
        // Swapped, elevation 45 fits the 45-degree half-angle while bearing 45 now exceeds 10.
        Assert.True(Seen(tall, 0.5, 2.5, 4.5));
        Assert.False(Seen(tall, 0.5, 0.5, 2.5));
    }
}
