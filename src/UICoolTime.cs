/*
 * Cooldown timer for a button. Calling ResetCooltime disables the button and starts the countdown.
 * Update then drains the time, sets a sprite's fill to the remaining fraction, and shows whole
 * seconds left. When time passes below zero, the button comes back only if the state ends up NONE.
 */
using UnityEngine;

public class UICoolTime : MonoBehaviour 
{

	public float cooltime = 60.0f;
	public UISprite img = null;
	public UIButton btn = null;
	public bool disableOnStart;

	public UILabel cooltimeCount = null;

	float leftTime = 0.0f;
	COOLTIME state = COOLTIME.NONE;

	public COOLTIME State
	{
		get{return state;}
		set{state = value;}
	}
	
	void Start () 
	{
		if(img == null)
			img = this.gameObject.GetComponent<UISprite>();
		if(btn == null)
			btn = this.gameObject.GetComponent<UIButton>();

		if (disableOnStart)
			ResetCooltime();

		if(img != null)
			img.fillAmount = 0.0f;
	}
	
	void Update () {
		// update
		if(this.leftTime > 0.0f)
		{
			this.leftTime -= Time.deltaTime;
			if(this.leftTime < 0.0f)
			{
				leftTime = 0.0f;

				if(state == COOLTIME.DISABLE) state = COOLTIME.NONE;
				
				if(btn)
				{
					if(state == COOLTIME.NONE)
					{
						btn.enabled = true;
						if(cooltimeCount)
							cooltimeCount.enabled=false;
					}
				}
			}
			
			// For example, with a cooltime of 60 and 15 left, the fill is 0.25.
			float ratio = leftTime/cooltime;
			
			if(img)
				img.fillAmount = ratio;
			if(cooltimeCount)
				cooltimeCount.text = ((int)leftTime+1).ToString();
		}
		
	}
	
	/// <summary>
	/// Returns true once no time is left, including before any reset.
	/// </summary>
	public bool CheckCooltime()
	{
		if(leftTime > 0.0f)
		{
			return false;
		}
		else
		{
			return true;
		}
	}

	/// <summary>
	/// Restarts the full cooltime while keeping the current state.
	/// </summary>
	public void ResetCooltime()
	{
		this.leftTime = this.cooltime;
		if(btn)
		{
			btn.enabled = false;
		}
	}

	public void ResetCooltime(float ftime, COOLTIME inState, UIBasicSprite.FillDirection dirFill)
	{
		state = inState;

		if(cooltimeCount && state == COOLTIME.DISABLE)
		{
			cooltimeCount.enabled = true;
			cooltimeCount.text = ((int)ftime+1).ToString();
		}
		this.img.fillDirection = dirFill;
		// Also replaces cooltime, so the fill runs from 1 to 0 over ftime. The count label is
		// enabled only for the DISABLE state.
		this.cooltime = leftTime = ftime;
		if(btn)
		{
			btn.enabled = false;
		}
	}

	/// <summary>
	/// Ends the countdown at once. Update does nothing while no time is left, so the fill and label
	/// keep their last values.
	/// </summary>
	public void SetStateNone()
	{
		this.state = COOLTIME.NONE;
		this.leftTime = 0;
		if(btn)
		{
			btn.enabled = true;
		}
	}

}
