/*
 * Checks the flood fills, the voxel booleans, splitting into connected parts and density maps on
 * small models whose counts follow from their boxes and rows. The fill and boolean tests build on
 * the 56-voxel shell, the density tests on three overlapping rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using VASA.Core;
using VASA.Operations;
using VASA.Utils;
using Xunit;
using static Helpers;

public class FillBooleanSpecialTests
{
    // A closed box voxelized as a 4 x 4 x 4 shell (voxels 0 to 3) round a 2 x 2 x 2 cavity.
    private static VoxelModel Shell(double x = 0.5) => VoxelModel.ByGeometry(Box(x, 0.5, 0.5, 0.8, 0.8, 0.8), 1.0, 2, 2);

    // A row of voxels along X at LOD 2, from the voxel holding x0 to the one holding x1.
    private static VoxelModel Row(double x0, double x1) => VoxelModel.ByTriangles(Quad(x0, 0.05, x1, 0.2, 0.3), 1, 2, 2);

    [Fact]
    public void FillsReachTheRegionsTheyName()
    {
        // Enlarging by one on each side leaves an empty one-voxel margin, giving 6 x 6 x 6 = 216
        // voxels of extents round the shell.
        VoxelModel shell = Shell().Enlarge(1, 1, 1, 1, 1, 1);
        // Enclosed fill adds just the 8 cavity voxels; exposed fill adds the margin, reached from
        // the extents' edge, and leaves only the cavity empty.
        Assert.Equal(56 + 8, FillOperations.FillEnclosedRegions(shell).CountFilled());
        Assert.Equal(6 * 6 * 6 - 8, FillOperations.FillExposedRegions(shell).CountFilled());
        // A seed in the cavity fills it, a seed in the margin fills the margin, and a seed on a
        // wall voxel or outside the extents changes nothing.
        Assert.Equal(56 + 8, FillOperations.FillFromPoint(shell, P(0.5, 0.5, 0.5)).CountFilled());
        Assert.Equal(6 * 6 * 6 - 8, FillOperations.FillFromPoint(shell, P(-0.1, 0.5, 0.5)).CountFilled());
        Assert.Equal(56, FillOperations.FillFromPoint(shell, P(0.1, 0.5, 0.5)).CountFilled());
        Assert.Equal(56, FillOperations.FillFromPoint(shell, P(9, 0.5, 0.5)).CountFilled());
    }

    [Fact]
    public void BooleansCombineVoxelsOverTheChosenExtents()
    {
        // a fills indices 0 to 3 on every axis; b, centred at X 1.0, fills X 2 to 5, so they
        // overlap at X 2 and 3: 2 x 4 x 4 = 32 voxels.
        VoxelModel a = FillOperations.FillEnclosedRegions(Shell());
        VoxelModel b = FillOperations.FillEnclosedRegions(Shell(1.0));
        var both = new List<VoxelModel> { a, b };
        // The plain union stays within a's extents, where b adds nothing new; the extra arguments
        // widen it over both models, 64 + 64 - 32 = 96, up to X 5.
        Assert.Equal(64, SolidOperations.Union(both).CountFilled());
        VoxelModel union = SolidOperations.Union(both, -1, true);
        Assert.Equal(64 + 64 - 32, union.CountFilled());
        Assert.Equal(new List<int> { 5, 3, 3 }, union.Extents().UpperIndices());
        Assert.Equal(32, SolidOperations.Intersect(both).CountFilled());
        Assert.Equal(32, SolidOperations.Subtract(a, b).CountFilled());
        // Counted at LOD 1: b minus a leaves finest X 4 to 5, one LOD 1 voxel wide, two in Y, and
        // four levels high since height stays at vertical LOD 2.
        Assert.Equal(1 * 2 * 4, SolidOperations.Subtract(b, a, 1, true).CountFilled());
        // Inverting within the shell's own extents fills only its cavity.
        Assert.Equal(8, SolidOperations.Invert(Shell()).CountFilled());

        VoxelModel finer = VoxelModel.ByGeometry(Box(1.0, 0.5, 0.5, 0.8, 0.8, 0.8), 1.0, 2, 3);
        // Intersecting with a model at finest LOD 3 yields a result at LOD 3.
        Assert.Equal(3, SolidOperations.Intersect(new List<VoxelModel> { a, finer }).FinestLOD());

        // Shifting the origin by 0.1 puts the copy on another grid, which the union rejects with a
        // message naming Relocate; an empty list is rejected too.
        VoxelModel moved = a.Relocate(Axes.ByCoarseVoxelWidthAndOrigin(1, P(0.1, 0, 0)));
        var error = Assert.Throws<ArgumentException>(() => SolidOperations.Union(new List<VoxelModel> { a, moved }));
        Assert.Contains("Relocate", error.Message);
        Assert.Throws<ArgumentException>(() => SolidOperations.Union(new List<VoxelModel>()));
    }

    [Fact]
    public void AutoSplitSeparatesEachConnectedPart()
    {
        var triangles = TrianglesAsNineNumbers.FromGeometry(Box(2.5, 0.5, 0.5, 0.8, 0.8, 0.8))
            .Concat(TrianglesAsNineNumbers.FromGeometry(Box(0.5, 0.5, 0.5, 0.8, 0.8, 0.8))).ToList();
        // The boxes at X 0.5 and 2.5 fill finest X 0 to 3 and 8 to 11 with empty voxels between,
        // so they split into two 56-voxel shells.
        List<VoxelModel> parts = SpecialOperations.AutoSplit(VoxelModel.ByTriangles(triangles, 1, 2, 2));
        Assert.Equal(2, parts.Count);
        Assert.All(parts, p => Assert.Equal(56, p.CountFilled()));
        // The first part is the one met first in a scan from the lowest X.
        Assert.Equal(0, SpecialOperations.AutoCrop(parts[0]).Extents().LowerXOffset());
        Assert.Equal(8, SpecialOperations.AutoCrop(parts[1]).Extents().LowerXOffset());
    }

    [Fact]
    public void DensityMapsCountOrWeighOverlaps()
    {
        // Voxels 0-5, 2-7 and 4-9 along X.
        var rows = new List<VoxelModel> { Row(0.05, 1.45), Row(0.55, 1.95), Row(1.05, 2.45) };
        // Overlap counts are 1 on X 0, 1, 8, 9, 2 on X 2, 3, 6, 7 and 3 on X 4, 5; each level's
        // model holds the voxels at exactly that count, 4, 4 and 2.
        List<VoxelModel> levels = SpecialOperations.DensityMap(rows, new List<double> { 1, 2, 3 });
        Assert.Equal(new[] { 4.0, 4, 2 }, levels.Select(m => m.CountFilled()));
        Assert.Equal(new List<int> { 9, 0, 1 }, levels[0].Extents().UpperIndices());

        // With weights 1, 2 and 4 the same voxel pairs sum to 1, 3, 7, 6 and 4, so levels 2 and 5
        // stay empty and each other level gets one pair.
        List<VoxelModel> weighed = SpecialOperations.DensityMapWithWeights(rows, new List<double> { 1, 2, 4 }, new List<double> { 1, 2, 3, 4, 5, 6, 7 });
        Assert.Equal(new[] { 2.0, 0, 2, 2, 0, 2, 2 }, weighed.Select(m => m.CountFilled()));
        // Two weights for three models are rejected.
        Assert.Throws<ArgumentException>(() => SpecialOperations.DensityMapWithWeights(rows, new List<double> { 1, 2 }, new List<double> { 1 }));
    }
}
