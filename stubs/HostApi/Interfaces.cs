// Stand-in for the host's API (Autodesk.DesignScript.Interfaces): not the real host. RenderPackage
// plays the host's display by keeping what it is sent.
using System.Collections.Generic;

namespace Autodesk.DesignScript.Interfaces
{
    public interface IGraphicItem
    {
        void Tessellate(IRenderPackage package, TessellationParameters parameters);
    }

    public interface IRenderPackage
    {
        bool RequiresPerVertexColoration { get; set; }

        void AddTriangleVertex(double x, double y, double z);

        void AddTriangleVertexColor(byte red, byte green, byte blue, byte alpha);

        void AddTriangleVertexNormal(double x, double y, double z);

        void AddTriangleVertexUV(double u, double v);

        void AddPointVertex(double x, double y, double z);

        void AddLineStripVertex(double x, double y, double z);

        void AddLineStripVertexCount(int n);
    }

    public class TessellationParameters
    {
        public double Tolerance { get; set; }

        public int MaxTessellationDivisions { get; set; }
    }

    /// <summary>
    /// Keeps the triangle vertices, colours and normals it is given, three numbers (or four bytes)
    /// per vertex.
    /// </summary>
    public class RenderPackage : IRenderPackage
    {
        public bool RequiresPerVertexColoration { get; set; }

        public List<double> TriangleVertices { get; } = new List<double>();

        public List<byte> TriangleVertexColors { get; } = new List<byte>();

        public List<double> TriangleVertexNormals { get; } = new List<double>();

        public void AddTriangleVertex(double x, double y, double z) { TriangleVertices.AddRange(new[] { x, y, z }); }

        public void AddTriangleVertexColor(byte red, byte green, byte blue, byte alpha) { TriangleVertexColors.AddRange(new[] { red, green, blue, alpha }); }

        public void AddTriangleVertexNormal(double x, double y, double z) { TriangleVertexNormals.AddRange(new[] { x, y, z }); }

        /// <summary>
        /// Texture coordinates, point vertices and line-strip vertices are dropped here, while a
        /// real host display keeps and draws them, so only triangles, colours and normals can be
        /// read back.
        /// </summary>
        public void AddTriangleVertexUV(double u, double v) { }

        public void AddPointVertex(double x, double y, double z) { }

        public void AddLineStripVertex(double x, double y, double z) { }

        public void AddLineStripVertexCount(int n) { }
    }
}
