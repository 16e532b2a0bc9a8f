/*
 * An editor context-menu action that reverses this object's triangle index array, which flips the
 * winding of every triangle so that faces point the other way.
 */
using System.Linq;
using UnityEngine;

public class MeshFlip : MonoBehaviour
{
    [ContextMenu("メッシュ反転")]
    public void FlipMeshContext()
    {
        var meshFilter = GetComponent<MeshFilter>();
        Mesh mesh = meshFilter.mesh;

        mesh.triangles = mesh.triangles.Reverse().ToArray();
    }
}
