/*
 * xUnit facts that check the VASA.Core node library against fixed numbers: unit conversion and
 * voxel lookup on turned axes, extents that clamp and rescale, voxel models filled from triangles,
 * points, curves and cuboids, reads at coarser LODs, display and export. Geometry comes from the
 * stub host in stubs/HostApi, whose cuboids reach the voxelizer as triangles. Most facts reuse the
 * shell from Shell, so their counts follow from its 0.25-wide voxels.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.DesignScript.Geometry;
using Autodesk.DesignScript.Interfaces;
using DSCore;
using VASA.Core;
using VASA.Utils;
using Xunit;
using static Helpers;

public class CoreTests
{
    // A shell of 4 x 4 x 4 voxels (0.25 wide) round a 2 x 2 x 2 cavity.
    private static VoxelModel Shell() => VoxelModel.ByGeometry(Box(0.5, 0.5, 0.5, 0.8, 0.8, 0.8), 1.0, 2, 2);

    [Fact]
    public void AxesConvertUnitsAndLocateVoxelsOnAMovedTurnedFrame()
    {
        // The voxel width is the voxel unit over the model unit: 1 m is 1000 mm, 1 in is 2.54 cm
        // and 1 ft is 12 in.
        Assert.Equal(1000, Axes.ByUnitLengthsAndVoxelOrigin(Length.InMillimeters(), Length.InMeters(), P(0, 0, 0)).VoxelWidths()[0], 9);
        Assert.Equal(2.54, Axes.ByUnitLengthsAndVoxelOrigin(Length.InCentimeters(), Length.InInches(), P(0, 0, 0)).VoxelWidths()[0], 9);
        Assert.Equal(12, Axes.ByUnitLengthsAndVoxelOrigin(Length.InInches(), Length.InFeet(), P(0, 0, 0)).VoxelWidths()[0], 9);

        // Turned 90 degrees: the frame's X runs along world Y and its Y along world -X.
        Axes axes = Axes.ByCoarseVoxelWidthAndOrigin(4, P(10, 20, 30), 90, 2);
        // Each LOD halves the coarse width of 4, and the height of 1 is that width halved twice
        // for vertical LOD 2.
        Assert.Equal(new[] { 4, 2, 1, 0.5 }, axes.VoxelWidths().Take(4));
        Assert.Equal(1, axes.VoxelHeight());
        var indices = new List<int> { 2, 1, 0 };
        // Relative to the origin the point is (-1.5, 2.5, 0.5); turned 90 degrees that is frame
        // (2.5, 1.5, 0.5), and with 1-wide voxels at LOD 2 it falls in voxel (2, 1, 0).
        Assert.Equal(indices, axes.ContainingVoxel(P(8.5, 22.5, 30.5), 2));
        // Frame (2, 1, 0) maps back to world origin + 2 along world Y - 1 along world X, giving
        // (9, 22, 30); the upper corner, frame (3, 2, 1), gives (8, 23, 31).
        Near(9, 22, 30, axes.LowerVoxelCorner(indices, 2));
        Near(8, 23, 31, axes.UpperVoxelCorner(indices, 2));
        // The corner and centre calls leave the index list they are given unchanged.
        Assert.Equal(new List<int> { 2, 1, 0 }, indices);
        Near(8.5, 22.5, 30.5, axes.VoxelCenter(indices, 2));

        Assert.Throws<ArgumentOutOfRangeException>(() => axes.ContainingVoxel(P(0, 0, 0), 8));
        Assert.Throws<ArgumentOutOfRangeException>(() => Axes.ByCoarseVoxelWidthAndOrigin(1, P(0, 0, 0), 0, 8));
    }

    [Fact]
    public void AxesDisplayDrawsAxisLinesAndOriginVoxels()
    {
        Axes axes = Axes.ByCoarseVoxelWidthAndOrigin(2, P(1, 1, 1));
        List<Geometry> lines = axes.DisplayAxes();
        Assert.Equal(3, lines.Count);
        Near(51, 1, 1, ((Line)lines[0]).EndPoint);
        Near(1, 1, 21, ((Line)lines[2]).EndPoint);
        Assert.Equal(3 + 9 * 8, axes.DisplayOriginVoxels().Count);
    }

    [Fact]
    public void ExtentsHoldClampAndRescaleIndices()
    {
        Axes axes = Axes.ByCoarseVoxelWidthAndOrigin(1, P(0, 0, 0));
        // Upper offsets are exclusive: 3, 4, 5 give upper indices 2, 3, 4, so each axis holds 5
        // voxels and 5 x 5 x 5 = 125.
        Extents six = Extents.ByAxesAndSixOffsets(axes, -2, 3, -1, 4, 0, 5, 1);
        Assert.Equal(new[] { -2, 3, -1, 4, 0, 5 }, new[] { six.LowerXOffset(), six.UpperXOffset(), six.LowerYOffset(), six.UpperYOffset(), six.LowerZOffset(), six.UpperZOffset() });
        Assert.Equal(new List<int> { 2, 3, 4 }, six.UpperIndices());
        Assert.Equal(125, six.VoxelCount());

        Extents e = Extents.ByAxesAndCornerIndices(axes, new List<int> { 0, 0, 0 }, new List<int> { 3, 1, 2 }, 1);
        Assert.True(e.ContainsVoxel(new List<int> { 3, 1, 2 }));
        Assert.False(e.ContainsVoxel(new List<int> { 4, 1, 2 }));
        // Each index is clamped into the extents: 9 becomes 3, -5 becomes 0 and 2 stays.
        Assert.Equal(new List<int> { 3, 0, 2 }, e.ClosestVoxel(new List<int> { 9, -5, 2 }));
        Extents finer = e.Rescale(3);
        Assert.Equal(new[] { 3, 0, 0, 0, 12, 4, 2 }, finer.LowerIndices().Prepend(finer.VoxelLOD()).Concat(finer.UpperIndices()));
        // Going from LOD 1 to 0 halves X and Y indices, rounding down: -3 to -2, 2 to 1, 5 to 2; Z
        // keeps 0 and 1.
        Extents coarser = Extents.ByAxesAndCornerIndices(axes, new List<int> { -3, 2, 0 }, new List<int> { 5, 5, 1 }, 1).Rescale(0);
        Assert.Equal(new[] { -2, 1, 0, 2, 2, 1 }, coarser.LowerIndices().Concat(coarser.UpperIndices()));

        Assert.Throws<ArgumentException>(() => Extents.ByAxesAndCornerIndices(axes, new List<int> { 1, 0, 0 }, new List<int> { 0, 0, 0 }, 0));
    }

    [Fact]
    public void ExtentsDisplayDrawsTheBoxAndItsCornerVoxels()
    {
        Axes axes = Axes.ByCoarseVoxelWidthAndOrigin(1, P(0, 0, 0));
        Extents e = Extents.ByAxesAndCornerIndices(axes, new List<int> { 0, 0, 0 }, new List<int> { 3, 1, 2 }, 0);
        List<Line> edges = e.DisplayExtents().Cast<Line>().ToList();
        Assert.Equal(12, edges.Count);
        var ends = edges.SelectMany(l => new[] { l.StartPoint, l.EndPoint }).Select(p => (p.X, p.Y, p.Z)).Distinct().OrderBy(p => p).ToList();
        // At LOD 0 with width 1 the box holds 4 x 2 x 3 voxels, which are 1 wide and 0.25 high, so
        // it runs to x 4, y 2 and z 0.75.
        var corners = from x in new[] { 0.0, 4 } from y in new[] { 0.0, 2 } from z in new[] { 0.0, 0.75 } select (x, y, z);
        Assert.Equal(corners.OrderBy(p => p), ends);
        // Each of the eight corner voxels takes 75 geometries, as many as DisplayOriginVoxels
        // gives for the origin.
        Assert.Equal(8 * 75, e.DisplayCornerVoxels().Count);
    }

    [Fact]
    public void ModelsFromTrianglesFillTheVoxelsTheyTouch()
    {
        List<double> quad = Quad(0.1, 0.1, 0.9, 1.9, 0.3);
        // The three trailing numbers make no whole triangle, and only whole groups of nine are
        // read, so the count matches the quad alone.
        Assert.Equal(32, VoxelModel.ByTriangles(quad.Concat(new[] { 5.0, 5, 5 }).ToList(), 1, 2, 2).CountFilled());
        Assert.Equal(32, VoxelModel.ByTrianglesAndSimpleCubicWidth(quad, 0.25).CountFilled());

        Axes axes = Axes.ByCoarseVoxelWidthAndOrigin(1, P(0.1, 0.1, 0.3));
        Extents fitted = VoxelModel.ByTrianglesAndAxes(quad, axes, 2).Extents();
        Assert.Equal(new[] { 0, 0, 0, 3, 7, 0 }, fitted.LowerIndices().Concat(fitted.UpperIndices()));

        Extents half = Extents.ByAxesAndCornerIndices(Axes.ByCoarseVoxelWidthAndOrigin(1, P(0, 0, 0)), new List<int> { 0, 0, 0 }, new List<int> { 0, 3, 1 }, 1);
        // Voxels outside the given extents are dropped, leaving 16 of the quad's 32.
        Assert.Equal(16, VoxelModel.ByTrianglesAndExtents(quad, half, 2).CountFilled());
        VoxelModel empty = VoxelModel.ByExtents(half, 3);
        Assert.True(empty.IsEmpty());
        // Rescaling the LOD 1 extents to LOD 3 gives X upper (0 + 1) x 4 - 1 = 3 and Y upper (3 +
        // 1) x 4 - 1 = 15, while Z keeps 1.
        Assert.Equal(new List<int> { 3, 15, 1 }, empty.Extents().UpperIndices());

        // A triangle shrunk to one point still fills the single voxel holding it, so its one-voxel
        // model is full.
        VoxelModel point = VoxelModel.ByTriangles(new List<double> { 2, 2, 2, 2, 2, 2, 2, 2, 2 }, 1);
        Assert.Equal((1, true), (point.CountFilled(), point.IsFull()));

        // At finest LOD 4 the quad's bounding extents need more than the limit of 100 voxels.
        Assert.Throws<InvalidOperationException>(() => VoxelModel.ByTriangles(quad, 1, 2, 4, 100));
        Assert.Throws<ArgumentException>(() => VoxelModel.ByTriangles(new List<double> { 1, 2, 3 }, 1));
        Assert.Throws<ArgumentOutOfRangeException>(() => VoxelModel.ByTriangles(quad, 1, 8));
    }

    [Fact]
    public void TrianglesFillTheVoxelsTheyOnlyClip()
    {
        // The corner of voxel (0, 0, 0) holds (0.02, 0.02, 0.5), which no sample need reach.
        Assert.Equal(4, VoxelModel.ByTriangles(new List<double> { -0.2, 0.3, 0.5, -0.2, -0.2, 0.5, 0.3, -0.2, 0.5 }, 4, 2, 2).CountFilled());

        // A square of side 3 turned 30 degrees meets 17 voxels.
        double c = 1.5 * Math.Cos(Math.PI / 6), s = 1.5 * Math.Sin(Math.PI / 6);
        Point[] p = { P(5.1 - c + s, 5.2 - s - c, 0.5), P(5.1 + c + s, 5.2 + s - c, 0.5), P(5.1 + c - s, 5.2 + s + c, 0.5), P(5.1 - c - s, 5.2 - s + c, 0.5) };
        List<double> square = new[] { p[0], p[1], p[2], p[0], p[2], p[3] }.SelectMany(q => new[] { q.X, q.Y, q.Z }).ToList();
        Assert.Equal(17, VoxelModel.ByTriangles(square, 4, 2, 2).CountFilled());
    }

    [Fact]
    public void PointsAndCurvesFromTheHostFillTheVoxelsAlongThem()
    {
        // With width 4 at LOD 2 the voxels are 1 wide, so (2.5, 3.5) lands in column (2, 3).
        VoxelModel point = VoxelModel.ByGeometry(P(2.5, 3.5, 0.5), 4, 2, 2);
        Assert.Equal(1, point.CountFilled());
        Assert.Equal(new List<int> { 2, 3, 0 }, point.Extents().LowerIndices());

        PolyCurve bend = PolyCurve.ByPoints(new[] { P(0.5, 0.5, 0.5), P(3.5, 0.5, 0.5), P(3.5, 2.5, 0.5) });
        // The bend fills x 0 to 3 along y 0, then y 1 and 2 at x 3: 4 + 2 = 6; the straight line
        // alone fills 4.
        Assert.Equal(6, VoxelModel.ByGeometry(bend, 4, 2, 2).CountFilled());
        Assert.Equal(4, VoxelModel.ByGeometry(Line.ByStartPointEndPoint(P(0.5, 0.5, 0.5), P(3.5, 0.5, 0.5)), 4, 2, 2).CountFilled());
    }

    [Fact]
    public void ModelsFromGeometryVoxelizeTheCuboidShell()
    {
        Cuboid box = Box(0.5, 0.5, 0.5, 0.8, 0.8, 0.8);
        Assert.Equal(56, Shell().CountFilled());
        Assert.Equal(56, VoxelModel.ByGeometryAndAxes(box, Axes.ByCoarseVoxelWidthAndOrigin(1, P(0, 0, 0)), 2).CountFilled());
        Assert.Equal(56, VoxelModel.ByGeometryAndSimpleCubicWidth(box, 0.25).CountFilled());
        Extents lowerHalf = Extents.ByAxesAndCornerIndices(Axes.ByCoarseVoxelWidthAndOrigin(1, P(0, 0, 0)), new List<int> { 0, 0, 0 }, new List<int> { 1, 3, 3 }, 2);
        // The extents keep only X indices 0 and 1: the solid wall layer of 16 and the next layer's
        // ring of 12 round the cavity.
        Assert.Equal(16 + 12, VoxelModel.ByGeometryAndExtents(box, lowerHalf, 2).CountFilled());
    }

    [Fact]
    public void ModelQueriesReadCoarserLODsByAnyFilledVoxel()
    {
        VoxelModel shell = Shell();
        Assert.Equal((2, 1.0), (shell.FinestLOD(), shell.Axes().VoxelWidths()[0]));
        // At LOD 1 X and Y upper indices halve from 3 to 1 while Z keeps 3.
        Assert.Equal(new List<int> { 1, 1, 3 }, shell.Extents(1).UpperIndices());
        Assert.False(shell.IsEmpty() || shell.IsFull());
        // Every coarser voxel holds a filled finest voxel: 2 x 2 x 4 = 16 at LOD 1, and 1 x 1 x 4
        // = 4 at LOD 0.
        Assert.Equal(16, shell.CountFilled(1));
        Assert.Equal(4, shell.CountFilled(0));
    }

    [Fact]
    public void DisplayVoxelsSendsTwoColouredTrianglesPerExposedFace()
    {
        var package = new RenderPackage();
        Shell().DisplayVoxels(Color.ByARGB(128, 10, 20, 30)).Tessellate(package, new TessellationParameters());
        // 6 x 16 outer faces and 6 x 4 faces round the cavity.
        Assert.Equal(2 * 120 * 9, package.TriangleVertices.Count);
        // Each of the 720 vertices, 3 for each of 240 triangles, carries the colour as red, green,
        // blue, alpha bytes.
        Assert.Equal(Enumerable.Repeat(new byte[] { 10, 20, 30, 128 }, 720).SelectMany(c => c), package.TriangleVertexColors);
        List<double> v = package.TriangleVertices, n = package.TriangleVertexNormals;
        for (int i = 0; i < v.Count; i += 9)
        {
            // The normal is a unit vector pointing out of the shell's material.
            Assert.Equal(1, n[i] * n[i] + n[i + 1] * n[i + 1] + n[i + 2] * n[i + 2], 9);
            int axis = Enumerable.Range(0, 3).Single(d => Math.Abs(n[i + d]) > 0.5);
            // Stepping a half voxel (0.125) back against the normal must land in the wall, between
            // 0 and 0.25 or between 0.75 and 1.
            double face = v[i + axis], inside = face - n[i + axis] * 0.125;
            Assert.True(inside > 0 && inside < 1 && (inside < 0.25 || inside > 0.75));
        }
        Assert.Throws<InvalidOperationException>(() => Shell().DisplayVoxels(Color.ByARGB(), -1, 239));
    }

    [Fact]
    public void ExportMergesCuboidsAndBuildsAClosedSolid()
    {
        List<Cuboid> cuboids = Shell().ToCuboids();
        // The cuboids together hold exactly the 56 voxels' volume, 0.25 cubed each.
        Assert.Equal(56 * 0.25 * 0.25 * 0.25, cuboids.Sum(c => c.Width * c.Length * c.Height), 9);
        // The first cuboid is the whole bottom layer, 4 x 4 voxels merged into 1 x 1 x 0.25.
        Assert.Equal((1, 1, 0.25), (cuboids[0].Width, cuboids[0].Length, cuboids[0].Height));
        Near(0.5, 0.5, 0.125, cuboids[0].Centroid());
        // At LOD 1 all 16 coarser voxels are filled, so they merge into one cuboid.
        Assert.Single(Shell().ToCuboids(1));
        Assert.StartsWith($"The result would hold {cuboids.Count} cuboids, more than the limit of 3.", Assert.Throws<InvalidOperationException>(() => Shell().ToCuboids(-1, 3)).Message);

        // Two voxels along the frame's X, turned 90 degrees, stand along world Y.
        Axes turned = Axes.ByCoarseVoxelWidthAndOrigin(1, P(10, 0, 0), 90, 0);
        // In the turned frame the points sit at frame y 0.5 and frame x 0.5 to 1.5, filling voxels
        // 0 and 1 along X, which merge into one cuboid from world y 0 to 2.
        Cuboid run = VoxelModel.ByTrianglesAndAxes(new List<double> { 9.5, 0.5, 0.5, 9.5, 1.5, 0.5, 9.5, 1.5, 0.5 }, turned, 0).ToCuboids().Single();
        Near(9.5, 1, 0.5, run.Centroid());
        var package = new RenderPackage();
        run.Tessellate(package, new TessellationParameters());
        List<double> ys = package.TriangleVertices.Where((_, i) => i % 3 == 1).ToList();
        Assert.Equal((0, 2), (Math.Round(ys.Min(), 9), Math.Round(ys.Max(), 9)));

        // The solid's surface is the 120 exposed faces, each 0.25 x 0.25 = 0.0625.
        Assert.Equal(120 * 0.0625, Shell().ToSolid().Area, 9);
    }
}
