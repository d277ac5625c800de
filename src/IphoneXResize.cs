/*
 * On screens at least twice as wide as tall, weights canvas scaling equally between width and
 * height.
 */
using UnityEngine;
using UnityEngine.UI;

public class IphoneXResize : MonoBehaviour {

	CanvasScaler _canvasScaler;

	void Awake () {
		if(Camera.main.aspect >= 2f){
			print("IPHONE X!!!");
			_canvasScaler = GetComponent<CanvasScaler>();
			_canvasScaler.matchWidthOrHeight = .5f;
		}
	}

}
