/*
 * Three padding styles, transparent, clamp or repeat, as names only.
 */
using UnityEngine;

public enum SpPadStyle
{
	Transparent,
	Clamp,
	Repeat
}
