/*
 * MonoBehaviour data holder for a fish's IDs, group flags, state and speed.
 */
using UnityEngine;

public class FHFishData : MonoBehaviour {

	public int fishID = -1;
	public int fishGroupID = -1;
	
	public bool isGroup = false;
	public bool isConnecting = false;
	
	public FishType StateType;
	public float fishSpeed;
}
