/*
 * Wraps a native path between a source point and a sample point, and converts its results to
 * Dynamo points, curves and voxel models. A path is built either from a PathModel with both
 * points, or from an existing DistanceField with only the sample point, because the field was
 * already built from its source. Both point lists come from native code as x, y, z triples, and
 * the two curve methods build open polycurves from them.
 */
using System.Collections.Generic;
using Autodesk.DesignScript.Geometry;
using Autodesk.DesignScript.Runtime;
using VasaCLI;
using VASA.Core;

namespace VASA.Pathfinding
{
  public class Path
  {
    public static Path ByPathModelAndPoints(PathModel pathModel, Point sourcePoint, Point samplePoint)
    {
      //Node construction is camelcase constructor name because of ambiguity from overload
      return new Path(pathModel, sourcePoint, samplePoint);
    }

    public static Path ByDistanceFieldAndSamplePoint(DistanceField distanceField, Point samplePoint)
    {
      //Node construction is camelcase constructor name because of ambiguity from overload
      return new Path(distanceField, samplePoint);
    }

    public int VoxelLOD() { return pathCLI_.VoxelLOD(); }

    public bool IsValid() { return pathCLI_.IsValid(); }

    public List<Point> PointsFromSampleToSource()
    {
      //Convert the samples to Points
      List<List<double>> sampleCoords = pathCLI_.PointsFromSampleToSource();
      List<Point> samplePoints = new List<Point>(sampleCoords.Count);
      for (int i = 0; i < sampleCoords.Count; ++i)
      {
        samplePoints.Add(Point.ByCoordinates(sampleCoords[i][0], sampleCoords[i][1], sampleCoords[i][2]));
      }
      return samplePoints;
    }

    public List<Point> PointsFromSourceToSample()
    {
      //Convert the samples to Points
      List<List<double>> sampleCoords = pathCLI_.PointsFromSourceToSample();
      List<Point> samplePoints = new List<Point>(sampleCoords.Count);
      for (int i = 0; i < sampleCoords.Count; ++i)
      {
        samplePoints.Add(Point.ByCoordinates(sampleCoords[i][0], sampleCoords[i][1], sampleCoords[i][2]));
      }
      return samplePoints;
    }

    public PolyCurve CurveFromSampleToSource()
    {
      // The false argument leaves the curve open, so the last point is not joined back to the
      // first.
      return PolyCurve.ByPoints(PointsFromSampleToSource(), false);
    }

    public PolyCurve CurveFromSourceToSample()
    {
      return PolyCurve.ByPoints(PointsFromSourceToSample(), false);
    }

    public double PathLength() { return pathCLI_.PathLength(); }

    public VoxelModel PathVoxels()
    {
      //native call
      return new VoxelModel(pathCLI_.PathVoxels());
    }

    internal Path(PathModel pathModel, Point sourcePoint, Point samplePoint) 
    {
      pathCLI_ = new PathCLI(pathModel.PathModelRef(), new List<double>{sourcePoint.X, sourcePoint.Y, sourcePoint.Z}, new List<double>{samplePoint.X, samplePoint.Y, samplePoint.Z});
    }

    internal Path(DistanceField distanceField, Point samplePoint) 
    {
      // Reuses the distance field's native object, so the source is the one that field was built
      // from.
      pathCLI_ = new PathCLI(distanceField.DistanceFieldRef(), new List<double>{samplePoint.X, samplePoint.Y, samplePoint.Z});
    }

    internal PathCLI PathRef() { return pathCLI_; }

    private readonly PathCLI pathCLI_;
  }
}
