using System.Collections.Generic;

using Autodesk.DesignScript.Geometry;
using Autodesk.DesignScript.Interfaces;

using VasaCLI;

namespace VASA.Utils
{
    /// <summary>
    /// All of the information necessary to define part of the visual representation for VASA objects can be encoded as a flat list of numbers.
    /// </summary>
    public static class TrianglesAsNineNumbers
    {
        /// <summary>
        /// Reads all of the triangles stored in the supported file and converts them into equivalent STL format.
        /// Currently the only supported file format is STL.
        /// </summary>
        /// <param name="filePath">File path for loading the file containing STL-compatible geometry.</param>
        /// <param name="swapYZ">Which axes are swapped while parsing the file.</param>
        /// <returns>List of triangles.</returns>
        /// <search>FromFile,TrianglesAsNineNumbers,ImportFromSTL</search>
        public static List<double> ImportFromSTL(string filePath, bool swapYZ = true)
        {
            // The swapYZ default is true, so callers get Y and Z swapped unless they pass false.
            return TrianglesAsNineNumbersCLI.ImportFromSTL(filePath, swapYZ);
        }

        /// <summary>
        /// Converts a triangulated mesh to simple triangles that hold all necessary spatial information.
        /// </summary>
        /// <param name="geometry">Geometry (Surface or Solid).</param>
        /// <returns>List of triangles.</returns>
        /// <search>FromGeometry,TrianglesAsNineNumbers,ToMesh</search>
        public static List<double> FromGeometry(Geometry geometry)
        {
            VoxelModelRenderPackage renderPackage = new VoxelModelRenderPackage();
            // A negative tolerance together with a cap of 512 divisions is handed to Tessellate;
            // the render package below collects only the triangle output.
            TessellationParameters tessellationParameters = new TessellationParameters { Tolerance = -1.0, MaxTessellationDivisions = 512 };
            // Tessellate fills renderPackage through the IRenderPackage callbacks, and only triangle and
            // point data reach the flat list.
            geometry.Tessellate(renderPackage, tessellationParameters);
            // The returned list is the render package's own storage, not a copy.
            return renderPackage.TrianglesAsNineNumbers();
        }

        /// <summary>
        /// Writes all of the triangles into a file in STL format.
        /// </summary>
        /// <param name="trianglesAsNineNumbers">List of triangles.</param>
        /// <param name="filePath">File path for saving the triangulated mesh.</param>
        /// <param name="useBinaryFormat">Whether to use ASCII or Binary format.</param>
        /// <param name="swapYZ">Which axes are swapped before writing to the file.</param>
        /// <search>ToFile,TrianglesAsNineNumbers,ExportToSTL</search>
        public static void ExportToSTL(List<double> trianglesAsNineNumbers, string filePath, bool useBinaryFormat = false, bool swapYZ = true)
        {
            TrianglesAsNineNumbersCLI.ExportToSTL(trianglesAsNineNumbers, filePath, useBinaryFormat, swapYZ);
        }
        
        /// <summary>
        /// Converts a mesh to simple triangles that hold all necessary spatial information.
        /// </summary>
        /// <param name="mesh">Mesh (Tesselated Surface or Solid).</param>
        /// <returns>List of triangles.</returns>
        /// <search>FromMesh,TrianglesAsNineNumbers,ToMesh</search>
        public static List<double> FromMesh(Mesh mesh)
        {
            // Capacity is nine numbers per face, which covers the case where every face is a
            // triangle.
            List<double> trianglesAsNineNumbers = new List<double>(9 * mesh.FaceIndices.Length);

            Point[] points = mesh.VertexPositions;
            foreach (IndexGroup indexGroup in mesh.FaceIndices)
            {
                // Non-triangle faces are skipped, so the output holds nine numbers per triangular
                // face only.
                if (indexGroup.Count == 3)
                {
                    Point pt = points[indexGroup.A];
                    trianglesAsNineNumbers.Add(pt.X);
                    trianglesAsNineNumbers.Add(pt.Y);
                    trianglesAsNineNumbers.Add(pt.Z);
                    pt = points[indexGroup.B];
                    trianglesAsNineNumbers.Add(pt.X);
                    trianglesAsNineNumbers.Add(pt.Y);
                    trianglesAsNineNumbers.Add(pt.Z);
                    pt = points[indexGroup.C];
                    trianglesAsNineNumbers.Add(pt.X);
                    trianglesAsNineNumbers.Add(pt.Y);
                    trianglesAsNineNumbers.Add(pt.Z);
                }
            }

            return trianglesAsNineNumbers;
        }
        
        /// <summary>
        /// Converts triangles for mesh creation.
        /// </summary>
        /// <param name="trianglesAsNineNumbers">List of triangles.</param>
        /// <returns>Mesh.</returns>
        /// <search>ToMesh,TrianglesAsNineNumbers,FromMesh</search>
        public static Mesh ToMesh(List<double> trianglesAsNineNumbers)
        {
            // The native mesh builds the shared vertex list and per-triangle indices from the flat
            // nine-number list.
            TriangleMeshCLI triangleMeshCLI = new TriangleMeshCLI(trianglesAsNineNumbers);

            List<List<double>> vertices = triangleMeshCLI.Vertices();
            List<Point> points = new List<Point>(vertices.Count);
            for (int vertexIndex = 0; vertexIndex < vertices.Count; vertexIndex++)
            {
                points.Add(Point.ByCoordinates(vertices[vertexIndex][0], vertices[vertexIndex][1], vertices[vertexIndex][2]));
            }

            // Indices come three per triangle, matching the layout that ToIndexGroups expects.
            List<IndexGroup> indexGroups = VertexIndicesByTriangle.ToIndexGroups(triangleMeshCLI.Indices());

            return Mesh.ByPointsFaceIndices(points, indexGroups);
        }
    }

