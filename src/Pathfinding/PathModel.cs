/*
 * Wraps a native path model built from a VoxelModel at one LOD with agent size offsets;
 * DistanceField and Path are built from it. The LOD default of -1 is resolved against the voxel
 * model's finest LOD before construction. The getters read back what the native model stores, and
 * the traversable voxels and sample points are converted to Dynamo types.
 */
using System.Collections.Generic;
using Autodesk.DesignScript.Geometry;
using Autodesk.DesignScript.Runtime;
using VasaCLI;
using VASA.Core;

namespace VASA.Pathfinding
{
  public class PathModel
  {
    /// <summary>
    /// The diameter and height offsets default to 7 and 4 and are passed to native code unchanged.
    /// </summary>
    public static PathModel ByVoxelModel(VoxelModel voxelModel, int voxelLOD = -1, int agentDiameterOffset = 7, int agentHeightOffset = 4, bool autoAdjustExtents = false)
    {
      ///Handle default arguments
      voxelLOD = VasaCLI.TypesCLI.ValidateLOD(voxelLOD, voxelModel.FinestLOD());

      //Node construction is camelcase constructor name because of ambiguity from overload
      return new PathModel(voxelModel, voxelLOD, agentDiameterOffset, agentHeightOffset, autoAdjustExtents);
    }

    public int VoxelLOD() { return pathModelCLI_.VoxelLOD(); }
    
    public int AgentDiameterOffset() { return pathModelCLI_.AgentDiameterOffset(); }
    
    public int AgentHeightOffset() { return pathModelCLI_.AgentHeightOffset(); }
    
    public VoxelModel TraversableVoxels() { return new VoxelModel(pathModelCLI_.TraversableVoxels()); }

    public List<Point> GenerateSamplePoints(double spacing, int minDiameterOffset = 15, int gridSizeLimit = 4096)
    {
      //Convert the samples to Points (Dynamo only needed points)
      List<List<double>> sampleCoords = pathModelCLI_.GenerateSamplePoints(spacing, minDiameterOffset, gridSizeLimit);
      // Each native sample is an x, y, z triple that becomes one Point, in the order the native
      // list gives.
      List<Point> samplePoints = new List<Point>(sampleCoords.Count);
      for (int i = 0; i < sampleCoords.Count; ++i)
      {
        samplePoints.Add(Point.ByCoordinates(sampleCoords[i][0], sampleCoords[i][1], sampleCoords[i][2]));
      }
      return samplePoints;
    }

    internal PathModel(VoxelModel voxelModel, int voxelLOD, int agentDiameterOffset, int agentHeightOffset, bool autoAdjustExtents) 
    {
      pathModelCLI_ = new PathModelCLI(voxelModel.VoxelModelRef(), voxelLOD, agentDiameterOffset, agentHeightOffset, autoAdjustExtents);
    }

    internal PathModelCLI PathModelRef() { return pathModelCLI_; }

    private readonly PathModelCLI pathModelCLI_;
  }
}
