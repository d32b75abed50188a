using System.Collections.Generic;

using Autodesk.DesignScript.Geometry;

namespace VASA.Utils
{
    /// <summary>
    /// Vertex indices for each triangle in an index group can be stored in a single flat list.
    /// </summary>
    public static class VertexIndicesByTriangle
    {
        /// <summary>
        /// Gets vertex indices for each triangle in the input index groups and stores them in a single flat list.
        /// </summary>
        /// <param name="indexGroups">List of index groups.</param>
        /// <returns>List of vertex indices further classified by triangle.</returns>
        /// <search>IndexGroups,VertexIndicesByTriangle,FromIndexGroups</search>
        public static List<int> FromIndexGroups(List<IndexGroup> indexGroups)
        {
            // Capacity assumes every group is a triangle; groups that are not triangles are
            // skipped, so the list may end up shorter than reserved.
            List<int> verticesIndices = new List<int>(3 * indexGroups.Count);

            for (int groupIndex = 0; groupIndex < indexGroups.Count; ++groupIndex)
            {
                IndexGroup indexGroup = indexGroups[groupIndex];
                // Only three-vertex groups are kept, so quads and other polygons are dropped
                // rather than split.
                if (indexGroup.Count == 3)
                {
                    verticesIndices.Add((int)indexGroup.A);
                    verticesIndices.Add((int)indexGroup.B);
                    verticesIndices.Add((int)indexGroup.C);
                }
            }

            return verticesIndices;
        }

        /// <summary>
        /// Adds vertex indices for each triangle to a list of index groups.
        /// </summary>
        /// <param name="indices">List of vertex indices further classified by triangle.</param>
        /// <returns>List of index groups.</returns>
        /// <search>IndexGroups,VertexIndicesByTriangle,ToIndexGroups</search>
        public static List<IndexGroup> ToIndexGroups(List<int> indices)
        {
            // Integer division drops any trailing one or two indices, so 7 indices give 2
            // triangles and the seventh is ignored.
            int faceCount = indices.Count / 3; // Three vertex indices make up one triangle
            List<IndexGroup> indexGroups = new List<IndexGroup>(faceCount);
            for (int faceIndex = 0; faceIndex < faceCount; faceIndex++)
            {
                // Indices are cast to uint without a check, so a negative index wraps to a very
                // large value.
                indexGroups.Add(IndexGroup.ByIndices(
                    (uint)indices[3 * faceIndex],
                    (uint)indices[3 * faceIndex + 1],
                    (uint)indices[3 * faceIndex + 2]));
            }
            return indexGroups;
        }
    }
}