    /// <summary>
    /// Custom RenderPackage implementation that allows conversion of supported geometry into a triangulated mesh.
    /// </summary>
    internal class VoxelModelRenderPackage : IRenderPackage
    {
        /// <summary>
        /// Flat list of x, y, z triples; every three triples form one triangle, so a complete list
        /// has a length that is a multiple of nine.
        /// </summary>
        private readonly List<double> meshVertices = new List<double>();

        public List<double> TrianglesAsNineNumbers()
        {
            return meshVertices;
        }

        /// <summary>
        /// A point is stored as a degenerate triangle, with one vertex repeated three times, so the
        /// nine-number layout still holds.
        /// </summary>
        public void AddPointVertex(double x, double y, double z)
        {
            // Each point triangle contains three vertices, so create a point triangle.

            // vertex 1
            meshVertices.Add(x);
            meshVertices.Add(y);
            meshVertices.Add(z);

            // vertex 2
            meshVertices.Add(x);
            meshVertices.Add(y);
            meshVertices.Add(z);

            // vertex 3
            meshVertices.Add(x);
            meshVertices.Add(y);
            meshVertices.Add(z);
        }

        public void AddPointVertexColor(byte red, byte green, byte blue, byte alpha)
        {
            // No coloring for triangular faces
        }

        public void AddTriangleVertex(double x, double y, double z)
        {
            meshVertices.Add(x);
            meshVertices.Add(y);
            meshVertices.Add(z);
        }

        public void AddTriangleVertexNormal(double x, double y, double z)
        {
            // No vertex normals for triangular faces
        }

        public void AddTriangleVertexUV(double u, double v)
        {
            // No coloring for triangular faces
        }

        public void AddTriangleVertexColor(byte red, byte green, byte blue, byte alpha)
        {
            // No coloring for triangular faces
        }

        /// <summary>
        /// A line strip whose last vertex left a single unpaired vertex (count mod 9 equals 3) has
        /// that vertex removed, so the list ends on a whole triangle.
        /// </summary>
        public void AddLineStripVertexCount(int n)
        {
            if (meshVertices.Count % 9 == 3)
            {
                meshVertices.RemoveRange(meshVertices.Count - 3, 3);
            }
        }

        /// <summary>
        /// Each strip vertex opens a triangle, unless it lands at count mod 9 equals 3; in that
        /// case it is the second vertex and is repeated twice to close a degenerate triangle.
        /// </summary>
        public void AddLineStripVertex(double x, double y, double z)
        {
            meshVertices.Add(x);
            meshVertices.Add(y);
            meshVertices.Add(z);
            // Example: from an empty list, the first vertex gives 3 (not repeated); the second
            // gives 6 and then 12 after two copies; the third gives 15 and then 18.
            if (meshVertices.Count % 9 != 3)
            {
                meshVertices.Add(x);
                meshVertices.Add(y);
                meshVertices.Add(z);
                meshVertices.Add(x);
                meshVertices.Add(y);
                meshVertices.Add(z);
            }
        }

        public void AddLineStripVertexColor(byte red, byte green, byte blue, byte alpha)
        {
            // No coloring for triangular faces
        }

        public string Description { get; set; }

        public bool IsSelected { get; set; }

        public void ApplyPointVertexColors(byte[] colors)
        {
            // No coloring for triangular faces
        }

        public void ApplyLineVertexColors(byte[] colors)
        {
            // No coloring for triangular faces
        }

        public void ApplyMeshVertexColors(byte[] colors)
        {
            // No coloring for triangular faces
        }

        /// <summary>
        /// True only when triangle data exists, because points and lines are also stored as mesh
        /// vertices.
        /// </summary>
        public bool HasRenderingData => MeshVertexCount > 0;

        public bool DisplayLabels { get; set; }

        public bool RequiresPerVertexColoration { get; set; }

        public int PointVertexCount => 0;

        public int LineVertexCount => 0;

        /// <summary>
        /// Three numbers make one vertex, so 18 numbers count as 6 vertices.
        /// </summary>
        public int MeshVertexCount => meshVertices.Count / 3;

        public IEnumerable<int> LineStripVertexCounts => new List<int>();

        public IEnumerable<double> LineStripVertices => new List<double>();

        public IEnumerable<byte> LineStripVertexColors => new List<byte>();

        public IEnumerable<int> LineStripIndices => new List<int>();

        /// <summary>
        /// Every primitive is exposed as mesh vertices, while the point and line collections always
        /// stay empty.
        /// </summary>
        public IEnumerable<double> MeshVertices => meshVertices;

        public IEnumerable<byte> MeshVertexColors => new List<byte>();

        public IEnumerable<int> MeshIndices => new List<int>();

        public IEnumerable<double> MeshNormals => new List<double>();

        public IEnumerable<double> MeshTextureCoordinates => new List<double>();

        public IEnumerable<double> PointVertices => new List<double>();

        public IEnumerable<byte> PointVertexColors => new List<byte>();

        public IEnumerable<int> PointIndices => new List<int>();

        public IEnumerable<byte> Colors { get; private set; }

        public void SetColors(byte[] colors)
        {
            // No coloring for triangular faces
        }

        public int ColorsStride { get; set; }

        /// <summary>
        /// Clear empties the shared list, which also empties any list that TrianglesAsNineNumbers
        /// returned earlier.
        /// </summary>
        public void Clear()
        {
            meshVertices.Clear();
        }
    }
}
