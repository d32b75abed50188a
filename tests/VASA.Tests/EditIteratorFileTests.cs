/*
 * Exercises the model-editing calls (extent changes, relocation, resizing, refining and
 * coarsening), the voxel and slice iterators, and the triangle-list helpers for STL files and
 * meshes. Each test builds a small model from the shared helpers, applies one operation and checks
 * filled counts and extent bounds worked out from the input geometry. Shell and Sparse build a new
 * model on every call, so each test starts from fresh data. The STL test writes a uniquely named
 * temporary file and deletes it before its last check.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.DesignScript.Geometry;
using VASA.Core;
using VASA.Iterators;
using VASA.Operations;
using VASA.Utils;
using Xunit;
using static Helpers;

public class EditIteratorFileTests
{
    /// <summary>
    /// The box spans 0.1 to 0.9 on each axis and LOD 2 voxels are 0.25 wide, so it fills indices 0
    /// to 3 as a 4 x 4 x 4 shell: 64 minus the enclosed 2 x 2 x 2 cavity leaves 56.
    /// </summary>
    private static VoxelModel Shell() => VoxelModel.ByGeometry(Box(0.5, 0.5, 0.5, 0.8, 0.8, 0.8), 1.0, 2, 2);

    // Voxels (0,0,1) and (0,1,1) of one LOD 1 voxel, and (2,0,1) alone in the next one.
    private static VoxelModel Sparse() =>
        VoxelModel.ByTriangles(Quad(0.1, 0.1, 0.2, 0.4, 0.3).Concat(new double[] { 0.6, 0.1, 0.3, 0.6, 0.1, 0.3, 0.6, 0.1, 0.3 }).ToList(), 1, 2, 2);

    /// <summary>
    /// Flattens extents to lower X, Y, Z then upper X, Y, Z, the order every bounds assertion here
    /// uses.
    /// </summary>
    private static int[] Bounds(Extents e) => e.LowerIndices().Concat(e.UpperIndices()).ToArray();

    [Fact]
    public void CropAndEnlargeMoveTheExtentsAroundTheFilledVoxels()
    {
        // The quad spans X 0.1 to 0.9 and Y 0.1 to 1.9 at height 0.3, so it fills indices 0 to 3
        // by 0 to 7 on level 1, 4 x 8 = 32 voxels; enlarging moves only the extents.
        VoxelModel enlarged = VoxelModel.ByTriangles(Quad(0.1, 0.1, 0.9, 1.9, 0.3), 1, 2, 2).Enlarge(2, 3, 1, 0, 1, 4);
        Assert.Equal(new[] { -2, -1, 0, 6, 7, 5 }, Bounds(enlarged.Extents()));
        Assert.Equal(32, enlarged.CountFilled());
        VoxelModel cropped = enlarged.Crop(1, 0, 0, 0, 0, 9);
        Assert.Equal(new[] { -1, 0, 1, 3, 7, 5 }, Bounds(cropped.Extents()));
        // AutoCrop shrinks to the tightest box round the 32 filled voxels: X 0 to 3, Y 0 to 7,
        // level 1 only.
        Assert.Equal(new[] { 0, 0, 1, 3, 7, 1 }, Bounds(SpecialOperations.AutoCrop(enlarged).Extents()));

        // With nothing filled, AutoCrop has no voxel to shrink round and leaves the extents as
        // they are.
        VoxelModel empty = VoxelModel.ByExtents(enlarged.Extents(), 2);
        Assert.Equal(Bounds(empty.Extents()), Bounds(SpecialOperations.AutoCrop(empty).Extents()));
    }

    [Fact]
    public void RelocateKeepsTheModelInPlaceAndResizeKeepsTheOverlap()
    {
        VoxelModel shell = Shell();
        // Relocate resamples the shell onto axes with half its coarse width, an origin off its
        // grid and a 30 degree rotation, which VoxelRotation reports back.
        VoxelModel moved = shell.Relocate(Axes.ByCoarseVoxelWidthAndOrigin(0.5, P(0.05, -0.1, 0), 30, 2));
        Assert.Equal(30, moved.Axes().VoxelRotation());
        Extents e = moved.Extents();
        int filled = 0;
        // Upper offsets are exclusive, so the loop visits every voxel in the new extents; each
        // filled one must have its centre inside a filled voxel of the original, and the tally
        // must match CountFilled.
        for (int i = e.LowerXOffset(); i < e.UpperXOffset(); i++)
            for (int j = e.LowerYOffset(); j < e.UpperYOffset(); j++)
                for (int k = e.LowerZOffset(); k < e.UpperZOffset(); k++)
                {
                    VoxelIterator voxel = VoxelIterator.ByVoxelModelAndIndices(moved, new List<int> { i, j, k });
                    if (voxel.IsFilled())
                    {
                        filled++;
                        Assert.True(VoxelIterator.ByVoxelModelAndPoint(shell, voxel.VoxelCenter()).IsFilled());
                    }
                }
        Assert.Equal(moved.CountFilled(), filled);
        // (0.5, 0.5, 0.15) lies in the shell's floor layer and (0.5, 0.5, 0.5) in its cavity, so
        // the relocated model keeps both the solid and the hollow.
        Assert.True(VoxelIterator.ByVoxelModelAndPoint(moved, P(0.5, 0.5, 0.15)).IsFilled());
        Assert.False(VoxelIterator.ByVoxelModelAndPoint(moved, P(0.5, 0.5, 0.5)).IsFilled());
        // With the same voxel size and a quarter turn the count stays 56 and the 4 x 4 x 4 block
        // now spans Y -4 to -1.
        VoxelModel quarter = shell.Relocate(Axes.ByCoarseVoxelWidthAndOrigin(1, P(0, 0, 0), 90, 2));
        Assert.Equal(56, quarter.CountFilled());
        Assert.Equal(new[] { 0, -4, 0, 3, -1, 3 }, Bounds(quarter.Extents()));

        Axes axes = shell.Axes();
        // Extents one voxel wider on every side hold the whole shell, so all 56 voxels survive
        // under the new bounds.
        VoxelModel larger = shell.Resize(Extents.ByAxesAndCornerIndices(axes, new List<int> { -1, -1, -1 }, new List<int> { 4, 4, 4 }, 2));
        Assert.Equal(56, larger.CountFilled());
        Assert.Equal(new[] { -1, -1, -1, 4, 4, 4 }, Bounds(larger.Extents()));
        // Extents 0 to 3 by 0 to 3 on level 0 keep only the floor layer, 4 x 4 = 16.
        Assert.Equal(16, shell.Resize(Extents.ByAxesAndCornerIndices(axes, new List<int> { 0, 0, 0 }, new List<int> { 3, 3, 0 }, 2)).CountFilled());
        // At LOD 1 this column covers the 2 x 2 finest voxels in the shell's corner on levels 0 to
        // 3; floor and roof give 4 each, while on levels 1 and 2 finest voxel (1, 1) is cavity,
        // leaving 3.
        Assert.Equal(4 + 3 + 3 + 4, shell.Resize(Extents.ByAxesAndCornerIndices(axes, new List<int> { 0, 0, 0 }, new List<int> { 0, 0, 3 }, 1)).CountFilled());
    }

    [Fact]
    public void RefineCopiesParentsAndCoarsensByMajority()
    {
        // Refining to LOD 3 fills the four children of each filled voxel here, so the count
        // becomes 56 x 4 = 224 at the new finest LOD.
        VoxelModel finer = Shell().Refine(3);
        Assert.Equal((3, 56.0 * 4), (finer.FinestLOD(), finer.CountFilled()));
        // Two of four finer voxels fill a coarse voxel, one does not.
        VoxelModel coarser = Sparse().Refine(1);
        // Counting the unchanged model at LOD 1 finds two LOD 1 voxels holding fill, yet
        // coarsening keeps only the one with two filled children, so half its children are enough
        // and one of four is not.
        Assert.Equal((1, 1.0, 2.0), (coarser.FinestLOD(), coarser.CountFilled(), Sparse().CountFilled(1)));
    }

    [Fact]
    public void VoxelIteratorReadsAndAdvancesAtEachLOD()
    {
        VoxelModel shell = Shell();
        // Voxel (1,1,0) is floor; one step up lands in the cavity, valid but empty, while
        // Advance(10) leaves the extents, where the iterator is invalid and reads as empty.
        VoxelIterator floor = VoxelIterator.ByVoxelModelAndIndices(shell, new List<int> { 1, 1, 0 });
        Assert.True(floor.IsValid() && floor.IsFilled());
        VoxelIterator cavity = floor.Advance(0, 0, 1);
        Assert.Equal((true, false), (cavity.IsValid(), cavity.IsFilled()));
        VoxelIterator outside = floor.Advance(10);
        Assert.Equal((false, false), (outside.IsValid(), outside.IsFilled()));

        // 0.6 / 0.25 = 2.4, so the point falls in finest voxel (2,2,2), centred at 2.5 x 0.25 =
        // 0.625 in the cavity; its own extents are that one voxel.
        VoxelIterator fine = VoxelIterator.ByVoxelModelAndPoint(shell, P(0.6, 0.6, 0.6));
        Assert.Equal(new List<int> { 2, 2, 2 }, fine.VoxelIndices());
        Assert.False(fine.IsFilled());
        Near(0.625, 0.625, 0.625, fine.VoxelCenter());
        Assert.Equal(new[] { 2, 2, 2, 2, 2, 2 }, Bounds(fine.VoxelExtents()));

        // At LOD 1 voxels are 0.5 wide but still 0.25 high because the vertical LOD is 2, giving X
        // and Y index 1 (0.5 to 1.0, centre 0.75) and Z index 2 (centre 0.625); this larger voxel
        // takes in shell voxels and reads as filled.
        VoxelIterator coarse = VoxelIterator.ByVoxelModelAndPoint(shell, P(0.6, 0.6, 0.6), 1);
        Assert.Equal(new[] { 1, 1, 1, 2 }, coarse.VoxelIndices().Prepend(coarse.VoxelLOD()));
        Assert.True(coarse.IsFilled());
        Near(0.75, 0.75, 0.625, coarse.VoxelCenter());
    }

    [Fact]
    public void SliceIteratorReadsLayersInRowAndColumnOrder()
    {
        VoxelModel sparse = Sparse();
        // The level 1 slice spans X 0 to 2 and Y 0 to 1; each SliceData row is one Y listing X in
        // order, so row Y 0 reads 1 0 1 and row Y 1 reads 1 0 0.
        SliceIterator z = SliceIterator.ByVoxelModelAndZIndex(sparse, 1);
        Assert.Equal(new[] { 0, 0, 1, 2, 1, 1 }, z.LowerIndices().Concat(z.UpperIndices()));
        Assert.Equal(new[] { new[] { 1, 0, 1 }, new[] { 1, 0, 0 } }, z.SliceData().Select(r => r.ToArray()));
        // Passing true reverses the row order; the second SliceBools flag reverses each row
        // instead, turning row Y 1 into false false true.
        Assert.Equal(new[] { new[] { 1, 0, 0 }, new[] { 1, 0, 1 } }, z.SliceData(true).Select(r => r.ToArray()));
        Assert.Equal(new[] { new[] { true, false, true }, new[] { false, false, true } }, z.SliceBools(false, true));
        Assert.Equal(new[] { new[] { 1, 1 } }, SliceIterator.ByVoxelModelAndXIndex(sparse, 0).SliceData().Select(r => r.ToArray()));
        Assert.Equal(new[] { new[] { 1, 0, 1 } }, SliceIterator.ByVoxelModelAndYIndex(sparse, 0).SliceData().Select(r => r.ToArray()));
        // At LOD 1 each entry counts the filled finest voxels inside, 2 in the first LOD 1 voxel
        // and 1 in the next.
        Assert.Equal(new[] { new[] { 2, 1 } }, SliceIterator.ByVoxelModelAndZIndex(sparse, 1, 1).SliceData().Select(r => r.ToArray()));

        Assert.True(z.IsValid());
        // The model has only level 1, so advancing the slice by one leaves its extents.
        Assert.False(z.Advance(1).IsValid());
        // 3 x 2 x 1 = 6 voxels.
        Assert.Equal(6, z.SliceExtents().VoxelCount());
        // The Y 1 slice holds only voxel (0,1,1), yet its model keeps the slice's full X range 0
        // to 2.
        VoxelModel row = SliceIterator.ByVoxelModelAndYIndex(sparse, 1).SliceVoxels();
        Assert.Equal(1, row.CountFilled());
        Assert.Equal(new[] { 0, 1, 1, 2, 1, 1 }, Bounds(row.Extents()));
    }

    [Fact]
    public void StlRoundTripsInBothFormatsAndSwapsYZ()
    {
        // Two triangles; 1.5, 0.25 and 8.125 are exact binary fractions, so they survive the
        // 32-bit floats of binary STL and the lists can be compared exactly.
        var triangles = new List<double> { 0, 0, 0, 1.5, 0, 0.25, 0, 2, 3, -1, -2, -3, 4, 5, 6, 7, 8.125, 9 };
        string file = System.IO.Path.Combine(System.IO.Path.GetTempPath(), Guid.NewGuid() + ".stl");
        // With both flags false the file is text, which starts with the word solid, and reading it
        // back without a swap returns the same numbers.
        TrianglesAsNineNumbers.ExportToSTL(triangles, file, false, false);
        Assert.StartsWith("solid", File.ReadAllText(file));
        Assert.Equal(triangles, TrianglesAsNineNumbers.ImportFromSTL(file, false));

        TrianglesAsNineNumbers.ExportToSTL(triangles, file, true);
        // Binary STL is an 80-byte header and a 4-byte triangle count, then 50 bytes per triangle:
        // 84 + 2 x 50 = 184.
        Assert.Equal(84 + 2 * 50, new FileInfo(file).Length);
        Assert.Equal(triangles, TrianglesAsNineNumbers.ImportFromSTL(file));
        // The default export swapped Y and Z and the default import swaps them back; importing
        // without the swap shows the file's order, so (1.5, 0, 0.25) reads as (1.5, 0.25, 0).
        List<double> swapped = TrianglesAsNineNumbers.ImportFromSTL(file, false);
        Assert.Equal(new double[] { 0, 0, 0, 1.5, 0.25, 0 }, swapped.Take(6));
        File.Delete(file);

        // The file was deleted just above, so the import has nothing to open.
        Assert.Throws<FileNotFoundException>(() => TrianglesAsNineNumbers.ImportFromSTL(file));
    }

    [Fact]
    public void MeshesShareVerticesAndIndexGroupsRoundTrip()
    {
        // The two triangles share (0,0,0) and (1,1,0), so the mesh keeps four distinct positions,
        // with (0,1,0) added last.
        var triangles = new List<double> { 0, 0, 0, 1, 0, 0, 1, 1, 0, 0, 0, 0, 1, 1, 0, 0, 1, 0 };
        Mesh mesh = TrianglesAsNineNumbers.ToMesh(triangles);
        Assert.Equal(4, mesh.VertexPositions.Length);
        Near(0, 1, 0, mesh.VertexPositions[3]);
        // FromIndexGroups flattens the faces to three indices each; ToIndexGroups rebuilds them
        // and FromMesh recovers the original 18 numbers.
        List<int> indices = VertexIndicesByTriangle.FromIndexGroups(mesh.FaceIndices.ToList());
        Assert.Equal(new[] { 0, 1, 2, 0, 2, 3 }, indices);
        Assert.Equal(triangles, TrianglesAsNineNumbers.FromMesh(Mesh.ByPointsFaceIndices(mesh.VertexPositions, VertexIndicesByTriangle.ToIndexGroups(indices))));
    }
}
