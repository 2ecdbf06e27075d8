/*
 * Once at start, the mesh's UVs are rewritten so its texture shows one cell of a tile_U by tile_V
 * grid. offset_U and offset_V pick the cell, and the texture is set to repeat.
 */
using UnityEngine;

[AddComponentMenu("Sunrise/Effect/EF_DifineMeshUV")]
public class EF_DefineMeshUV : MonoBehaviour {
	
	public float tile_U = 1;
	public float tile_V = 1;
	public float offset_U;
	public float offset_V;

	private MeshFilter efMeshFilter;
	private Mesh efMesh;
	private float unit_U;
	private float unit_V;

	// Use this for initialization
	void Start () {
		unit_U = 1.0f / tile_U;
		unit_V = 1.0f / tile_V;

		renderer.material.mainTexture.wrapMode = TextureWrapMode.Repeat;
		
		efMeshFilter = gameObject.GetComponent<MeshFilter>();
		efMesh = efMeshFilter.mesh;

		Vector3[] ves = efMesh.vertices;
		Vector2[] UVs = new Vector2[ves.Length];
		
		UVs = efMesh.uv;
		for(int i = 0; i < UVs.Length; i++){
			// With a 4×2 grid and offset (1,0), u of 0..1 maps to 0.25..0.5. v is halved and
			// negated, which flips it.
			UVs[i] = new Vector2(UVs[i].x / tile_U + offset_U * unit_U, -(UVs[i].y / tile_V + offset_V * unit_V));
		}
		
		efMesh.uv = UVs;
	}
	
	// Update is called once per frame
	void Update () {

	}
}
