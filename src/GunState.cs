/*
 * Two firing states; Idle is 0 and so is the default.
 */
using UnityEngine;

public enum GunState {
	Idle, Firing
}
