using System.Collections.Generic;
using Autodesk.DesignScript.Geometry;
using Autodesk.DesignScript.Runtime;

namespace VASA.Core
{
    /// <summary>
    /// Pairs an Axes object with a native extents handle. Lower indices are inclusive voxel
    /// indices, while upper indices are stored inclusive but are shown as exclusive offsets.
    /// </summary>
    public class Extents
    {
        private readonly Axes axes_;
        private readonly VasaCLI.ExtentsCLI extentsCLI_;

        
        public static Extents ByAxesAndCornerIndices (
          Axes axes,
          List<int> lowerIndices,
          List<int> upperIndices,
          int voxelLOD
        )
        {
            // ValidateLOD is called here without a finest LOD and its result is not used, so it
            // acts only as a check.
            VasaCLI.TypesCLI.ValidateLOD(voxelLOD);
            return new Extents(axes, lowerIndices, upperIndices, voxelLOD);
        }

        
        public static Extents ByAxesAndSixOffsets (
          Axes axes,
          int lowerXOffset = -25,
          int upperXOffset = 25,
          int lowerYOffset = -25,
          int upperYOffset = 25,
          int lowerZOffset = -40,
          int upperZOffset = 40,
          int voxelLOD = 0
        )
        {
            VasaCLI.TypesCLI.ValidateLOD(voxelLOD);
            List<int> lowerIndices = new List<int>( 3 ) { lowerXOffset, lowerYOffset, lowerZOffset };
            // The offsets are exclusive upper bounds and are stored as inclusive indices. For
            // example, the default X range of -25 to 25 stores an upper index of 24, which is 50
            // voxels.
            List<int> upperIndices = new List<int>( 3 ) { upperXOffset - 1, upperYOffset - 1, upperZOffset - 1 };
            return new Extents(axes, lowerIndices, upperIndices, voxelLOD);
        }

        // Returns the axes of this Extents.
        public Axes Axes ()
        {
            return axes_;
        }

        // Returns the index of this Extents, as indices along the XYZ axes (Imperial).
        public List<int> LowerIndices ()
        {
            return extentsCLI_.LowerIndices();
        }

        // Returns the index of this Extents, as indices along the XYZ axes (Imperial).
        public List<int> UpperIndices ()
        {
            return extentsCLI_.UpperIndices();
        }

        // Returns the lower X index of this Extents
        public int LowerXOffset ()
        {
            return extentsCLI_.LowerIndices()[0];
        }

        // Returns the upper X index of this Extents, as an offset
        public int UpperXOffset ()
        {
            // This reverses the -1 applied in ByAxesAndSixOffsets, so the value passed in comes
            // back unchanged.
            return extentsCLI_.UpperIndices()[0] + 1;
        }

        // Returns the lower Y index of this Extents
        public int LowerYOffset ()
        {
            return extentsCLI_.LowerIndices()[1];
        }

        // Returns the upper Y index of this Extents, as an offset
        public int UpperYOffset ()
        {
            return extentsCLI_.UpperIndices()[1] + 1;
        }

        // Returns the lower Z index of this Extents
        public int LowerZOffset ()
        {
            return extentsCLI_.LowerIndices()[2];
        }

        // Returns the upper Z index of this Extents, as an offset
        public int UpperZOffset ()
        {
            return extentsCLI_.UpperIndices()[2] + 1;
        }

        // Returns the level of detail of this Extents (ie, the level of detail of its lower and upper indices)
        public int VoxelLOD ()
        {
            return extentsCLI_.VoxelLOD();
        }

        // Given some voxel indices, returns true if those voxel indices are within this Extents.
        // Indices are LOD-based, so their LOD gets taken into account.
        // Different LODs use distinct numbers for indexing.
        public bool ContainsVoxel (List<int> voxelIndices)
        {
            return extentsCLI_.ContainsVoxel(voxelIndices);
        }

