/*
 * Sets the attached camera's aspect to width divided by height, once at start.
 */
using UnityEngine;

namespace ZalteVo
{
	public class UIKeepAspectRatio : MonoBehaviour {
		public float width;
		public float height;

		// Use this for initialization
		void Start () {
			GetComponent<Camera>().aspect =  width / height;
		}
	}
}
