/*
 * Skill states for pause, speed and lock, plus an interface to initialise a skill and make it
 * active.
 */
using UnityEngine;

public enum UseSkillState {
	None, Pause, Speed, Lock
}

public interface SkillBase {
	void Init ();
	void SetActiveSkill();
}
