/*
 * Keeps a single SoundManager alive across scene loads. The first instance stores itself in the
 * static field, and any later one destroys its own GameObject.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {
    public static SoundManager instance;

    // Use this for initialization
    void Start () {
        if(instance==null)
        {
            instance = this;
        }
        else
        {
            Destroy(gameObject);
        }
        DontDestroyOnLoad(gameObject);
	}
	
}
