/*
 * When the static flag is raised, this replaces the object's mesh geometry with stored mesh
 * FaceChangeNo, then clears the flag so the swap happens once.
 */
using UnityEngine;

public class FaceChage : MonoBehaviour
{
  public static int FaceChangeNo;
	public Mesh[] m_Meshes;
  public static bool FaceChangeFlag;

  void Start()
  {
      FaceChangeNo = 0;
      FaceChangeFlag = false;
  }

  void Update()
  {
    if(FaceChangeFlag){
      Mesh faceMesh;
      faceMesh=gameObject.GetComponent<MeshFilter>().mesh;
      // Clearing first stops old triangle indices from clashing with a new vertex array of
      // different length.
      faceMesh.Clear();
      faceMesh.vertices = m_Meshes[FaceChangeNo].vertices;
      faceMesh.uv = m_Meshes[FaceChangeNo].uv;
      faceMesh.triangles = m_Meshes[FaceChangeNo].triangles;
      FaceChangeFlag = false;
    }
  }
}
