// Stand-in for iTween and iTweenEvent: tweens run over frames as an iTween component; the onstart/onupdate/oncomplete
// callbacks are messages sent to the "...target" object (default: the tweened object).
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType { linear, easeOutExpo }
    public enum LoopType { none, loop }

    public LoopType loopType;
    iTweenEvent.TweenType kind;
    Hashtable args;
    EaseType easeType = EaseType.easeOutExpo;
    float time = 1f, delay, running;
    bool started, stopped;
    Vector3 from, to;

    public static void ValueTo(GameObject target, Hashtable args) { Launch(target, iTweenEvent.TweenType.ValueTo, args); }
    public static void ShakeScale(GameObject target, Hashtable args) { Launch(target, iTweenEvent.TweenType.ShakeScale, args); }

    internal static void Launch(GameObject target, iTweenEvent.TweenType kind, Hashtable args)
    {
        foreach (var old in target.GetComponents<iTween>())
            if (old.kind == kind && !old.stopped) { old.stopped = true; Destroy(old); }
        var tw = target.AddComponent<iTween>();
        tw.kind = kind;
        tw.args = args;
        if (args.Contains("time")) tw.time = Convert.ToSingle(args["time"]);
        if (args.Contains("delay")) tw.delay = Convert.ToSingle(args["delay"]);
        if (args["easetype"] is EaseType e) tw.easeType = e;
        if (args["looptype"] is LoopType l) tw.loopType = l;
    }

    void Begin()
    {
        if (kind == iTweenEvent.TweenType.ValueTo)
        {
            from = new Vector3(Convert.ToSingle(args["from"]), 0, 0);
            to = new Vector3(Convert.ToSingle(args["to"]), 0, 0);
            return;
        }
        from = transform.localScale;
        to = kind == iTweenEvent.TweenType.ScaleTo ? (Vector3)args["scale"] : (Vector3)args["amount"];
    }

    void Apply(float p)
    {
        float e = easeType == EaseType.linear ? p : (p >= 1f ? 1f : 1f - Mathf.Pow(2f, -10f * p));
        switch (kind)
        {
            case iTweenEvent.TweenType.ValueTo:
                Send("onupdate", Mathf.LerpUnclamped(from.x, to.x, e));
                break;
            case iTweenEvent.TweenType.ScaleTo:
                transform.localScale = Vector3.LerpUnclamped(from, to, e);
                break;
            default:
                float k = p >= 1f ? 0f : 1f - p;
                transform.localScale = from + new Vector3(to.x * UnityEngine.Random.Range(-1f, 1f), to.y * UnityEngine.Random.Range(-1f, 1f), to.z * UnityEngine.Random.Range(-1f, 1f)) * k;
                break;
        }
    }

    void Send(string key, object value = null)
    {
        if (!(args[key] is string method)) return;
        var target = args[key + "target"] as GameObject ?? gameObject;
        target.SendMessage(method, value, SendMessageOptions.DontRequireReceiver);
    }

    void Update()
    {
        if (stopped) return;
        if (delay > 0f) { delay -= Time.deltaTime; return; }
        if (!started) { started = true; Begin(); Send("onstart"); }
        running += Time.deltaTime;
        float p = time > 0f ? Mathf.Clamp01(running / time) : 1f;
        Apply(p);
        if (p < 1f) return;
        if (loopType == LoopType.none) { stopped = true; Destroy(this); Send("oncomplete"); return; }
        running = 0f;
        Send("oncomplete");
    }
}

public class iTweenEvent : MonoBehaviour
{
    public enum TweenType { ScaleTo, ShakeScale, ValueTo }

    public string tweenName = "";
    public TweenType type;
    public Dictionary<string, object> Values = new Dictionary<string, object>();
    GameObject objectTarget;

    public void SetObjectTarget(GameObject target) { objectTarget = target; }

    // Tweens the object target (default: this object); callbacks go to this object unless a "...target" value says otherwise.
    public void Play()
    {
        var args = new Hashtable();
        foreach (var kv in Values) args[kv.Key] = kv.Value;
        foreach (var key in new[] { "onstart", "onupdate", "oncomplete" })
            if (args.Contains(key) && !args.Contains(key + "target")) args[key + "target"] = gameObject;
        iTween.Launch(objectTarget != null ? objectTarget : gameObject, type, args);
    }
}
