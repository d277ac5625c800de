/*
 * Keeps a single camera shaker reachable through instance; duplicates destroy their object, and
 * ShakeMe calls the ProCamera2DShake component's Shake with 0.
 */
using UnityEngine;
using Com.LuisPedroFonseca.ProCamera2D;

public class GGCameraShaker : MonoBehaviour {
    public static GGCameraShaker instance;
    ProCamera2DShake _proCamera2DShake;


	void Awake(){
		if (instance == null) {
			instance = this;
			 _proCamera2DShake = GetComponent<ProCamera2DShake>();
		}else{
			DestroyObject(gameObject);
		}
	}

	public void ShakeMe () {
        _proCamera2DShake.Shake(0);
    }

}
