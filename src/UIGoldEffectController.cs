/*
 * Queues gold value and bet pairs and plays them through a fixed ring of coin effects. Each frame,
 * at most one queued pair is started in the slot at nextSlot, and only once that slot's effect is
 * idle. It gets a stacking position one above the highest busy effect. The shared timers in
 * workingTime track how long each effect has sat in Worked or Moved. Past one second, every effect
 * gets pushGetGold(1). SpawnUIGoldEffect clears those timers on each spawn.
 */
using UnityEngine;
using System.Collections.Generic;

public class UIGoldEffectController : MonoBehaviour {

    /// <summary>
    /// This is the slot the next spawn uses. It cycles 0 through 7 because it wraps only after
    /// passing getCoinEffectCount.
    /// </summary>
    int nextSlot = 0;

    public GameObject[] uigoldEffects;

    /// <summary>
    /// This is both the highest spawn position and the last slot index before nextSlot wraps.
    /// </summary>
    int getCoinEffectCount = 7;
    /// <summary>
    /// This holds pending spawns in first-in, first-out order. AddSpawUIGoldEffect appends, and
    /// UpdateSpawUIGoldEffect takes from the front.
    /// </summary>
    List<GoldValue> goldQueue = new List<GoldValue>();

    class GoldValue
    {
        public int value;
        public int bet;
        public GoldValue(int value , int bet)
        {
            this.value = value;
            this.bet = bet;
        }
    }

	// Update is called once per frame
	void Update () {
        
        // Spawning runs before the state scan, so a new spawn's timer reset happens before this
        // frame's timing checks.
        UpdateSpawUIGoldEffect();
        UpdateUIGold();
	}

    public void UpdateRotate(bool bUp, int nLocal)
    {
        for (int i = 0; i < uigoldEffects.Length; ++i)
        {
            uigoldEffects[i].GetComponent<BFGetCoinEffect>().UpdateRotate(bUp, nLocal);
        }
    }

    public void AddSpawUIGoldEffect(int value ,int bet)
    {
        GoldValue goldValue = new GoldValue(value , bet);
        goldQueue.Add(goldValue);
    }

    public void UpdateSpawUIGoldEffect()
    {
        if (uigoldEffects.Length == 0)
        {
            return;
        }

        // The queue waits until the slot about to be reused is in None, so pairs leave in order
        // and one per frame at most.
        if (goldQueue.Count > 0 && uigoldEffects[nextSlot].GetComponent<BFGetCoinEffect>().CurrState == getGoldState.None)
        {
            SpawnUIGoldEffect(goldQueue[0].value , goldQueue[0].bet);
            

            goldQueue.RemoveAt(0);
        }
    }

    int spawnPos = 4;
    public void SpawnUIGoldEffect(int value , int bet)
    {   
        // New effects stack one above the highest busy nActivePos, or start at 4 when none are
        // busy. For example, busy effects at 4 and 5 give spawnPos 6.
        int maxActivePos = 0;
        int workingCount = 0;
        for (int i = 0; i < uigoldEffects.Length; ++i)
        {
            if (uigoldEffects[i].GetComponent<BFGetCoinEffect>().CurrState != getGoldState.None)
            {
                ++workingCount;
                if (uigoldEffects[i].GetComponent<BFGetCoinEffect>().nActivePos > maxActivePos)
                    maxActivePos = uigoldEffects[i].GetComponent<BFGetCoinEffect>().nActivePos;
            }
        }

        if (workingCount > 0)
            spawnPos = maxActivePos + 1;
        else
            spawnPos = workingCount + 4;

        // If busy effects already reach 7, then 7 plus 1 is clamped back to 7. Every effect except
        // the one about to be set up then gets pushGetGold(1).
        if (spawnPos > getCoinEffectCount)
        {
            spawnPos = getCoinEffectCount;
            for (int i = 0; i < uigoldEffects.Length; ++i)
            {
                if (nextSlot != i)
                {
                    BFGetCoinEffect effect = uigoldEffects[i].GetComponent<BFGetCoinEffect>();
                    effect.pushGetGold(1);
                }
            }
        }
        

        uigoldEffects[nextSlot].GetComponent<BFGetCoinEffect>().Setup(nextSlot, value, bet, spawnPos);
        nextSlot++;
        if (nextSlot > getCoinEffectCount)
            nextSlot = 0;

        // All timers restart on each spawn, so the one-second checks in UpdateUIGold count from
        // the latest spawn.
        for (int i = 0; i < uigoldEffects.Length; ++i )
        {
            workingTime[i] = 0;
        }
    }

    /// <summary>
    /// Seconds each slot has spent in Worked or Moved, indexed like uigoldEffects.
    /// </summary>
    float[] workingTime = new float[8];
    void UpdateUIGold()
    {
        for (int i = 0; i < uigoldEffects.Length; ++i)
        {
            BFGetCoinEffect effect = uigoldEffects[i].GetComponent<BFGetCoinEffect>();
            switch (effect.CurrState)
            {
                case getGoldState.None:
                    break;

                case getGoldState.Working:
                    // While an effect is Working, its timer is held at zero.
                    workingTime[i] = 0;
                    break;
                case getGoldState.Worked:
                    workingTime[i] += Time.deltaTime;
                    // After more than a second, every effect gets pushGetGold(1) and all timers
                    // reset. The return ends this frame's scan.
                    if (workingTime[i] > 1.0f)
                    {
                        
                        workingTime[i] = 0;
                        effect.pushGetGold(1);
                        for (int j = 0; j < uigoldEffects.Length; ++j)
                        {
                            if (i != j)
                            {
                                BFGetCoinEffect otherEffect = uigoldEffects[j].GetComponent<BFGetCoinEffect>();
                                otherEffect.pushGetGold(1); 
                                workingTime[j] = 0;
                            }
                        }
                        return;
                    }
                    
                    break;

                case getGoldState.Moving:
                    break;

                case getGoldState.Moved:
                    // Moved follows the same one-second rule as Worked.
                    workingTime[i] += Time.deltaTime;
                    if (workingTime[i] > 1.0f)
                    {
                        workingTime[i] = 0;
                        effect.pushGetGold(1);
                        for (int j = 0; j < uigoldEffects.Length; ++j)
                        {
                            if (i != j)
                            {
                                BFGetCoinEffect otherEffect = uigoldEffects[j].GetComponent<BFGetCoinEffect>();
                                otherEffect.pushGetGold(1);
                                workingTime[j] = 0;
                            }
                        }
                        return;
                    }
                    break;
                case getGoldState.Removed:
                    workingTime[i] = 0;
                    // An effect in Removed has Remove called, and the scan stops, so at most one
                    // removal happens per frame.
                    effect.Remove();
                    return;
            }
        }
    }
}
