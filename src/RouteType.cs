/*
 * Two route kinds, with Normal at 0 as the default.
 */
using UnityEngine;

public enum RouteType {
	Normal, FireWork
}
