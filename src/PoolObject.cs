/*
 * Pooled object base with a reuse hook; Destroy only deactivates.
 */
using UnityEngine;

public class PoolObject : MonoBehaviour
{
	public virtual void OnObjectReuse() {


	}

	protected void Destroy()
	{
		gameObject.SetActive(false);
	}

}
