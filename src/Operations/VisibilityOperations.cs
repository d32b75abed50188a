/*
 * Runs native visibility analyses on a VoxelModel and wraps each native result in a new
 * VoxelModel. Each method first resolves its LOD with the two-argument ValidateLOD, passing in the
 * model's finest LOD for the -1 default. The three methods that take a viewpoint also resolve
 * maxRadius through the model's native axes, so the -1.0 default is replaced before the call.
 * Dynamo points and vectors are flattened to x, y, z lists on the way in.
 */
using System.Collections.Generic;
using Autodesk.DesignScript.Geometry;
using Autodesk.DesignScript.Runtime;
using VasaCLI;
using VASA.Core;

namespace VASA.Operations
{
  public static class VisibilityOperations
  {
    /// <summary>
    /// Takes only a direction, with no viewpoint, radius or extent adjustment; the threshold
    /// defaults to 0.50.
    /// </summary>
    public static VoxelModel VisibilityFromDirection(VoxelModel voxelModel, Vector direction, int voxelLOD = -1, double threshold = 0.50)
    {
      //handle default
      voxelLOD = VasaCLI.TypesCLI.ValidateLOD(voxelLOD, voxelModel.FinestLOD());

      //native method call
      return new VoxelModel(VasaCLI.VisibilityOperationsCLI.VisibilityFromDirection(voxelModel.VoxelModelRef(), new List<double>{direction.X, direction.Y, direction.Z}, voxelLOD, threshold));
    }

    public static VoxelModel VisibilityFromPoint(VoxelModel voxelModel, Point point, int voxelLOD = -1, double maxRadius = -1.0, double threshold = 0.50, bool autoAdjustExtents = false)
    {
      ///Handle default arguments
      voxelLOD = VasaCLI.TypesCLI.ValidateLOD(voxelLOD, voxelModel.FinestLOD());
      // ValidateDistance on the model's own native axes returns the radius that is passed to the
      // native call, replacing the -1.0 default.
      maxRadius = voxelModel.Axes().AxesRef().ValidateDistance(maxRadius);

      //native method call
      return new VoxelModel(VasaCLI.VisibilityOperationsCLI.VisibilityFromPoint(voxelModel.VoxelModelRef(), new List<double>{point.X, point.Y, point.Z}, voxelLOD, maxRadius, threshold, autoAdjustExtents));
    }

    public static VoxelModel VisibilityWithinCone(VoxelModel voxelModel, Point point, Vector direction, double angle, int voxelLOD = -1, double maxRadius = -1.0, double threshold = 0.50, bool autoAdjustExtents = false)
    {
      ///Handle default arguments
      voxelLOD = VasaCLI.TypesCLI.ValidateLOD(voxelLOD, voxelModel.FinestLOD());
      maxRadius = voxelModel.Axes().AxesRef().ValidateDistance(maxRadius);

      //native method call
      return new VoxelModel(VasaCLI.VisibilityOperationsCLI.VisibilityWithinCone(voxelModel.VoxelModelRef(), new List<double>{point.X, point.Y, point.Z}, new List<double>{direction.X, direction.Y, direction.Z}, angle, voxelLOD, maxRadius, threshold, autoAdjustExtents));
    }

    /// <summary>
    /// The pyramid takes separate horizontal and vertical angles, where the cone takes a single
    /// angle.
    /// </summary>
    public static VoxelModel VisibilityWithinPyramid(VoxelModel voxelModel, Point point, Vector direction, double horizontalAngle, double verticalAngle, int voxelLOD = -1, double maxRadius = -1.0, double threshold = 0.50, bool autoAdjustExtents = false)
    {
      ///Handle default arguments
      voxelLOD = VasaCLI.TypesCLI.ValidateLOD(voxelLOD, voxelModel.FinestLOD());
      maxRadius = voxelModel.Axes().AxesRef().ValidateDistance(maxRadius);
      
      //native method call
      return new VoxelModel(VasaCLI.VisibilityOperationsCLI.VisibilityWithinPyramid(voxelModel.VoxelModelRef(), new List<double>{point.X, point.Y, point.Z}, new List<double>{direction.X, direction.Y, direction.Z}, horizontalAngle, verticalAngle, voxelLOD, maxRadius, threshold, autoAdjustExtents));
    }
  }
}
