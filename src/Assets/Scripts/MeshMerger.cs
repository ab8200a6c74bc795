using UnityEngine;

public class MeshMerger : MonoBehaviour {
	
	public MeshFilter[] meshFilters;
	public Material material;
	
	void Start ()
	{
		if(meshFilters.Length == 0)
		{
			Component[] components = GetComponentsInChildren(typeof(MeshFilter));
			meshFilters = new MeshFilter[components.Length];
			
			int k=0;
			foreach(Component c in components)
			{
				meshFilters[k++] = (MeshFilter)c;
			}
		}
		
		//get all vertices, normals, triangles, uvs etc
		
		int numberOfVertices = 0;
		int numberOfNormals = 0;
		int numberOfTriangles = 0;
		int numberOfUvs = 0;
		
		foreach(MeshFilter meshFilter in meshFilters)
		{
			Debug.LogWarning(meshFilter.name);
			numberOfVertices += meshFilter.mesh.vertices.Length;
			numberOfNormals += meshFilter.mesh.normals.Length;
			numberOfTriangles += meshFilter.mesh.triangles.Length;
			numberOfUvs += meshFilter.mesh.uv.Length;
			
			//I know this isn't the best way to get the first meshFilter's material
			if(material == null)
				material = meshFilter.gameObject.GetComponent<Renderer>().material;
		}
		
		
		//Initialise all arrays
		
		Vector3[] vertices = new Vector3[numberOfVertices];
		Vector3[] normals = new Vector3[numberOfNormals];			
		Transform[] transforms = new Transform[meshFilters.Length];
		Matrix4x4[] matricies = new Matrix4x4[meshFilters.Length];
		BoneWeight[] boneWeights = new BoneWeight[numberOfVertices];
		int[] triangles = new int[numberOfTriangles];
		Vector2[] uvs = new Vector2[numberOfUvs];
		
		int oldVCount = 0, newVCount =0, newTCount =0, newUvCount = 0, newNormalCount =0;
		
		int i=0;//variable to index the bones
		
		foreach(MeshFilter meshFilter in meshFilters)
		{
			//fill out the triangle list for this mesh
			foreach(int j in meshFilter.mesh.triangles)
			{
				triangles[newTCount++] = j+oldVCount;
			}
			
			//fill out the bone, transform and matrix
			transforms[i] = meshFilter.transform;			
			matricies[i] = Matrix4x4.identity;
			
			
			//fill out vertices and boneweights
			foreach(Vector3 v in meshFilter.mesh.vertices)
			{
				boneWeights[oldVCount].weight0 = 1.0f;
				boneWeights[oldVCount].boneIndex0 = i;
				
				vertices[oldVCount++] = v;
			}
			
			//fill out the normal list
			
			foreach(Vector3 n in meshFilter.mesh.normals)
			{
				normals[newNormalCount++] = n;
			}
			
			//fill out the uv list
			foreach(Vector2 u in meshFilter.mesh.uv)
			{
				uvs[newUvCount++] = u;
			}
			
			i ++;
			
			//renderer cleanup
			MeshRenderer curRenderer = meshFilter.gameObject.GetComponent(typeof(MeshRenderer)) as MeshRenderer;
			
			if (curRenderer) {
				curRenderer.enabled = false;
			}
			
		}
		
		//make a new mesh using all the arrays
		
		Mesh mesh  = new Mesh();
		mesh.name = gameObject.name;
		mesh.vertices = vertices;
		mesh.normals = normals;
		mesh.boneWeights = boneWeights;
		mesh.uv = uvs;
		mesh.triangles = triangles;
		mesh.bindposes = matricies;
		
		//add a skinned mesh renderer and assign it the bones and the mesh
		
		SkinnedMeshRenderer amsmr = gameObject.AddComponent(typeof(SkinnedMeshRenderer)) as SkinnedMeshRenderer;
		amsmr.sharedMesh = mesh;
		amsmr.bones = transforms;
		
		//Also, assign the amalgamated the material to the renderer
		GetComponent<Renderer>().material = material;
		
	}
}
