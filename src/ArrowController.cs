/*
 * Each frame, moves this object onto its follow target's position, if one is set.
 */
using UnityEngine;

public class ArrowController : MonoBehaviour 
{
	public GameObject followObject;

	void Update() {

		if (followObject != null)
		{
			transform.position = followObject.transform.position;
		}
	}

}
