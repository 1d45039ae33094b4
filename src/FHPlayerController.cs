using UnityEngine;

/// <summary>
/// One seat at the table: its gun, bet and skill state; playerOnline is the seat record in an
/// online room.
/// </summary>
public class FHPlayerController : MonoBehaviour {
    public FHGun currentGun;
    public string playerName;
    public int CurrentBet = 1;
    [HideInInspector]
    public OnlineUser playerOnline;
    [HideInInspector]
    public UseSkillState skillState = UseSkillState.None;

    public int GetCurrentBetMultiplier() {
        return CurrentBet;
    }

    /// <summary>
    /// A negative state (the skills pass -3) means the skill ended.
    /// </summary>
    public void SetSkillState(UseSkillState state) {
        skillState = state < 0 ? UseSkillState.None : state;
    }
}
