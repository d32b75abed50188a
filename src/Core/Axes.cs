/*
 * Wraps a native VasaCLI.AxesCLI that maps between scene coordinates and integer voxel indices at
 * each level of detail, and returns its answers as Dynamo points and lines. Both public factories
 * validate the vertical LOD and then call an internal constructor that builds the native axes. All
 * three constructors then read the voxel width of every LOD once into voxelWidths_, so VoxelWidths
 * needs no native call. Every index-to-point query validates its LOD before calling native code,
 * and the two display methods build their lines from LowerVoxelCorner at chosen indices.
 */
using System.Collections.Generic;
using Autodesk.DesignScript.Runtime;
using Autodesk.DesignScript.Geometry;
using DSCore;
using VasaCLI;

using VASA.Utils;

namespace VASA.Core
{
  /// Class representing coordinate axes in 3D including specific voxel width and origin.
  public class Axes
  {
    /// <summary>
    /// Scene and voxel lengths may carry different units; the internal constructor reduces them to
    /// one coarse voxel width in scene units before it builds the native axes.
    /// </summary>
    public static Axes ByUnitLengthsAndVoxelOrigin(Length sceneUnitLength, Length voxelUnitLength, [DefaultArgument("Point.ByCoordinates(0,0,0)")] Point voxelOrigin, double voxelRotation = 0.0, int verticalLOD = 2)
    {
      //Validate user arguments
      TypesCLI.ValidateLOD(verticalLOD);
      return new Axes(sceneUnitLength, voxelUnitLength, voxelOrigin, voxelRotation, verticalLOD);
    }


    public static Axes ByCoarseVoxelWidthAndOrigin(double coarseVoxelWidth, [DefaultArgument("Point.ByCoordinates(0,0,0)")] Point voxelOrigin, double voxelRotation = 0.0, int verticalLOD = 2)
    {
       ///Validate user arguments
      TypesCLI.ValidateLOD(verticalLOD);
      
      return new Axes(coarseVoxelWidth, voxelOrigin, voxelRotation, verticalLOD);
    }

    public Point VoxelOrigin()
    {
      List<double> voxelOrigin = axesCLI_.VoxelOrigin();
      return Point.ByCoordinates(voxelOrigin[0], voxelOrigin[1], voxelOrigin[2]);
    }

    public double VoxelRotation() { return axesCLI_.VoxelRotation(); }

    public int VerticalLOD() { return axesCLI_.VerticalLOD(); }

    public List<double> VoxelWidths() { return voxelWidths_; }

    /// <summary>
    /// The vertical voxel size is the cached width at the vertical LOD, so a vertical LOD of 2
    /// returns voxelWidths_[2].
    /// </summary>
    public double VoxelHeight() { return voxelWidths_[axesCLI_.VerticalLOD()]; }

    public List<int> ContainingVoxel(Point point, int voxelLOD)
    {
      TypesCLI.ValidateLOD(voxelLOD);
      //native call
      return axesCLI_.ContainingVoxel(new List<double>{point.X, point.Y, point.Z}, voxelLOD);
    }

    public Point LowerVoxelCorner(List<int> voxelIndices, int voxelLOD)
    {
      TypesCLI.ValidateLOD(voxelLOD);
      //native call
      List<double> lowerCorner = axesCLI_.VoxelCorner(voxelIndices, voxelLOD);
      return Point.ByCoordinates(lowerCorner[0], lowerCorner[1], lowerCorner[2]);
    }

    public Point UpperVoxelCorner(List<int> voxelIndices, int voxelLOD)
    {
      TypesCLI.ValidateLOD(voxelLOD);
      // The upper corner of voxel (i, j, k) is taken as the lower corner of voxel (i+1, j+1, k+1),
      // so indices (3, 0, 5) are sent as (4, 1, 6); a new list is built so the caller's list is
      // left unchanged.
      voxelIndices = new List<int>{voxelIndices[0] + 1, voxelIndices[1] + 1, voxelIndices[2] + 1};
      //native call
      List<double> upperCorner = axesCLI_.VoxelCorner(voxelIndices, voxelLOD);
      return Point.ByCoordinates(upperCorner[0], upperCorner[1], upperCorner[2]);
    }

    public Point VoxelCenter(List<int> voxelIndices, int voxelLOD)
    {
      TypesCLI.ValidateLOD(voxelLOD);
      //native call
      List<double> voxelCenter = axesCLI_.VoxelCenter(voxelIndices, voxelLOD);
      return Point.ByCoordinates(voxelCenter[0], voxelCenter[1], voxelCenter[2]);
    }

    public List<Geometry> DisplayAxes()
    {
      List<Geometry> iconEdges = new List<Geometry>();
      using(Point origin = LowerVoxelCorner(new List<int>{0, 0, 0}, 0))
      {
        using(Point xAxis = LowerVoxelCorner(new List<int>{25, 0, 0}, 0))
        {
          iconEdges.Add(Line.ByStartPointEndPoint(origin, xAxis));
        }
        using(Point yAxis = LowerVoxelCorner(new List<int>{0, 25, 0}, 0))
        {
          iconEdges.Add(Line.ByStartPointEndPoint(origin, yAxis));
        }
        using(Point zAxis = LowerVoxelCorner(new List<int>{0, 0, 40}, 0))
        {
          iconEdges.Add(Line.ByStartPointEndPoint(origin, zAxis));
        }
      }
      return iconEdges;
    }

