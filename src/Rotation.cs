using UnityEngine;

public class Rotation : MonoBehaviour {

	/// <summary>
	/// Degrees per second around z. Negative values spin clockwise. EnemyBone toggles this
	/// component.
	/// </summary>
	public float SpinSpeed = -120f;
	Transform startingTrans;

	// Use this for initialization
	void Start () {
		startingTrans = transform;
	}
	
	// Update is called once per frame
	void Update () {
		transform.Rotate (0, 0, SpinSpeed * Time.deltaTime); 		
	}
}
