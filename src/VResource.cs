/*
 * Static shortcuts over Unity's Resources loading that join a folder prefix to a name.
 */
using UnityEngine;

//VResource - easy access to any resource inside Resource folder
public class VResource 
{
	public static GameObject Load_Prefab(string name)
	{
		// A name of "x" loads "Prefabs/x". Resources.Load returns null if nothing is found.
		return Resources.Load<GameObject>("Prefabs/"+name);
	}
	public static GameObject Load_Prefab(string name , string path)
	{
		// The path is joined without a separator, so it must end with a slash.
		return Resources.Load<GameObject>(path+name);
	}
	public static Texture2D[] Load_Texture2D(string name , string path)
	{
		// LoadAll returns every texture at that path, or an empty array if there are none.
		return Resources.LoadAll<Texture2D>(path+name);
	}

	public static Texture Load_Texture(string name , string path)
	{
		return Resources.Load<Texture>(path+name);
	}

	public static AudioClip Load_Sound(string sound_name)
	{
		return Resources.Load<AudioClip>("Sounds/"+sound_name);
	}
}
