using UnityEngine;

public class Combiner : MonoBehaviour 
{
	[SerializeField]
	Mesh combinedMesh;
	[SerializeField]
	Material material;
	[SerializeField]
	MeshFilter m_meshFilter;
	[SerializeField]
	Renderer m_Renderer;
 
 	/// <summary>
 	/// Merges every child mesh into one world-space mesh and hides the source objects.
 	/// </summary>
 	public void SetMeshes()
	{
		MeshFilter[] filters = gameObject.GetComponentsInChildren<MeshFilter>();
		combinedMesh = new Mesh();
 
 		CombineInstance[] combine = new CombineInstance[filters.Length];
 
 		for (int i = 0; i<filters.Length; i++) 
		{
          	combine[i].mesh = filters[i].sharedMesh;
         	// Baked in world space, so the holder should stay at identity transform.
         	combine[i].transform = filters[i].transform.localToWorldMatrix;
 			// Children are deactivated so they are not drawn twice beside the combined mesh; the
 			// filter receiving it stays.
 			if (filters[i] != m_meshFilter)
 				filters[i].gameObject.SetActive (false);
 		}
       	combinedMesh.CombineMeshes(combine);
		m_meshFilter.mesh = combinedMesh;
	}
 }
