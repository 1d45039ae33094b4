/*
 * Serializable data holders: FGCustomEvent describes an event by kind, distance, sine height, loop
 * count and velocity factor, and FGFishCollect pairs a fish name with an active flag.
 */
using UnityEngine;
using System.Xml.Serialization;
using System;

[Serializable]
public class FGCustomEvent {
	[SerializeField] public FGKindEvent fGKindEvent;
	[SerializeField] public float  distanceEvent;
	[SerializeField] public float  heightSin;
	[SerializeField] public int    loopSin;
	/// <summary>
	/// The constructor does not reset this field, so a new event keeps the 1.0 factor.
	/// </summary>
	[SerializeField] public float  velocityChange = 1.0f;
    
	public FGCustomEvent (){
        this.fGKindEvent		= FGKindEvent.NONE;
        this.distanceEvent		= 0;
        this.heightSin			= 0;
        this.loopSin			= 0;
    }

}

[Serializable]
public class FGFishCollect {
    [SerializeField] public bool    isActive;
    /// <summary>
    /// Starts empty, then the constructor replaces it with the given name.
    /// </summary>
    [SerializeField] public string  fishName = string.Empty;
    
    public FGFishCollect(string _fishName, bool _isActive) {
        this.fishName	= _fishName;
        this.isActive	= _isActive;
    }
}
