/*
 * Progress reporting as a float, a three-stage status, and a finish callback.
 */
using UnityEngine;

public enum ProgressableStatus
{
	Pending,
	Running,
	Finished
}

public interface IProgressable
{
	float GetProgress();
	
	ProgressableStatus GetProgressStatus();
	
	void OnFinished();
}
