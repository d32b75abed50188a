// Plays the host's part: builds a floor slab and a wall as Cuboids, voxelizes each as the host does
// when a list reaches a node, and shows what the host would display.
using System;
using Autodesk.DesignScript.Geometry;
using Autodesk.DesignScript.Interfaces;
using DSCore;
using VASA.Core;

var origin = CoordinateSystem.ByOrigin(Point.ByCoordinates(0, 0, 0));
var slab = (Cuboid)Cuboid.ByLengths(origin, 10, 10, 0.5).Translate(5, 5, 0.25);
var wall = (Cuboid)Cuboid.ByLengths(origin, 0.5, 10, 3).Translate(5, 5, 2);

foreach (var (name, cuboid) in new[] { ("slab", slab), ("wall", wall) })
{
    VoxelModel model = VoxelModel.ByGeometry(cuboid, 1.0);
    Extents extents = model.Extents();
    var package = new RenderPackage();
    model.DisplayVoxels(Color.ByARGB(255, 200, 120, 40)).Tessellate(package, new TessellationParameters());
    Console.WriteLine($"{name}: finest LOD {model.FinestLOD()}, {model.CountFilled()} filled voxels, " +
        $"extents [{string.Join(", ", extents.LowerIndices())}] to [{string.Join(", ", extents.UpperIndices())}], " +
        $"{package.TriangleVertices.Count / 9} display triangles, {model.ToCuboids().Count} cuboids");
}
