/*
 * Both methods are empty, so this component has no runtime effect.
 */
using UnityEngine;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;

public class MyGameCenter : MonoBehaviour
{
	void Awake()
    {
	}

	public void MYGAMECENTER()
    {

    }
}
