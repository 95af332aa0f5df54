/*
 * Gives each component type T one shared instance: Instance returns the cached object, else one
 * found in the scene, else adds T to a GameObject named after T, created if missing and kept
 * across scene loads in play mode.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	public static T Instance
    {
        get
        {
			if(Static == null)
			{
				Static = FindObjectOfType(typeof(T)) as T;

				if (Static == null)
				{
				    var _ObjName = typeof(T).ToString();
                    var _Obj = GameObject.Find(_ObjName);

                    if(_Obj == null)
                    {
                        _Obj = new GameObject { name = _ObjName };
                    }

					Static = _Obj.AddComponent<T>();

					if(Application.isPlaying)
						DontDestroyOnLoad(Static);
				}
			}
            return Static;
        }
    }

    static T Static;

	protected virtual void OnApplicationQuit()
	{
		// Clearing the cache on quit makes the next Instance call search again.
		Static = null;
	}
}
