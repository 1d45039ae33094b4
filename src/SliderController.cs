/*
 * Animated counter slider. InitValue sets count and total without animation. SetValue tweens count
 * to a target with iTween, which calls doStartUpdate, doUpdateValue and doCompleted by name on
 * this object, while the background shakes in a loop. Subclasses change the duration, the start
 * sound and the label.
 */
using System;
using System.Collections;
using UnityEngine;

public class SliderController : MonoBehaviour {
    private const float TIME_INCREASE = 1f;
    public UISlider slider;
    public UILabel countLabel;
    protected float count;
    protected float total;
    protected float sliderValue;
    public GameObject backgroundObject;
    public Action OnFinishAction;

    public void InitValue(float count, int total = 1)
    {
        this.total = total;
        this.count = count;
        sliderValue = count / total;
        doUpdateInfo();
    }

    public void SetValue(float count, float delay = 0f)
    {
        float timeUpdate = getTimeUpdate();
        float space = System.Math.Abs(count - this.count);
        // Changes under 5 shorten the tween in proportion: a change of 2 with the 1 second default
        // lasts 0.4 seconds.
        if (space < 5)
        {
            timeUpdate = timeUpdate * space / 5;
        }
        // The shake period is the duration divided by the change, giving roughly one shake per
        // unit; a change of 0 has no shake.
        if (space > 0)
        {
            doAnimationIncrease(timeUpdate/space);
        }
        Hashtable ht = new Hashtable();
        ht.Add("from", this.count);
        ht.Add("to", count);
        ht.Add("time", timeUpdate);
        ht.Add("delay", delay);
        ht.Add("onupdate", "doUpdateValue");
        ht.Add("oncomplete", "doCompleted");
        ht.Add("onstart", "doStartUpdate");
        iTween.ValueTo(gameObject, ht);
    }

    protected virtual float getTimeUpdate()
    {
        return TIME_INCREASE;
    }

    protected virtual void doStartUpdate()
    {

    }

    protected virtual void doUpdateValue(float newValue)
    {
        count = newValue;
        sliderValue = count/total;
        doUpdateInfo();
    }

    protected virtual void doCompleted()
    {
        iTween shakeAnimation = backgroundObject.GetComponent<iTween>();
        if (shakeAnimation != null)
        {
            // Switching the loop type to none stops the background shake from repeating.
            shakeAnimation.loopType = iTween.LoopType.none;
        }
        if (OnFinishAction != null)
        {
            OnFinishAction();
            OnFinishAction = null;
        }
    }

    protected virtual void doUpdateInfo()
    {
        // Both values are truncated for the label: 3.7 of 5 reads 3/5.
        countLabel.text = ((int) count) + "/" + ((int) total);
        slider.value = sliderValue;
    }

    protected virtual void doAnimationIncrease(float time)
    {
        // Shakes the background's x scale by 0.1, looping until doCompleted ends it.
        Vector3 scale = new Vector3(0.1f, 0, 0);
        Hashtable ht = new Hashtable();
        ht.Add("amount", scale);
        ht.Add("delay", 0f);
        ht.Add("time", time);
        ht.Add("looptype", iTween.LoopType.loop);
        iTween.ShakeScale(backgroundObject, ht);
    }
}
