using UnityEngine;

/// <summary>
/// This class has no state or behaviour, since Start and Update are empty.
/// </summary>
public class FHTarget : MonoBehaviour {

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
