/*
 * Speed levels with explicit values 0 to 3, with PARENT at 0.
 */
using System;
using UnityEngine;

[Serializable]
public enum FishSpeed {
	PARENT = 0,
	MINIMUM = 1,
	NORMAL = 2,
	MAXIMUM = 3
}