        // Given some voxel indices, returns the closest voxel indices that are within this Extents.
        // Indices are LOD-based, so their LOD gets taken into account.
        // Different LODs use distinct numbers for indexing.
        public List<int> ClosestVoxel (List<int> voxelIndices)
        {
            return extentsCLI_.ClosestVoxel(voxelIndices);
        }

        // Returns a copy of this Extents rescaled to a different level of detail.
        // This is (usually) the only way to create an Extents that uses a different LOD.
        // Note that scaling up from a lower LOD means that the upper indices will cover fewer voxels that what is implied by the lower LOD just below.
        public Extents Rescale (int newLOD)
        {
            VasaCLI.TypesCLI.ValidateLOD(newLOD);
            VasaCLI.ExtentsCLI e = extentsCLI_.RescaledCopy(newLOD);
            // A new Axes-backed Extents is rebuilt from the rescaled indices so that this instance
            // keeps its shared axes_ reference.
            return new Extents(axes_, e.LowerIndices(), e.UpperIndices(), newLOD);
        }

        // Returns the number of voxels in this Extents at its current LOD.
        // Note that this may not correspond directly to the number of voxels in a voxel model at that LOD.
        public double VoxelCount ()
        {
            return extentsCLI_.VoxelCount();
        }

        // Returns a viewable line model of this Extents.
        // Package this with a display wire and the Draw Geometry node to preview.
        public List<Geometry> DisplayExtents ()
        {
            List<Geometry> geometry = new List<Geometry>();

            List<int> lowerIndices = extentsCLI_.LowerIndices();
            List<int> upperIndices = extentsCLI_.UpperIndices();
            int lod = extentsCLI_.VoxelLOD();

            int lx = lowerIndices[0];
            int ly = lowerIndices[1];
            int lz = lowerIndices[2];
            // Adding one turns the inclusive upper index into the next voxel's lower corner, which
            // is the far face of the box. For example, an upper index of 24 draws the edge at the
            // corner of voxel 25.
            int ux = upperIndices[0] + 1;
            int uy = upperIndices[1] + 1;
            int uz = upperIndices[2]  + 1;

            // The eight corners are named by axis in XYZ order, with l for lower and u for upper.
            // They are disposed after use, and the lines built from them are kept.
            using (Point lll = axes_.LowerVoxelCorner(new List<int>(3) { lx, ly, lz }, lod))
            using (Point ull = axes_.LowerVoxelCorner(new List<int>(3) { ux, ly, lz }, lod))
            using (Point lul = axes_.LowerVoxelCorner(new List<int>(3) { lx, uy, lz }, lod))
            using (Point llu = axes_.LowerVoxelCorner(new List<int>(3) { lx, ly, uz }, lod))
            using (Point uul = axes_.LowerVoxelCorner(new List<int>(3) { ux, uy, lz }, lod))
            using (Point ulu = axes_.LowerVoxelCorner(new List<int>(3) { ux, ly, uz }, lod))
            using (Point luu = axes_.LowerVoxelCorner(new List<int>(3) { lx, uy, uz }, lod))
            using (Point uuu = axes_.LowerVoxelCorner(new List<int>(3) { ux, uy, uz }, lod))
            {
                // These are the twelve box edges, grouped as edges from the lower corner, the
                // middle edges and edges into the upper corner.
                geometry.Add(Line.ByStartPointEndPoint(lll, ull));
                geometry.Add(Line.ByStartPointEndPoint(lll, lul));
                geometry.Add(Line.ByStartPointEndPoint(lll, llu));

                geometry.Add(Line.ByStartPointEndPoint(ull, uul));
                geometry.Add(Line.ByStartPointEndPoint(lul, uul));
                geometry.Add(Line.ByStartPointEndPoint(ull, ulu));

                geometry.Add(Line.ByStartPointEndPoint(llu, ulu));
                geometry.Add(Line.ByStartPointEndPoint(lul, luu));
                geometry.Add(Line.ByStartPointEndPoint(llu, luu));

                geometry.Add(Line.ByStartPointEndPoint(uul, uuu));
                geometry.Add(Line.ByStartPointEndPoint(ulu, uuu));
                geometry.Add(Line.ByStartPointEndPoint(luu, uuu));
            }
            return geometry;
        }

