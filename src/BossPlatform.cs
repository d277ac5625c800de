/*
 * Holds an inspector velocity and Speed, and its empty Start and Update give it no behaviour of
 * its own.
 */
using UnityEngine;

public class BossPlatform : MonoBehaviour {
	public Vector2 velocity;
	public float Speed = 4f;

	private void Start () {
	}

	private void Update () {
	}
}
