/*
 * Walks every active MeshFilter below this object and appends each part's triangles and vertices,
 * converting the vertices from the part's space into this object's local space. The merged mesh
 * gets fresh normals and bounds and goes on this object's MeshFilter and MeshRenderer, which are
 * added when missing. Only the first part renderer's material is used, for the whole mesh.
 * Collider boxes follow, then the children are destroyed if asked.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Merges the pieces under this object into it: their meshes into one mesh of its own and, with
/// addCollider, their colliders into boxes of the same bounds on it. Its transform is expected
/// unscaled and unrotated, as the generator's empty objects are.
/// </summary>
public class AdvancedMergeMesh : MonoBehaviour
{
    public void StartMergeMesh(bool destroyAllChildren, bool addCollider = true)
    {
        List<Vector3> vertices = new List<Vector3>();
        List<int> triangles = new List<int>();
        Material material = null;
        foreach (MeshFilter part in GetComponentsInChildren<MeshFilter>())
        {
            // GetComponentsInChildren also returns this object's own components, so its own filter
            // is skipped rather than merged into itself.
            if (part.gameObject == gameObject || part.sharedMesh == null)
            {
                continue;
            }
            foreach (int index in part.sharedMesh.triangles)
            {
                // The offset is the vertex count before this part's vertices are added, e.g. after
                // a 24-vertex part its index 0 becomes 24, so this loop must run ahead of the
                // vertex loop.
                triangles.Add(vertices.Count + index);
            }
            foreach (Vector3 vertex in part.sharedMesh.vertices)
            {
                vertices.Add(transform.InverseTransformPoint(part.transform.TransformPoint(vertex)));
            }
            MeshRenderer partRenderer = part.GetComponent<MeshRenderer>();
            if (material == null && partRenderer != null)
            {
                material = partRenderer.sharedMaterial;
            }
        }
        Mesh mesh = new Mesh();
        mesh.vertices = vertices.ToArray();
        mesh.triangles = triangles.ToArray();
        mesh.RecalculateNormals();
        mesh.RecalculateBounds();
        MeshFilter filter = GetComponent<MeshFilter>();
        if (filter == null)
        {
            filter = gameObject.AddComponent<MeshFilter>();
        }
        filter.sharedMesh = mesh;
        MeshRenderer meshRenderer = GetComponent<MeshRenderer>();
        if (meshRenderer == null)
        {
            meshRenderer = gameObject.AddComponent<MeshRenderer>();
        }
        meshRenderer.sharedMaterial = material;

        if (addCollider)
        {
            foreach (Collider part in GetComponentsInChildren<Collider>())
            {
                if (part.gameObject == gameObject)
                {
                    continue;
                }
                Bounds bounds = part.bounds;
                BoxCollider box = gameObject.AddComponent<BoxCollider>();
                box.center = bounds.center - transform.position;
                box.size = bounds.size;
            }
        }
        if (destroyAllChildren)
        {
            // Destroy only takes effect at the end of the frame, so childCount stays fixed and
            // every index still reaches a child during this loop.
            for (int i = 0; i < transform.childCount; i++)
            {
                Destroy(transform.GetChild(i).gameObject);
            }
        }
    }
}