        // Returns a viewable voxel model of the corner points of this Extents.
        // Package this with a display wire and the Draw Geometry node to preview.
        public List<Geometry> DisplayCornerVoxels ()
        {
            List<Geometry> geometry = new List<Geometry>();

            List<int> lowerIndices = extentsCLI_.LowerIndices();
            List<int> upperIndices = extentsCLI_.UpperIndices();
            int lod = extentsCLI_.VoxelLOD();

            int lx = lowerIndices[0];
            int ly = lowerIndices[1];
            int lz = lowerIndices[2];
            int ux = upperIndices[0] + 1;
            int uy = upperIndices[1] + 1;
            // Z is not shifted by one here, unlike X and Y, so the upper corner markers sit at the
            // lower corner of the top voxel layer.
            int uz = upperIndices[2];

            using (Point lll = axes_.LowerVoxelCorner(new List<int>(3) { lx, ly, lz }, lod))
            using (Point ull = axes_.LowerVoxelCorner(new List<int>(3) { ux, ly, lz }, lod))
            using (Point lul = axes_.LowerVoxelCorner(new List<int>(3) { lx, uy, lz }, lod))
            using (Point llu = axes_.LowerVoxelCorner(new List<int>(3) { lx, ly, uz }, lod))
            using (Point uul = axes_.LowerVoxelCorner(new List<int>(3) { ux, uy, lz }, lod))
            using (Point ulu = axes_.LowerVoxelCorner(new List<int>(3) { ux, ly, uz }, lod))
            using (Point luu = axes_.LowerVoxelCorner(new List<int>(3) { lx, uy, uz }, lod))
            using (Point uuu = axes_.LowerVoxelCorner(new List<int>(3) { ux, uy, uz }, lod))
            {
                // Each corner marker is turned by a multiple of 90 degrees to match its corner.
                // Corners with the same X and Y share a rotation regardless of Z.
                geometry.AddRange(DisplayVoxels(lll, 0.0));
                geometry.AddRange(DisplayVoxels(ull, 90.0));
                geometry.AddRange(DisplayVoxels(lul, 270.0));

                geometry.AddRange(DisplayVoxels(llu, 0.0));
                geometry.AddRange(DisplayVoxels(uul, 180.0));
                geometry.AddRange(DisplayVoxels(ulu, 90.0));

                geometry.AddRange(DisplayVoxels(luu, 270.0));
                geometry.AddRange(DisplayVoxels(uuu, 180.0));
            }
            return geometry;
        }

        // Constructors

        internal Extents (
          Axes axes,
          List<int> lowerIndices,
          List<int> upperIndices,
          int voxelLOD
        )
        {
            axes_ = axes;

            extentsCLI_ = new VasaCLI.ExtentsCLI(
                axes.AxesRef(), lowerIndices, upperIndices, voxelLOD);
        }

        internal Extents (VasaCLI.ExtentsCLI extentsCLI)
        {
            extentsCLI_ = extentsCLI;
            // A new Axes wrapper is made from the native axes handle, so it is a different object
            // from any Axes the caller holds.
            axes_ = new Axes( extentsCLI_.axesCLI_ );
        }

        // Accessors:

        internal VasaCLI.ExtentsCLI ExtentsRef ()
        {
            return extentsCLI_;
        }

        // Helpers:

        internal List<Geometry> DisplayVoxels (
          Point point,
          double rotationOffset
        )
        {
            // A temporary Axes is built at the given point from the coarse width, rotation plus
            // offset, and vertical LOD, and its origin voxels are drawn.
            return VASA.Core.Axes.ByCoarseVoxelWidthAndOrigin(
                Axes().VoxelWidths()[0],
                point,
                Axes().VoxelRotation() + rotationOffset,
                Axes().VerticalLOD()).DisplayOriginVoxels();
        }
    }
}
