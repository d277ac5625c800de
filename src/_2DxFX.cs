/*
 * Holds one static flag, ActiveShadow, which is true by default and shared by all code.
 */
using UnityEngine;

public class _2DxFX : MonoBehaviour {

	public static bool ActiveShadow = true;

}
