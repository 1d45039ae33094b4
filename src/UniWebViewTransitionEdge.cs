/*
 * None is 0, then Top, Left, Bottom and Right take 1 to 4.
 */
using UnityEngine;
using UnityEngine.UI;

public enum UniWebViewTransitionEdge
{
	None = 0,
	Top,
	Left,
	Bottom,
	Right

}
