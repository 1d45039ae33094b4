/*
 * Two twist modes, with Standard at 0 as the default.
 */
using UnityEngine;

public enum TwistMethod {
	Standard,
	Pivot
}
