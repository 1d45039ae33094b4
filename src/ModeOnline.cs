/*
 * Two tabs numbered 1 and 2, so the default value 0 matches no member.
 */
using UnityEngine;

public enum ModeOnline
{
	TabBetNormal = 1,
	TabDiamond = 2
}
