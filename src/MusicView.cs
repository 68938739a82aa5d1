/*
 * Marks this object to persist across scene loads, from Awake.
 */
using UnityEngine;

public class MusicView : MonoBehaviour {

    void Start()
    {

    }

    void Awake()
    {
        DontDestroyOnLoad(transform.gameObject);
    }
}
