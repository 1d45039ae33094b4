/*
 * Speed skill: activating halves the current gun's CurrentSpeed and ending doubles it, so a paired
 * activate and end restores the value, e.g. 4 to 2 and back to 4. OnSkillDoubleSpeed instead sets
 * gunspeed to the given cooldown and runs a coroutine.
 */
using UnityEngine;
using System.Collections;

public class Skillspeedshot :SkillBaseImplement {

	protected override void doInit(){
		this.skillState = UseSkillState.Speed;
	}

	protected override void doActiveSkill(){
		controller.SetSkillState (UseSkillState.Speed);
		controller.currentGun.CurrentSpeed *= 0.5f;
	}

	protected override void doEndActiveSkill(){
		controller.currentGun.CurrentSpeed = controller.currentGun.CurrentSpeed*2f;
		controller.SetSkillState ((UseSkillState)(-3));
	}



	public void OnSkillDoubleSpeed(float CoolDown, float ActionTime){
		actiontime =ActionTime;

		controller.currentGun.gunProperties.gunspeed = CoolDown;
		StartCoroutine (BFDoubleSpeed ());
	}

	/// <summary>
	/// Shows the radial action timer for actiontime, then the vertical disable timer, then doubles
	/// gunspeed.
	/// </summary>
	public IEnumerator BFDoubleSpeed(){
		controller.SetSkillState (UseSkillState.Speed);
		cooltime.ResetCooltime (actiontime,COOLTIME.ACTION, UIBasicSprite.FillDirection.Radial360);
		yield return new WaitForSeconds (actiontime);

		cooltime.ResetCooltime (disabletime,COOLTIME.DISABLE, UIBasicSprite.FillDirection.Vertical);
		controller.currentGun.gunProperties.gunspeed=controller.currentGun.gunProperties.gunspeed+controller.currentGun.gunProperties.gunspeed;
		controller.SetSkillState ((UseSkillState)(-3));
	}

}