    /// <summary>
    /// Draws the three LOD 0 edges that leave the origin corner, then for each LOD draws the nine
    /// edges of the cell spanned by indices 0 and 1 that do not touch index (0, 0, 0).
    /// </summary>
    public List<Geometry> DisplayOriginVoxels()
    {
      List<Geometry> iconEdges = new List<Geometry>();
      using(Point origin = LowerVoxelCorner(new List<int>{0, 0, 0}, 0))
      {
        //Define the starter voxels
        using(Point x0 = LowerVoxelCorner(new List<int>{1, 0, 0}, 0))
        using(Point y0 = LowerVoxelCorner(new List<int>{0, 1, 0}, 0))
        using(Point z0 = LowerVoxelCorner(new List<int>{0, 0, 1}, 0))
        {
          iconEdges.Add(Line.ByStartPointEndPoint(origin, x0));
          iconEdges.Add(Line.ByStartPointEndPoint(origin, y0));
          iconEdges.Add(Line.ByStartPointEndPoint(origin, z0));
        }
      }
      //Draw visble voxel LODs
      for (int i = 0; i < numLODs; ++i)
      {
        // These are the seven corners of the unit cell at LOD i other than (0, 0, 0), and each
        // line below joins two corners whose indices differ in exactly one place.
        using(Point xlod = LowerVoxelCorner(new List<int>{1, 0, 0}, i))
        using(Point ylod = LowerVoxelCorner(new List<int>{0, 1, 0}, i))
        using(Point zlod = LowerVoxelCorner(new List<int>{0, 0, 1}, i))
        using(Point xylod = LowerVoxelCorner(new List<int>{1, 1, 0}, i))
        using(Point xzlod = LowerVoxelCorner(new List<int>{1, 0, 1}, i))
        using(Point yzlod = LowerVoxelCorner(new List<int>{0, 1, 1}, i))
        using(Point xyzlod = LowerVoxelCorner(new List<int>{1, 1, 1}, i))
        {
          iconEdges.Add(Line.ByStartPointEndPoint(xlod, xylod));
          iconEdges.Add(Line.ByStartPointEndPoint(ylod, xylod));
          iconEdges.Add(Line.ByStartPointEndPoint(xlod, xzlod));
          iconEdges.Add(Line.ByStartPointEndPoint(zlod, xzlod));
          iconEdges.Add(Line.ByStartPointEndPoint(ylod, yzlod));
          iconEdges.Add(Line.ByStartPointEndPoint(zlod, yzlod));
          iconEdges.Add(Line.ByStartPointEndPoint(xylod, xyzlod));
          iconEdges.Add(Line.ByStartPointEndPoint(xzlod, xyzlod));
          iconEdges.Add(Line.ByStartPointEndPoint(yzlod, xyzlod));
        }
      }
      return iconEdges;
    }

    internal Axes(double coarseVoxelWidth, Point voxelOrigin, double voxelRotation, int verticalLOD)
    {
      //Create the class
      axesCLI_ = new VasaCLI.AxesCLI(coarseVoxelWidth, new List<double>{voxelOrigin.X, voxelOrigin.Y, voxelOrigin.Z}, voxelRotation, verticalLOD);
      //Fill the voxel widths
      voxelWidths_ = new List<double>(numLODs);
      // Caches the width of each LOD from 0 to numLODs - 1, so that voxelWidths_[lod] holds the
      // value of axesCLI_.VoxelWidth(lod).
      for (int lod = 0; lod < numLODs; ++lod)
      {
        voxelWidths_.Add(axesCLI_.VoxelWidth(lod));
      }
    }

    internal Axes(Length sceneUnitLength, Length voxelUnitLength, Point voxelOrigin, double voxelRotation, int verticalLOD)
    {
      // Divides the voxel length's number by the scene length's number and converts that ratio
      // from the voxel unit to the scene unit; 0.5 m voxels in a 1 m scene give 0.5.
      double coarseVoxelWidth = DynamoUnits.Utilities.ConvertByUnits(voxelUnitLength.Number() / sceneUnitLength.Number(), voxelUnitLength.Unit(), sceneUnitLength.Unit());
      //Create the class
      axesCLI_ = new VasaCLI.AxesCLI(coarseVoxelWidth, new List<double>{voxelOrigin.X, voxelOrigin.Y, voxelOrigin.Z}, voxelRotation, verticalLOD);
      //Fill the voxel widths
      voxelWidths_ = new List<double>(numLODs);
      for (int lod = 0; lod < numLODs; ++lod)
      {
        voxelWidths_.Add(axesCLI_.VoxelWidth(lod));
      }
    }

    /// <summary>
    /// Wraps an existing native axes object without building a new one, then caches its widths in
    /// the same way as the other constructors.
    /// </summary>
    internal Axes(VasaCLI.AxesCLI axesCLI) 
    {
      axesCLI_ = axesCLI;
      voxelWidths_ = new List<double>(numLODs);
      for (int lod = 0; lod < numLODs; ++lod)
      {
        voxelWidths_.Add(axesCLI_.VoxelWidth(lod));
      }
    }

    internal VasaCLI.AxesCLI AxesRef() { return axesCLI_; }

    /// <summary>
    /// Read once from the native types, this sets how many widths are cached and how many cell
    /// outlines DisplayOriginVoxels draws.
    /// </summary>
    private static readonly int numLODs = VasaCLI.TypesCLI.numLODs;

    private readonly VasaCLI.AxesCLI axesCLI_;

    private readonly List<double> voxelWidths_;

  };
}
