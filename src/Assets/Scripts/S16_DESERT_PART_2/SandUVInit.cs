using UnityEngine;

public class SandUVInit : MonoBehaviour
{
	public DESERT_SAND_TYPE sandType;
	
	void Start ()
	{
		if(Engine.GetGameObjectsState().GetState(FLAG_STATE_ID.S16_TRAP_DOOR_SAND_FALLEN))
		{
			GetComponent<MeshRenderer>().enabled = false;
			return;
		}
		
		switch(sandType)
		{
		case DESERT_SAND_TYPE.LEFT:

			// To save batches, we put all textures into one atlas!  We just scale/offset the uvs of the them to directly pick the variants right/left sand. 
			
			GetComponent<MeshRenderer>().material.SetTextureOffset("_Alpha", new Vector2(0,0));
			break;
			
		case DESERT_SAND_TYPE.RIGHT:
			GetComponent<MeshRenderer>().material.SetTextureOffset("_Alpha", new Vector2(0.5f,0));
			break;
		}
	}
	
	public enum DESERT_SAND_TYPE
	{
	    LEFT,    // = 0
	    RIGHT    // = 1
	}
}
