/*
 * Destroy removes this game object half a second after it is called.
 */
using UnityEngine;

public class PESelfDestroy : MonoBehaviour {

    public void Destroy()
    {
        Destroy(this.gameObject,0.5f);
    }
	
}
