using System.Collections.Generic;

using Autodesk.DesignScript.Runtime;
using Autodesk.DesignScript.Interfaces;

using VasaCLI;

namespace VASA.Core
{
  /// Custom voxel display class.
  public class VoxelTessellation : IGraphicItem
  {
    /// <summary>
    /// Kept out of the Dynamo VM, and the color applies to every vertex.
    /// </summary>
    [SupressImportIntoVM]
    public VoxelTessellation(List<double> trianglesAsNineNumbers, DSCore.Color color)
    {
      //create it
      trianglesAsNineNumbers_ = trianglesAsNineNumbers;
      color_ = color;
    }

    [SupressImportIntoVM]
    public void Tessellate(IRenderPackage package, TessellationParameters parameters)
    {
      //Paint it for output
      package.RequiresPerVertexColoration = true;
      
      //Send triangles to display buffers
      int numTriangles = trianglesAsNineNumbers_.Count/9;
      // One normal triple per triangle is expected, indexed 3*i, and is reused for all three
      // vertices, giving flat shading.
      List<double> normals = TrianglesAsNineNumbersCLI.NormalsAsThreeNumbers(trianglesAsNineNumbers_);
      // Triangles are nine numbers each. Trailing numbers beyond a multiple of nine are dropped by
      // the integer division.
      for (int i = 0; i < numTriangles; ++i)
      {
        //Write our three vertices of the triangle onto the render buffer
        for (int iver = 0; iver < 3; ++iver)
        {
          package.AddTriangleVertex(trianglesAsNineNumbers_[9*i+3*iver], trianglesAsNineNumbers_[9*i+3*iver+1], trianglesAsNineNumbers_[9*i+3*iver+2]);
        }
        
        //Write the color of each vertex for later shading
        for (int iver = 0; iver < 3; ++iver)
        {
          package.AddTriangleVertexColor(color_.Red, color_.Green, color_.Blue, color_.Alpha);
        }
        
        //Write the normals for this triangle
        for (int iver = 0; iver < 3; ++iver)
        {
          package.AddTriangleVertexNormal(normals[3*i], normals[3*i+1], normals[3*i+2]);
        }
        
        //Write the uv's for rendering: we don't handle them so just write null coordinates
        for (int iver = 0; iver < 3; ++iver)
        {
          package.AddTriangleVertexUV(-1.0, -1.0);
        }
      }
    }

    //member variables
    private readonly List<double> trianglesAsNineNumbers_;
    /// <summary>
    /// The same colour is written for every vertex, with alpha included, so transparency is
    /// uniform.
    /// </summary>
    private readonly DSCore.Color color_;

  }//endclass
}
