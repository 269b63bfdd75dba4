/*
 * Keeps the first instance alive across scene loads by way of a static flag.
 */
using UnityEngine;

public class MusicManager : MonoBehaviour {

    static bool created = false;

	void Awake ()
    {
		if(!created)
        {
            DontDestroyOnLoad(this.gameObject);
            created = true;
        }
	}
}
