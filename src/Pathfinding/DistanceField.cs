/*
 * Wraps a native distance field built over a PathModel from one source point, and returns its
 * queries as Dynamo values. Construction resolves the maximum distance through the path model's
 * native axes. ReachableVoxels and GenerateSamplePoints resolve their own distance defaults in the
 * same way through the field's axes. Path uses DistanceFieldRef to build paths from this field
 * without giving a new source.
 */
using System.Collections.Generic;
using Autodesk.DesignScript.Geometry;
using Autodesk.DesignScript.Runtime;
using VasaCLI;
using VASA.Core;

namespace VASA.Pathfinding
{
  public class DistanceField
  {
    /// <summary>
    /// A maxDistance of -1.0 is replaced by ValidateDistance on the path model's axes before the
    /// native field is built.
    /// </summary>
    public static DistanceField ByPathModelAndSourcePoint(PathModel pathModel, Point sourcePoint, double maxDistance = -1.0)
    {
      //Update default argument
      maxDistance = pathModel.PathModelRef().axesCLI_.ValidateDistance(maxDistance);

      //Node construction is camelcase constructor name because of ambiguity from overload
      return new DistanceField(pathModel, sourcePoint, maxDistance);
    }

    public int VoxelLOD() { return distanceFieldCLI_.VoxelLOD(); }

    public bool IsValid() { return distanceFieldCLI_.IsValid(); }

    public double FarthestDistance() { return distanceFieldCLI_.FarthestDistance(); }

    public double SampleDistance(Point samplePoint) { return distanceFieldCLI_.SampleDistance(new List<double>{samplePoint.X, samplePoint.Y, samplePoint.Z}); }

    public List<double> VoxelDistances() { return distanceFieldCLI_.VoxelDistances(); }

    /// <summary>
    /// The distance, with -1.0 resolved by the field's axes, goes to the native ReachableVoxels,
    /// and its result is wrapped as a new VoxelModel.
    /// </summary>
    public VoxelModel ReachableVoxels(double distance = -1.0)
    {
      //Update default argument
      distance = distanceFieldCLI_.axesCLI_.ValidateDistance(distance);

      //native call
      return new VoxelModel(distanceFieldCLI_.ReachableVoxels(distance));
    }

    public List<Point> GenerateSamplePoints(double spacing, int minDiameterOffset = 15, double minDistance = 0.0, double maxDistance = -1.0, int gridSizeLimit = 4096)
    {
      ///Update default argument
      maxDistance = distanceFieldCLI_.axesCLI_.ValidateDistance(maxDistance);

      //Convert the samples to Points (Dynamo only needed points)
      List<List<double>> sampleCoords = distanceFieldCLI_.GenerateSamplePoints(spacing, minDiameterOffset, minDistance, maxDistance, gridSizeLimit);
      // Each native sample is an x, y, z triple, and the list is sized in advance to the sample
      // count.
      List<Point> samplePoints = new List<Point>(sampleCoords.Count);
      for (int i = 0; i < sampleCoords.Count; ++i)
      {
        samplePoints.Add(Point.ByCoordinates(sampleCoords[i][0], sampleCoords[i][1], sampleCoords[i][2]));
      }
      return samplePoints;
    }

    internal DistanceField(PathModel pathModel, Point sourcePoint, double maxDistance) 
    {
      distanceFieldCLI_ = new DistanceFieldCLI(pathModel.PathModelRef(), new List<double>{sourcePoint.X, sourcePoint.Y, sourcePoint.Z}, maxDistance);
    }

    internal DistanceFieldCLI DistanceFieldRef() { return distanceFieldCLI_; }

    private readonly DistanceFieldCLI distanceFieldCLI_;
  }
}
