using System.Collections;
using UnityEngine;

/// <summary>
/// A skill button: when its cool-time is over, the skill runs for actiontime seconds (radial
/// fill), then the button recharges for disabletime seconds (vertical fill).
/// </summary>
public abstract class SkillBaseImplement : MonoBehaviour, SkillBase {
    public UseSkillState skillState;
    public FHPlayerController controller;
    public UICoolTime cooltime;
    public float actiontime = 10f;
    public float disabletime = 30f;

    public void Init() {
        doInit();
    }

    public void SetActiveSkill() {
        if (cooltime.CheckCooltime())
            StartCoroutine(runSkill());
    }

    private IEnumerator runSkill() {
        doActiveSkill();
        cooltime.ResetCooltime(actiontime, COOLTIME.ACTION, UIBasicSprite.FillDirection.Radial360);
        yield return new WaitForSeconds(actiontime);
        doEndActiveSkill();
        cooltime.ResetCooltime(disabletime, COOLTIME.DISABLE, UIBasicSprite.FillDirection.Vertical);
    }

    protected abstract void doInit();
    protected abstract void doActiveSkill();
    protected abstract void doEndActiveSkill();
}
