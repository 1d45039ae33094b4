/*
 * Serves as a collectible target at this object's position; each arrival calls
 * BFUIBoxTotal.AddGift.
 */
using UnityEngine;

public class BFBoxItemController: MonoBehaviour, ICollectibleTarget 
{
    public Vector3 GetTargetPos(string type) 
    { 
        return transform.position;
    }

    public void OnReachTarget(string type)
	{
		BFUIBoxTotal.AddGift();
	}
}
