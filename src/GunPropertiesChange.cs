/*
 * Shows one gun stat, either fixed as "value + change" or counted up by an iTween value tween from
 * the old value to the new one over one second.
 */
using UnityEngine;
using System.Collections;

public class GunPropertiesChange : MonoBehaviour
{
	public UILabel propLabel;
	public UISprite upIcon;

	private float propChange;

	private float finalValue;

	public void SetGunProp(float count, float change)
	{
		upIcon.gameObject.SetActive (change > 0);
        propLabel.text = change > 0 ? (count + " + " + change) : count.ToString();
	}

	public void updateGunProp(float from, float to)
	{
		Debug.LogWarning ("update gunProp : " + from + "===" +to);
		propChange = to - from;

		Hashtable ht = new Hashtable();
		ht.Add("from", from);
		ht.Add("to", to);
		ht.Add("time", 1f);
		ht.Add("easetype", iTween.EaseType.linear);
		// iTween calls setPropText and finishUpgradeProp by name on this GameObject, so renaming
		// them silently breaks the callbacks.
		ht.Add("onupdate", "setPropText");
		ht.Add("oncomplete", "finishUpgradeProp");
		iTween.ValueTo(gameObject, ht);
	}

	void setPropText(float newValue)
	{
		propLabel.text = propChange > 0 ? ((int) newValue).ToString() + " + " + ((int)propChange).ToString() : ((int)newValue).ToString();
		finalValue = newValue;
	}

	void finishUpgradeProp()
	{
		propChange = 0;
		// At the end the label shows only the last tweened value, with no change part and no int
		// truncation.
		propLabel.text = finalValue.ToString();
	}
}
