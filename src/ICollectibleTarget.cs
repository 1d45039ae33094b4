/*
 * Gives a target position and arrival callback, both keyed by a type string.
 */
using UnityEngine;

public interface ICollectibleTarget {
	
	Vector3 GetTargetPos(string type);
	void OnReachTarget(string type);
}
