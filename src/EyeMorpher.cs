using UnityEngine;

/// <summary>
/// Only m_Meshes[0] and m_Meshes[1] are blended, and the weight comes from MeshMorpher.EyeFloat
/// each frame.
/// </summary>
[RequireComponent(typeof(MeshFilter))]
/// <summary>
/// This script can morph one mesh smoothly between other meshes.
/// </summary>
public class EyeMorpher : MonoBehaviour
{
    //The meshes to morph between.
    public Mesh[] m_Meshes;
    //The mesh to modify.
    Mesh m_Mesh;
    //How long it takes to interpolate from one source to the next.
    public float m_OneLoopLength = 0.1f;
    //whether to interpolate between the meshes continuously
    private bool m_AnimateAutomatically = true;

    /// <summary>
    /// Updates the vertices in the mesh so they are morphed between the source meshes.
    /// </summary>
    /// <param name="t">the time to set the interpolation to.</param>
    public void SetComplexMorph(float t)
    {
		var morphFrom = m_Meshes[0].vertices;
		var morphTo = m_Meshes[1].vertices;
		
        //Work out which vertices need to be morphed.
		var verts = new Vector3[m_Mesh.vertexCount];
        // Both source arrays are read up to this mesh's vertex count, so every source mesh must
        // pass the count check in Awake. A t of 0 gives mesh 0 and a t of 1 gives mesh 1.
        for (int i = 0; i < verts.Length; i++)
            verts[i] = Vector3.Lerp(morphFrom[i], morphTo[i], t);
        
        //Assign the vertices to the mesh.
        m_Mesh.vertices = verts;
	    //Update the bounds of the mesh. (Needed for correct rendering)
        m_Mesh.RecalculateBounds();
    }
	
	public void SetMorph(){
		//Assign the values to the morph function.
		SetComplexMorph(MeshMorpher.EyeFloat);
	}

    void Start()
    {

    }

	/// <summary>
	/// Sets up the script to be able to morph.
	/// </summary>
    void Awake()
    {
        // enabled is taken before the checks run, so a failed check stops only the morph in
        // Update. The component itself stays enabled.
        enabled = m_AnimateAutomatically;
        MeshFilter ourMesh = GetComponent(typeof(MeshFilter)) as MeshFilter;
	    //Check if the mesh has been setup correctly
		int i;
        for (i = 0; i < m_Meshes.Length; i++)
        {
            if (m_Meshes[i] == null)
            {
                Debug.Log("MeshMorpher mesh  " + i + " has not been setup correctly");
                m_AnimateAutomatically = false;
                return;
            }
        }

        // The null loop runs first, so an empty array is rejected here.
        if (m_Meshes.Length < 2)
        {
            Debug.Log("The mesh morpher needs at least 2 source meshes");
            m_AnimateAutomatically = false;
            return;
        }

        //Copy the first mesh to our own mesh. 
        //Notice the sharedMesh here - since we are changing a mesh that's shared 
        //between instances of this script we need to modify the sharedMesh otherwise it won't work
        //since we are getting our mesh from the meshfilter.
        ourMesh.sharedMesh = m_Meshes[0];
        // .mesh hands back a per-renderer copy, so the vertex writes never touch the asset
        // m_Meshes[0].
        m_Mesh = ourMesh.mesh;
        int vCount = m_Mesh.vertexCount;

        //Check if all meshes have the same number of vertices - otherwise we are wasting our time.
        for (int j = 0; j < m_Meshes.Length; j++)
        {
            if (m_Meshes[j].vertexCount != vCount)
            {
                Debug.Log("Mesh " + j + " doesn't have the same number of vertices as the first mesh");
                m_AnimateAutomatically = false;
                return;
            }
        }
    }

    void Update()
    {
        if (m_AnimateAutomatically)
        {
            SetMorph();
        }
    }
}
