using UnityEngine;

/// <summary>
/// MonoBehaviour that declares no members of its own.
/// </summary>
public class UITouchZone : MonoBehaviour {
}
