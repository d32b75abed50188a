using System;
using System.Collections.Generic;
using DSCore;
using Autodesk.DesignScript.Geometry;
using Autodesk.DesignScript.Runtime;

namespace VASA.Core
{
    /// <summary>
    /// Wraps a native voxel model handle. Every editing method returns a new VoxelModel around the
    /// result, so the public surface never changes this instance's handle field.
    /// </summary>
    public class VoxelModel
    {
        private readonly VasaCLI.VoxelModelCLI voxelModelCLI_;

        /// <summary>
        /// Upper bounds handed to the native builders. They are doubles so that counts above the
        /// int range can be expressed, for example 1e11 voxels.
        /// </summary>
        private const double defaultVoxelLimit = 100000000000.0;
        private const double defaultTriangleLimit = 10000000.0;
        private const double defaultCuboidLimit = 100000.0;
        private const double defaultRectangleLimit = 10000000.0;

        
        /// <summary>
        /// Builds a model that covers the given Extents. The geometry and triangle overloads below
        /// all turn their input into the nine-numbers-per-triangle list before building the native
        /// model.
        /// </summary>
        public static VoxelModel ByExtents (
          Extents extents,
          int finestLOD = 4,
          double voxelLimit = defaultVoxelLimit
        )
        {
            return new VoxelModel(extents, finestLOD, voxelLimit);
        }

        
        public static VoxelModel ByGeometry (
          Autodesk.DesignScript.Geometry.Geometry geometry,
          double coarseVoxelWidth,
          int verticalLOD = 2,
          int finestLOD = 4,
          double voxelLimit = defaultVoxelLimit
        )
        {
            return new VoxelModel(geometry, coarseVoxelWidth, verticalLOD, finestLOD, voxelLimit);
        }

        
        public static VoxelModel ByGeometryAndAxes (
          Autodesk.DesignScript.Geometry.Geometry geometry,
          Axes axes,
          int finestLOD = 4,
          double voxelLimit = defaultVoxelLimit
        )
        {
            return new VoxelModel(geometry, axes, finestLOD, voxelLimit);
        }

        
        public static VoxelModel ByGeometryAndExtents (
          Autodesk.DesignScript.Geometry.Geometry geometry,
          Extents extents,
          int finestLOD = 4,
          double voxelLimit = defaultVoxelLimit
        )
        {
            return new VoxelModel(geometry, extents, finestLOD, voxelLimit);
        }

        
        public static VoxelModel ByGeometryAndSimpleCubicWidth (
          Autodesk.DesignScript.Geometry.Geometry geometry,
          double simpleCubicWidth,
          double voxelLimit = defaultVoxelLimit
        )
        {
            // A simple cubic model is a coarse width of four times the cell with vertical LOD 2
            // and finest LOD 2. For example, a 0.5 width gives coarse voxels of 2.0.
            return new VoxelModel(geometry, 4 * simpleCubicWidth, 2, 2, voxelLimit);
        }

        
        public static VoxelModel ByTriangles (
          List<double> trianglesAsNineNumbers,
          double coarseVoxelWidth,
          int verticalLOD = 2,
          int finestLOD = 4,
          double voxelLimit = defaultVoxelLimit
        )
        {
            // The list is read as flat triangles, nine doubles each (three XYZ vertices). A count
            // that is not a multiple of nine leaves no whole triangle for the trailing values.
            return new VoxelModel(trianglesAsNineNumbers, coarseVoxelWidth, verticalLOD, finestLOD, voxelLimit);
        }

        
        public static VoxelModel ByTrianglesAndAxes (
          List<double> trianglesAsNineNumbers,
          Axes axes,
          int finestLOD = 4,
          double voxelLimit = defaultVoxelLimit
        )
        {
            return new VoxelModel(trianglesAsNineNumbers, axes, finestLOD, voxelLimit);
        }

        
        public static VoxelModel ByTrianglesAndExtents (
          List<double> trianglesAsNineNumbers,
          Extents extents,
          int finestLOD = 4,
          double voxelLimit = defaultVoxelLimit
        )
        {
            return new VoxelModel(trianglesAsNineNumbers, extents, finestLOD, voxelLimit);
        }

        
        public static VoxelModel ByTrianglesAndSimpleCubicWidth (
          List<double> trianglesAsNineNumbers,
          double simpleCubicWidth,
          double voxelLimit = defaultVoxelLimit
        )
        {
            // Uses the same four-times-width and LOD 2 mapping as ByGeometryAndSimpleCubicWidth.
            return new VoxelModel(trianglesAsNineNumbers, 4 * simpleCubicWidth, 2, 2, voxelLimit);
        }

