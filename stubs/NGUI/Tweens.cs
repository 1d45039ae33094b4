// Stand-in for the NGUI plug-in: tweens that run over frames and call their finished callbacks.
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Progress is always linear here; NGUI's UITweener can shape it with an easing method and an
/// animation curve.
/// </summary>
public abstract class UITweener : MonoBehaviour
{
    public enum Style { Once, Loop, PingPong }
    public static UITweener current;
    public Style style = Style.Once;
    public float delay, duration = 1f;
    public List<EventDelegate> onFinished = new List<EventDelegate>();
    bool mStarted;
    float mStartTime, mFactor, mDir = 1f;

    public float tweenFactor { get { return mFactor; } }

    void Update()
    {
        if (!mStarted) { mStarted = true; mStartTime = Time.time + delay; }
        if (Time.time < mStartTime) return;
        // Steps by scaled Time.deltaTime, so these tweens halt while timeScale is zero; NGUI's
        // tweeners ignore the time scale by default.
        mFactor += (duration > 0f ? Time.deltaTime / duration : 1f) * mDir;
        if (style == Style.Loop && (mFactor > 1f || mFactor < 0f)) mFactor -= (float)Math.Floor(mFactor);
        else if (style == Style.PingPong && (mFactor > 1f || mFactor < 0f))
        {
            mFactor = mFactor > 1f ? 2f - mFactor : -mFactor;
            mDir = -mDir;
        }
        if (style == Style.Once && (duration == 0f || mFactor > 1f || mFactor < 0f))
        {
            mFactor = Mathf.Clamp01(mFactor);
            OnUpdate(mFactor, true);
            enabled = false;
            UITweener prev = current;
            current = this;
            try { EventDelegate.Execute(onFinished); } finally { current = prev; }
        }
        else OnUpdate(mFactor, false);
    }

    protected abstract void OnUpdate(float factor, bool isFinished);

    public void Play(bool forward = true)
    {
        mDir = forward ? 1f : -1f;
        enabled = true;
    }

    public void PlayForward() { Play(true); }
    public void PlayReverse() { Play(false); }

    public void ResetToBeginning()
    {
        mStarted = false;
        mFactor = mDir < 0f ? 1f : 0f;
        OnUpdate(mFactor, false);
    }

    public void SetOnFinished(EventDelegate.Callback del) { EventDelegate.Set(onFinished, del); }

    protected static T Begin<T>(GameObject go, float duration) where T : UITweener
    {
        T c = go.GetComponent<T>();
        if (c == null) c = go.AddComponent<T>();
        c.mStarted = false;
        c.mFactor = 0f;
        c.mDir = 1f;
        c.duration = duration;
        c.style = Style.Once;
        c.onFinished.Clear();
        c.enabled = true;
        return c;
    }

    protected void EndAtOnce()
    {
        if (duration > 0f) return;
        OnUpdate(1f, true);
        enabled = false;
    }
}

public class TweenScale : UITweener
{
    public Vector3 from = Vector3.one, to = Vector3.one;
    protected override void OnUpdate(float f, bool isFinished) { transform.localScale = from * (1f - f) + to * f; }
}

public class TweenPosition : UITweener
{
    public Vector3 from, to;
    protected override void OnUpdate(float f, bool isFinished) { transform.localPosition = from * (1f - f) + to * f; }

    public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
    {
        TweenPosition c = Begin<TweenPosition>(go, duration);
        c.from = go.transform.localPosition;
        c.to = pos;
        c.EndAtOnce();
        return c;
    }
}

// Tints the widget on its object; with none it only keeps the value.
public class TweenColor : UITweener
{
    public Color from = Color.white, to = Color.white;
    Color mColor = Color.white;

    /// <summary>
    /// Only a UIWidget is tinted here; NGUI's TweenColor also drives a SpriteRenderer, a Light or a
    /// renderer's material.
    /// </summary>
    public Color value
    {
        get { UIWidget w = GetComponent<UIWidget>(); return w != null ? w.color : mColor; }
        set { UIWidget w = GetComponent<UIWidget>(); if (w != null) w.color = value; mColor = value; }
    }

    protected override void OnUpdate(float f, bool isFinished) { value = from * (1f - f) + to * f; }

    public static TweenColor Begin(GameObject go, float duration, Color color)
    {
        TweenColor c = Begin<TweenColor>(go, duration);
        c.from = c.value;
        c.to = color;
        c.EndAtOnce();
        return c;
    }
}

// Fades the widget on its object, else its panel.
public class TweenAlpha : UITweener
{
    public float from = 1f, to = 1f;

    protected override void OnUpdate(float f, bool isFinished)
    {
        float a = from * (1f - f) + to * f;
        UIWidget w = GetComponent<UIWidget>();
        if (w != null) w.alpha = a;
        else { UIPanel p = GetComponent<UIPanel>(); if (p != null) p.alpha = a; }
    }
}
