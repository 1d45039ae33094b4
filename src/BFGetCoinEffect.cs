/*
 * Drives a popup label through timed states: Setup shows it at a stack position in Working,
 * pushGetGold raises that position into Moving or Removing, and Update marks each state finished
 * once its time passes. Every state change places the label at basePos plus stepHeight per
 * position, signed by direction.
 */
using UnityEngine;

/// <summary>
/// One "+gold" popup slot. It stands at stack position nActivePos (4..7) and is pushed up by
/// UIGoldEffectController; pushed past the top it is removed.
/// </summary>
public class BFGetCoinEffect : MonoBehaviour {
    private const int TOP_POS = 7;
    private const float SHOW_TIME = 0.5f;
    private const float MOVE_TIME = 0.2f;

    public UILabel goldLabel;
    public float stepHeight = 40f;

    [HideInInspector]
    public getGoldState CurrState = getGoldState.None;
    [HideInInspector]
    public int nActivePos;

    private Vector3 basePos;
    private bool hasBase;
    private float direction = 1;
    private float stateTime;

    public void Setup(int slot, int value, int bet, int pos) {
        // basePos is read only on the first Setup, so a reused slot measures later offsets from
        // its resting place, not from a shifted one.
        if (!hasBase) {
            basePos = transform.localPosition;
            hasBase = true;
        }
        goldLabel.text = "+" + value;
        nActivePos = pos;
        setState(getGoldState.Working);
        gameObject.SetActive(true);
    }

    public void pushGetGold(int n) {
        if (CurrState == getGoldState.None || CurrState == getGoldState.Removing || CurrState == getGoldState.Removed)
            return;
        nActivePos += n;
        // Example: at position 6, a push of 2 gives 8, which is past TOP_POS 7, so the state is
        // Removing; a push of 1 gives 7, so it is Moving.
        setState(nActivePos > TOP_POS ? getGoldState.Removing : getGoldState.Moving);
    }

    public void Remove() {
        CurrState = getGoldState.None;
        nActivePos = 0;
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Seats at the top of the table see the stack grow downward.
    /// </summary>
    public void UpdateRotate(bool bUp, int nLocal) {
        // The new direction shows only at the next state change, because only setState moves the
        // transform.
        direction = bUp ? 1 : -1;
    }

    private void setState(getGoldState state) {
        CurrState = state;
        stateTime = 0;
        transform.localPosition = basePos + new Vector3(0, stepHeight * nActivePos * direction, 0);
    }

    void Update() {
        stateTime += Time.deltaTime;
        if (CurrState == getGoldState.Working && stateTime >= SHOW_TIME)
            CurrState = getGoldState.Worked;
        else if (CurrState == getGoldState.Moving && stateTime >= MOVE_TIME)
            CurrState = getGoldState.Moved;
        else if (CurrState == getGoldState.Removing && stateTime >= MOVE_TIME)
            CurrState = getGoldState.Removed;
    }
}
