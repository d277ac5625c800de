/*
 * Scrolls this tile left at ScrollSpeed units per second. Once no camera renders it, it jumps by
 * twice width and height, e.g. from x -14.22 to 14.22 with the default width.
 */
using UnityEngine;

public class BackGroundScript : MonoBehaviour {
	
	Vector3 backPos;
	public float width = 14.22f;
	public float height;
	
	public float ScrollSpeed;
	
	private float X;
	private float Y;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		Vector3 move = new Vector3(-Time.deltaTime * ScrollSpeed,0, 0);
		transform.Translate(move);
	}
	
	void OnBecameInvisible()
	{
		backPos = gameObject.transform.position;
		X = backPos.x + width * 2;
		Y = backPos.y + height * 2;

		gameObject.transform.position = new Vector3(X, Y, 0);
	}
}
