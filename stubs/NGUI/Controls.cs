// Stand-in for the NGUI plug-in: event delegates, buttons, toggles, input, slider, UICamera and NGUITools.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[Serializable]
public class EventDelegate
{
    public delegate void Callback();
    public MonoBehaviour target;
    public string methodName;
    Callback mCallback;

    public EventDelegate(Callback call) { mCallback = call; }
    public EventDelegate(MonoBehaviour target, string methodName) { this.target = target; this.methodName = methodName; }

    public void Execute()
    {
        if (mCallback != null) { mCallback(); return; }
        if (target == null || string.IsNullOrEmpty(methodName)) return;
        for (Type t = target.GetType(); t != null; t = t.BaseType)
        {
            MethodInfo m = t.GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
            if (m != null) { m.Invoke(target, null); return; }
        }
    }

    public static void Execute(List<EventDelegate> list)
    {
        if (list != null) foreach (EventDelegate d in list.ToArray()) d.Execute();
    }

    public static void Set(List<EventDelegate> list, Callback call)
    {
        list.Clear();
        list.Add(new EventDelegate(call));
    }
}

public class UIButtonColor : MonoBehaviour
{
    public enum State { Normal, Hover, Pressed, Disabled }
    public Color hover = new Color(0.88f, 0.78f, 0.59f, 1f);
    public State state { get; set; }

    /// <summary>
    /// Only records the state here; NGUI's UIButtonColor also tweens the widget to that state's
    /// colour.
    /// </summary>
    public void SetState(State s, bool instant) { state = s; }

    protected virtual void OnPress(bool isPressed)
    {
        if (state != State.Disabled) state = isPressed ? State.Pressed : State.Normal;
    }
}

public class UIButton : UIButtonColor
{
    public static UIButton current;
    public List<EventDelegate> onClick = new List<EventDelegate>();
    bool mOff;

    /// <summary>
    /// A flag here; NGUI's UIButton enables or disables its collider instead.
    /// </summary>
    public bool isEnabled
    {
        get { return enabled && !mOff; }
        set { mOff = !value; SetState(value ? State.Normal : State.Disabled, false); }
    }

    protected virtual void OnClick()
    {
        if (current != null || !isEnabled) return;
        current = this;
        try { EventDelegate.Execute(onClick); } finally { current = null; }
    }
}

public class UIToggle : MonoBehaviour
{
    static readonly List<UIToggle> enabledToggles = new List<UIToggle>();
    public static UIToggle current;
    public int group;
    public List<EventDelegate> onChange = new List<EventDelegate>();
    bool mIsActive;

    public bool value
    {
        get { return mIsActive; }
        set
        {
            if (mIsActive == value) return;
            if (group != 0 && value)
                foreach (UIToggle t in enabledToggles.ToArray())
                    if (t != this && t != null && t.group == group) t.value = false;
            mIsActive = value;
            UIToggle prev = current;
            current = this;
            try { EventDelegate.Execute(onChange); } finally { current = prev; }
        }
    }

    void OnEnable() { enabledToggles.Add(this); }
    void OnDisable() { enabledToggles.Remove(this); }

    void OnClick()
    {
        if (enabled && (group == 0 || !value)) value = !value;
    }
}

public class UIInput : MonoBehaviour
{
    public UILabel label;
    string mValue = "";

    public string value
    {
        get { return mValue; }
        set { mValue = value ?? ""; if (label != null) label.text = mValue; }
    }

    public string text
    {
        get { return value; }
        set { this.value = value; }
    }

    /// <summary>
    /// The notify argument is ignored here; NGUI's UIInput runs its onChange delegates when it is
    /// true.
    /// </summary>
    public void Set(string v, bool notify) { value = v; }
}

public class UISlider : MonoBehaviour
{
    public List<EventDelegate> onChange = new List<EventDelegate>();
    float mValue = 1f;

    public float value
    {
        get { return mValue; }
        set
        {
            float v = Mathf.Clamp01(value);
            if (v == mValue) return;
            mValue = v;
            EventDelegate.Execute(onChange);
        }
    }
}

public class UICamera : MonoBehaviour
{
    public static GameObject selectedObject;
}

public static class NGUITools
{
    /// <summary>
    /// A plain field in this stub; NGUI keeps the sound volume in PlayerPrefs so it lasts between
    /// runs.
    /// </summary>
    public static float soundVolume = 1f;

    // Detaches at once, so a parent's childCount drops before the end-of-frame destroy.
    public static void Destroy(UnityEngine.Object obj)
    {
        if (obj == null) return;
        if (obj is Transform t) obj = t.gameObject;
        if (obj is GameObject go) go.transform.parent = null;
        UnityEngine.Object.Destroy(obj);
    }

    public static void DestroyChildren(Transform t)
    {
        while (t.childCount > 0) Destroy(t.GetChild(0).gameObject);
    }
}

/// <summary>
/// Empty in this stub; NGUI's component makes its object draggable and droppable.
/// </summary>
public class UIDragDropItem : MonoBehaviour
{
}