        // Returns the Axes of this VoxelModel (from the coarsest level of detail).
        // Note that the returned Axes might not be the actual Axes on which this VoxelModel is based.
        // See the FinestLOD() node for retrieving the highest level of detail, and see the Refine() node
        // for matching the axes to the actual Axes on which the voxel model is based.
        public Axes Axes ()
        {
            // LOD 0 is read on purpose, because Axes are reported at the coarsest level.
            VasaCLI.ExtentsCLI extentsCLI = voxelModelCLI_.Extents(0);
            return new Axes(extentsCLI.axesCLI_);
        }

        // Returns a cuboid triangle mesh of this voxel model.
        // Intended for node-based visual programming.
        // Use the ToCuboids() node to return an explicit list of Cuboid objects (for coding in C#).
        
        public VoxelTessellation DisplayVoxels (
          [DefaultArgument("Color.ByARGB(255,255,255,255)")] Color color,
          int voxelLOD = -1,
          double triangleLimit = defaultTriangleLimit
        )
        {
            // A voxelLOD of -1 is passed through ValidateLOD together with the finest LOD. That
            // resolution happens before the native call, and every LOD-taking method here uses the
            // same pattern.
            voxelLOD = VasaCLI.TypesCLI.ValidateLOD(voxelLOD, voxelModelCLI_.FinestLOD());
            return new VoxelTessellation(VasaCLI.VoxelTessellationCLI.TessellateVoxelModel(voxelModelCLI_, voxelLOD, triangleLimit), color);
        }

        
        public List<Cuboid> ToCuboids (
          int voxelLOD = -1,
          double cuboidLimit = defaultCuboidLimit
        )
        {
            // Each cuboid gets built in a coordinate system turned by the voxel rotation about the
            // origin and is then translated. Building at the target point first would rotate it
            // about the wrong pivot.
            double voxelRotation = voxelModelCLI_.axesCLI_.VoxelRotation();
            // The rotation goes in the second spherical-coordinate argument.
            CoordinateSystem rotatedUCS = CoordinateSystem.BySphericalCoordinates(CoordinateSystem.ByOrigin(Point.ByCoordinates(0.0, 0.0, 0.0)), 0.0, voxelRotation, 0.0);

            voxelLOD = VasaCLI.TypesCLI.ValidateLOD(voxelLOD, voxelModelCLI_.FinestLOD());
            // The result is flat, with six doubles per cuboid: position XYZ followed by widths WX,
            // WY, WZ. An empty model gives an empty list.
            List<double> voxelsAsSixNumbers = VasaCLI.VoxelCuboidizationCLI.CuboidizeVoxelModel(voxelModelCLI_, voxelLOD, cuboidLimit);

            // Integer division drops any incomplete trailing group, so 13 numbers give 2 cuboids.
            int numCuboids = voxelsAsSixNumbers.Count / 6;
            List < Cuboid > cuboids = new List<Cuboid>(numCuboids);
            for (int i = 0; i < numCuboids; i++)
            {
                int m = 6 * i;
                double x = voxelsAsSixNumbers[m + 0];
                double y = voxelsAsSixNumbers[m + 1];
                double z = voxelsAsSixNumbers[m + 2];
                double WX = voxelsAsSixNumbers[m + 3];
                double WY = voxelsAsSixNumbers[m + 4];
                double WZ = voxelsAsSixNumbers[m + 5];

                Cuboid unrotatedCuboid = Cuboid.ByLengths(rotatedUCS, WX, WY, WZ);
               // Translate returns Geometry, and the cast relies on translating a Cuboid giving
               // back a Cuboid.
               cuboids.Add((Cuboid)unrotatedCuboid.Translate(x, y, z));
               unrotatedCuboid.Dispose();
            }
            return cuboids;
        }

        
        public Solid ToSolid (
          int voxelLOD = -1,
          double rectangleLimit = defaultRectangleLimit
        )
        {
            voxelLOD = VasaCLI.TypesCLI.ValidateLOD(voxelLOD, voxelModelCLI_.FinestLOD());
            // The result is flat, with twelve doubles per quad, made up of four XYZ corner points
            // in order.
            List<double> voxelQuadsAsTwelveNumbers = VasaCLI.VoxelSolidizationCLI.SolidizeVoxelModel(voxelModelCLI_, voxelLOD, rectangleLimit);

            int numRectangles = voxelQuadsAsTwelveNumbers.Count / 12;
            List < Surface > rectangles = new List<Surface>(numRectangles);

            // The four slots are filled once with placeholders so that the loop can overwrite them
            // by index for every rectangle.
            List<Point> rectangleCornerPoints = new List<Point>(4);
            for (int pt = 0; pt < 4; pt++)
            {
                rectangleCornerPoints.Add(Point.ByCoordinates(0.0, 0.0, 0.0));
            }

            for (int i = 0; i < numRectangles; i++)
            {
                for (int j = 0; j < 4; j++)
                {
                    // Corner j of rectangle i starts at 12*i + 3*j. For example, rectangle 2,
                    // corner 1 starts at offset 27.
                    int m = 12 * i + 3 * j;
                    double x = voxelQuadsAsTwelveNumbers[m + 0];
                    double y = voxelQuadsAsTwelveNumbers[m + 1];
                    double z = voxelQuadsAsTwelveNumbers[m + 2];
                    rectangleCornerPoints[j] = Point.ByCoordinates(x, y, z);
                }

                Rectangle rect = null;

                // Any failure while building a rectangle ends the whole conversion, and no partial
                // solid is returned.
                try
                {
                    rect = Rectangle.ByCornerPoints(rectangleCornerPoints);
                }
                catch (Exception)
                {
                    throw new InvalidOperationException("Failed to convert the voxel model into a solid. Try reducing the Geometry Scaling setting or increasing the size of the voxels.");
                }

                rectangles.Add(Surface.ByPatch(rect));
            }

            // All faces are joined at once, so the result depends on the quads forming a closed
            // surface.
            return Solid.ByJoinedSurfaces(rectangles);
        }

