/*
 * Sets a render camera, either with no argument or from a given Camera.
 */
using UnityEngine;

public interface IUseCamera
{
	void SetCamera ();

	void SetCamera (Camera c);

	Camera RenderCamera { get; set;}
}
