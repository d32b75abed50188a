using System;
using System.Collections.Generic;
using Autodesk.DesignScript.Geometry;
using Autodesk.DesignScript.Runtime;
using VasaCLI;
using VASA.Core;

namespace VASA.Operations
{
  /// <summary>
  /// Boolean and inversion operations on voxel models; each result wraps a newly returned native
  /// model.
  /// </summary>
  public static class SolidOperations
  {
    public static VoxelModel Union(List<VoxelModel> voxelModels, int voxelLOD = -1, bool autoAdjustExtents = false)
    {
      //Handle default argument for voxelLOD, which is to assume the finest LOD among the VoxelModels
      //Otherwise, validate the user-input voxelLOD
      if (voxelLOD == -1)
      {
        // With the default of -1, the loop keeps the largest FinestLOD among the inputs, so the
        // result is built at the finest level any input has. An empty list leaves voxelLOD at -1.
        for (int i = 0; i < voxelModels.Count; ++i)
        {
          voxelLOD = Math.Max(voxelLOD, voxelModels[i].FinestLOD());
        }
      }
      else 
      {
        // The return value is ignored here, so an explicit LOD is only checked and is passed on as
        // given.
        TypesCLI.ValidateLOD(voxelLOD); //Just validate the LOD
      }

      //Invoke the C++
      List<VoxelModelCLI> voxelModelsCLI = new List<VoxelModelCLI>(voxelModels.Count);
      // The native side takes its own model handles, so each wrapper is unwrapped in the input
      // order.
      for (int i = 0; i < voxelModels.Count; ++i)
      {
        voxelModelsCLI.Add(voxelModels[i].VoxelModelRef());
      }
      return new VoxelModel(SolidOperationsCLI.Union(voxelModelsCLI, voxelLOD, autoAdjustExtents));
    }

    public static VoxelModel Intersect(List<VoxelModel> voxelModels, int voxelLOD = -1, bool autoAdjustExtents = false)
    {
      //Handle default argument for voxelLOD, which is to assume the finest LOD among the VoxelModels
      //Otherwise, validate the user-input voxelLOD
      if (voxelLOD == -1)
      {
        // Same default rule as Union: the finest LOD among the inputs is used, and an empty list
        // leaves -1.
        for (int i = 0; i < voxelModels.Count; ++i)
        {
          voxelLOD = Math.Max(voxelLOD, voxelModels[i].FinestLOD());
        }
      }
      else 
      {
        TypesCLI.ValidateLOD(voxelLOD); //Just validate the LOD
      }

      //Invoke the C++
      List<VoxelModelCLI> voxelModelsCLI = new List<VoxelModelCLI>(voxelModels.Count);
      for (int i = 0; i < voxelModels.Count; ++i)
      {
        voxelModelsCLI.Add(voxelModels[i].VoxelModelRef());
      }
      return new VoxelModel(SolidOperationsCLI.Intersect(voxelModelsCLI, voxelLOD, autoAdjustExtents));
    }

    /// <summary>
    /// Order matters: voxelModel1 is taken away from voxelModel0.
    /// </summary>
    public static VoxelModel Subtract(VoxelModel voxelModel0, VoxelModel voxelModel1, int voxelLOD = -1, bool autoAdjustExtents = false)
    {
      //Handle default argument for voxelLOD, which is to assume the finest LOD of both VoxelModels
      //Otherwise, validate the user-input voxelLOD
      if (voxelLOD == -1)
      {
        // The finer of the two inputs decides the default LOD.
        voxelLOD = Math.Max(voxelModel0.FinestLOD(), voxelModel1.FinestLOD());
      }
      else 
      {
        TypesCLI.ValidateLOD(voxelLOD); //Just validate the LOD
      }

      //Invoke the C++
      return new VoxelModel(SolidOperationsCLI.Subtract(voxelModel0.VoxelModelRef(), voxelModel1.VoxelModelRef(), voxelLOD, autoAdjustExtents));
    }

    public static VoxelModel Invert(VoxelModel voxelModel)
    {
      //Invoke the C++
      return new VoxelModel(SolidOperationsCLI.Invert(voxelModel.VoxelModelRef()));
    }
  }
}