        // Returns the upper and lower bounds of this voxel model at a given level of detail,
        // where 0 is the coarsest level (ie, the largest voxels) and FinestLOD() is the finest
        // level (ie, the smallest voxels).
        // If nothing is supplied, then the highest LOD is returned.
        public Extents Extents (int voxelLOD = -1)
        {
            voxelLOD = VasaCLI.TypesCLI.ValidateLOD(voxelLOD, voxelModelCLI_.FinestLOD());
            return new Extents(voxelModelCLI_.Extents(voxelLOD));
        }

        // Returns the highest level of detail (ie, the smallest voxels) for this voxel model.
        // Since voxel models are LOD-based, calling Extents.VoxelLOD() will return this number.
        public int FinestLOD ()
        {
            return voxelModelCLI_.FinestLOD();
        }

        // Returns true if this voxel model has 0 filled voxels.
        // In this case, attempting to call a method like ToCuboids() will return an empty list.
        public bool IsEmpty ()
        {
            return VasaCLI.BasicOperationsCLI.IsEmpty(voxelModelCLI_);
        }

        // Returns true if this voxel model has all filled voxels.
        public bool IsFull ()
        {
            return VasaCLI.BasicOperationsCLI.IsFull(voxelModelCLI_);
        }

        // Returns the number of filled voxels in this voxel model at a given LOD.
        // If nothing is supplied, then the LOD of each voxel will be used.
        public double CountFilled (int voxelLOD = -1)
        {
            voxelLOD = VasaCLI.TypesCLI.ValidateLOD(voxelLOD, voxelModelCLI_.FinestLOD());
            // The result is a double because counts can go beyond the int range.
            return VasaCLI.BasicOperationsCLI.CountFilled(voxelModelCLI_, voxelLOD);
        }

        // Removes any empty space from this voxel model, down to the specified offsets.
        public VoxelModel Crop (
          int lowerXDepth = 0,
          int upperXDepth = 0,
          int lowerYDepth = 0,
          int upperYDepth = 0,
          int lowerZDepth = 0,
          int upperZDepth = 0
        )
        {
            // Cropping, enlarging, relocating, resizing and refining all produce a new native
            // model and leave this one untouched.
            return new VoxelModel(VasaCLI.BasicOperationsCLI.Crop(voxelModelCLI_, lowerXDepth, upperXDepth, lowerYDepth, upperYDepth, lowerZDepth, upperZDepth));
        }

        // Adds empty layers to this voxel model, out to the specified offsets.
        public VoxelModel Enlarge (
          int lowerXPadding = 0,
          int upperXPadding = 0,
          int lowerYPadding = 0,
          int upperYPadding = 0,
          int lowerZPadding = 0,
          int upperZPadding = 0
        )
        {
            return new VoxelModel(VasaCLI.BasicOperationsCLI.Enlarge(voxelModelCLI_, lowerXPadding, upperXPadding, lowerYPadding, upperYPadding, lowerZPadding, upperZPadding));
        }

        // Changes the position, rotation and voxel size of this voxel model.
        // Can be used to move this voxel model to fit on new context geometry.
        // Note that changing the voxel size may have a significant impact on performance.

