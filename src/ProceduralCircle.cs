/*
 * Builds a flat ring or arc mesh in the XY plane from a strip of vertex pairs. Outer vertices sit
 * at radius and inner ones at radius × innerRadius, swept over 360 × fill degrees. U runs along
 * the arc, and V goes from 0 on the inner edge to 1 on the outer edge.
 */
using UnityEngine;

[RequireComponent(typeof(MeshFilter))]
[RequireComponent(typeof(MeshRenderer))]
[ExecuteInEditMode]
public class ProceduralCircle : MonoBehaviour
{
    [Range(0.0f, 10.0f)]
    public float radius = 1f;
    [Range(0.0f, 1.0f)]
    public float innerRadius = 0.5f;
    [Range(0.0f, 1.0f)]
    public float fill = 1f;
    /// <summary>
    /// Range limits only the inspector; a value below 2 would divide by zero in CreateRing.
    /// </summary>
    [Range(4, 100)]
    public int verts = 40;
    public Mesh tempMesh {
        get;
        set;
    }

    private const string STORAGE_PATH = "Assets/Meshes/";

    private Mesh CreateCircle(float radius, int numVerts, float fill, float innerRadius)
    {
        Mesh newMesh = new Mesh();

        // Placeholders; CreateRing replaces all three arrays at double size through ref.
        Vector3[] vertices = new Vector3[numVerts];
        Vector2[] uvs = new Vector2[numVerts];
        int[] triangles = new int[numVerts * 3];
        CreateRing(ref vertices, ref uvs, ref triangles, ref numVerts, ref radius, ref fill, ref innerRadius);
        newMesh.vertices = vertices;
        newMesh.triangles = triangles;
        newMesh.uv = uvs;
        newMesh.RecalculateNormals();
        return newMesh;
    }

    private void CreateRing(ref Vector3[] verts, ref Vector2[] uvs, ref int[] tris, ref int numVerts,
        ref float radius, ref float fill, ref float innerRadius)
    {
        int numPerimeterVerts = numVerts;
        // Dividing by numVerts - 1 puts the first and last pairs at 0 and 360 × fill degrees. With
        // fill 1 they coincide, leaving a seam with U at 0 and 1.
        float angleOffset = (360f * fill) / (numVerts - 1);
        // numVerts is passed by ref, so the caller sees the doubled count.
        numVerts = numPerimeterVerts * 2;
        verts = new Vector3[numVerts];
        uvs = new Vector2[numVerts];
        tris = new int[numVerts * 3];

        int counter = 0;
        for (int i = 0; i < numPerimeterVerts; i++)
        {
            // Even indices hold outer vertices and odd indices hold inner ones.
            verts[counter] = (Quaternion.AngleAxis(angleOffset * i, Vector3.back) * Vector3.up * (radius));
            uvs[counter] = new Vector2((angleOffset * i) / 360, 1);
            counter++;
            verts[counter] = (Quaternion.AngleAxis(angleOffset * i, Vector3.back) * Vector3.up * ((radius) * innerRadius));
            uvs[counter] = new Vector2((angleOffset * i) / 360, 0);
            counter++;
        }

        // Each vertex starts one triangle with the next two, giving 2n − 2 triangles for n pairs.
        // Alternating the winding keeps every triangle facing the same way. Example: verts 4 gives
        // 8 vertices and 6 triangles, which fill 18 of the 24 entries; the rest stay 0.
        for (int i = 0; i + 2 < numVerts; i++)
        {
            int k = i * 3;
            if (i % 2 == 0)
            {
                tris[k] = i;
                tris[k + 1] = i + 2;
                tris[k + 2] = i + 1;
            }
            else
            {
                tris[k] = i;
                tris[k + 1] = i + 1;
                tris[k + 2] = i + 2;
            }

        }
    }




}
