/*
 * Pools scene objects by type number. Start loads one prefab per type from Resources,
 * GetFreeObject hands out instances, and DisableAll hides them all and frees memory.
 */
using UnityEngine;

public class Pool : MonoBehaviour
{
	public const int W = 36;
	public const int H = 1000;
	/// <summary>
	/// Each row fills from slot 0 with no gaps, so an empty slot marks the end of that type's
	/// instances.
	/// </summary>
	public static GameObject[,] array = new GameObject[W,H];
	public static GameObject[] arrayResources = new GameObject[W];
	public bool editor;

	void Start()
	{
		string path;
		if (editor) path = "Editor/";
		else path = "Objects/";

		// Types start at 1 and load from resources named "1" to "35"; type 0 is never loaded.
		for (int i = 1; i < W; i++)
		{
			GameObject go = Resources.Load (path + i.ToString()) as GameObject;
			if (go)
			arrayResources[i] = go;
		}
	}

	public static GameObject GetFreeObject(int i, Vector2 pos)
	{
		// Takes the first inactive instance, or creates one in the first empty slot. It returns
		// null when all 1000 slots hold active objects.
		for(int t=0; t < H; t++)
		{
			GameObject go = array[i,t];
			
			if (!go)
			{
				go = Instantiate (arrayResources[i], pos, MyVariables.nullQuaternion);
				go.name = i.ToString ();
				array[i,t] = go;
				go.SetActive (true);
				return go;
			}
			if (go.activeSelf) continue;
			
			go.transform.position = pos;
			go.SetActive (true);
			return go;
			
		}
		return null;
	}

	
	public static void DisableAll()
	{
		for (int i = 0; i < W; i++)
		{
			for (int t = 0; t < H; t++)
			{
				GameObject go = array[i,t];
				if (go != null) go.SetActive(false);
				else break;
			}
		}
		
		// For types 29 and 31, objects attached under the first child are released, so they are
		// not carried along with the pooled object.
		for (int t = 0; t < H; t++)
		{
			var g = array[29,t];
			if (g != null)
				g.transform.GetChild(0).DetachChildren();
			else break;
		}

		for (int t = 0; t < H; t++)
		{
			var g = array[31,t];
			if (g != null)
				g.transform.GetChild(0).DetachChildren();
			else break;
		}

		System.GC.Collect();
		Resources.UnloadUnusedAssets();
	}
}