        public VoxelModel Relocate (Axes newAxes)
        {
            // Relocate and Resize pass the native handles of their arguments, so a null newAxes or
            // newExtents fails here before any native call.
            return new VoxelModel(VasaCLI.BasicOperationsCLI.Relocate(voxelModelCLI_, newAxes.AxesRef()));
        }

        // Changes the dimensions of this voxel model to a desired Extents.
        public VoxelModel Resize (Extents newExtents)
        {
            return new VoxelModel(VasaCLI.BasicOperationsCLI.Resize(voxelModelCLI_, newExtents.ExtentsRef()));
        }

        // Returns this voxel model with a revised level of detail.
        // Note that the given LOD will become the new finest LOD, and any existing detail beyond this LOD will be removed.
        // If the new LOD is higher, then there will be interpolation from the former LOD.
        // If the new LOD is lower, then the smaller voxels will be upscaled into new collective forms ("majority rule-style").
        // Since higher LODs are slower to compute, Refining to a lower LOD can be useful for boosting performance at the cost of accuracy.
        // New Axes and new Extents will have to be created, probably with node code.
        public VoxelModel Refine (int newFinestLOD)
        {
            return new VoxelModel(VasaCLI.BasicOperationsCLI.Refine(voxelModelCLI_, newFinestLOD));
        }

        // Constructors:

        internal VoxelModel (
          Extents extents,
          int finestLOD,
          double voxelLimit
        )
        {
            voxelModelCLI_ = new VasaCLI.VoxelModelCLI(
                extents.ExtentsRef(),
                finestLOD,
                voxelLimit);
        }

        internal VoxelModel (
          Autodesk.DesignScript.Geometry.Geometry geometry,
          double coarseVoxelWidth,
          int verticalLOD,
          int finestLOD,
          double voxelLimit
        )
        {
            // The geometry is tessellated into triangles in managed code before the native model
            // sees it.
            List<double> trianglesAsNineNumbers = Utils.TrianglesAsNineNumbers.FromGeometry(geometry);
            voxelModelCLI_ = new VasaCLI.VoxelModelCLI(
                trianglesAsNineNumbers,
                coarseVoxelWidth,
                verticalLOD,
                finestLOD,
                voxelLimit);
        }

        internal VoxelModel (
          Autodesk.DesignScript.Geometry.Geometry geometry,
          Axes axes,
          int finestLOD,
          double voxelLimit
        )
        {
            List<double> trianglesAsNineNumbers = Utils.TrianglesAsNineNumbers.FromGeometry(geometry);
            voxelModelCLI_ = new VasaCLI.VoxelModelCLI(
                trianglesAsNineNumbers,
                axes.AxesRef(),
                finestLOD,
                voxelLimit);
        }

        internal VoxelModel (
          Autodesk.DesignScript.Geometry.Geometry geometry,
          Extents extents,
          int finestLOD,
          double voxelLimit
        )
        {
            List<double> trianglesAsNineNumbers = Utils.TrianglesAsNineNumbers.FromGeometry(geometry);
            voxelModelCLI_ = new VasaCLI.VoxelModelCLI(
                trianglesAsNineNumbers,
                extents.ExtentsRef(),
                finestLOD,
                voxelLimit);
        }

        internal VoxelModel (
          List<double> trianglesAsNineNumbers,
          double coarseVoxelWidth,
          int verticalLOD,
          int finestLOD,
          double voxelLimit
        )
        {
            voxelModelCLI_ = new VasaCLI.VoxelModelCLI(
                trianglesAsNineNumbers,
                coarseVoxelWidth,
                verticalLOD,
                finestLOD,
                voxelLimit);
        }

        internal VoxelModel (
          List<double> trianglesAsNineNumbers,
          Axes axes,
          int finestLOD,
          double voxelLimit
        )
        {
            voxelModelCLI_ = new VasaCLI.VoxelModelCLI(
                trianglesAsNineNumbers,
                axes.AxesRef(),
                finestLOD,
                voxelLimit);
        }

        internal VoxelModel (
          List<double> trianglesAsNineNumbers,
          Extents extents,
          int finestLOD,
          double voxelLimit
        )
        {
            voxelModelCLI_ = new VasaCLI.VoxelModelCLI(
                trianglesAsNineNumbers,
                extents.ExtentsRef(),
                finestLOD,
                voxelLimit);
        }

        /// <summary>
        /// Takes the given native handle as-is and does not copy it. The editing methods depend on
        /// this to wrap their results.
        /// </summary>
        internal VoxelModel (VasaCLI.VoxelModelCLI voxelModelCLI)
        {
            voxelModelCLI_ = voxelModelCLI;
        }

        // Accessors:

        internal VasaCLI.VoxelModelCLI VoxelModelRef ()
        {
            return voxelModelCLI_;
        }

    }
}
