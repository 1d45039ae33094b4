/*
 * Two orientations, with Portrait at 0 and LandScape at 1.
 */
using UnityEngine;
using UnityEngine.UI;

public enum UniWebViewOrientation
{
  Portrait,
  LandScape
}
