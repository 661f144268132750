/*
 * At start, paints every vertex of this object's mesh one colour by filling a colour array with
 * one entry per vertex.
 */
using UnityEngine;

public class setVtxColor : MonoBehaviour {
	public Color32 _color;
	
	// Use this for initialization
	void Start () {
		Mesh mesh = this.GetComponent<MeshFilter>().mesh;
		
		Vector3[]  orgVertices	= mesh.vertices;
		Color[]    colors = new Color[orgVertices.Length];
		
		for (int j=0;j<orgVertices.Length;j++) {
			colors[j] = _color;
		}
		mesh.colors = colors;
		this.GetComponent<MeshFilter>().mesh = mesh;
	}
}
