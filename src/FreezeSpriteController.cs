/*
 * Shows one of three effect objects to match a gun type, after Start hides all of them.
 */
using UnityEngine;

public class FreezeSpriteController : MonoBehaviour {

	public GameObject VolEffect;
	public GameObject IceEffect;
	public GameObject PowerEffect;

	// Use this for initialization
	void Start () {
		DisableEffectSprite ();
	}
	
	public void DisableEffectSprite(){
		VolEffect.SetActive (false);
		IceEffect.SetActive (false);
		PowerEffect.SetActive (false);
	}
	
	/// <summary>
	/// This only turns one effect on, so earlier ones stay visible until DisableEffectSprite runs,
	/// and any other gun type changes nothing.
	/// </summary>
	public void EnableEffect(GunType type){
		switch(type){
		case GunType.Ice:
			IceEffect.SetActive (true);
			break;
		case GunType.Pow:
			PowerEffect.SetActive (true);
			break;
		case GunType.Volt:
			VolEffect.SetActive (true);
			break;
		}
	}
}
