/*
 * Moves this object to position m_IndexNumber among its parent's children at Start, and again
 * whenever ChangeIndex sets a new index.
 */
using UnityEngine;

public class TransformGetSiblingIndex : MonoBehaviour {

	public int m_IndexNumber;

	void Start () 
	{
		transform.SetSiblingIndex(m_IndexNumber);
		Debug.Log("Sibling Index : " + transform.GetSiblingIndex());
	}

	public void ChangeIndex(int change)
	{
		m_IndexNumber = change;
		transform.SetSiblingIndex(m_IndexNumber);
	}
}
