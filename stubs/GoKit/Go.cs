// Stand-in for GoKit, the tween library: Go.to starts a tween that the player loop advances every
// frame by Time.deltaTime. After its delay the tween moves one float property of its target from
// the value it had then to the end value along its ease, and at the end calls onComplete once.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public enum EaseType { ElasticOut, CircOut, QuadOut }

public class TweenConfig {
    internal float delay;
    internal string propertyName;
    internal float endValue;
    // None set: linear.
    internal EaseType? easeType;
    internal Action<AbstractTween> complete;

    public TweenConfig setDelay (float seconds) {
        delay = seconds;
        return this;
    }

    public TweenConfig floatProp (string propertyName, float endValue) {
        this.propertyName = propertyName;
        this.endValue = endValue;
        return this;
    }

    public TweenConfig setEaseType (EaseType easeType) {
        this.easeType = easeType;
        return this;
    }

    public TweenConfig onComplete (Action<AbstractTween> onComplete) {
        complete = onComplete;
        return this;
    }
}

public abstract class AbstractTween { }

public class Tween : AbstractTween {
    public readonly object target;
    protected readonly float duration;
    protected readonly TweenConfig config;
    protected float elapsed;
    protected float startValue;
    protected PropertyInfo property;

    internal Tween (object target, float duration, TweenConfig config) {
        this.target = target;
        this.duration = duration;
        this.config = config;
    }

    // True once the tween has ended.
    internal bool Advance (float deltaTime) {
        elapsed += deltaTime;
        if (elapsed < config.delay) return false;
        if (property == null) {
            property = target.GetType().GetProperty(config.propertyName);
            startValue = (float)property.GetValue(target);
        }
        float t = Math.Min(1, (elapsed - config.delay) / duration);
        property.SetValue(target, t < 1 ? startValue + (config.endValue - startValue) * Ease(t) : config.endValue);
        if (t < 1) return false;
        if (config.complete != null) config.complete(this);
        return true;
    }

    protected float Ease (float t) {
        switch (config.easeType) {
            case EaseType.QuadOut: return t * (2 - t);
            case EaseType.CircOut: return (float)Math.Sqrt(1 - (t - 1) * (t - 1));
            case EaseType.ElasticOut: return (float)(Math.Pow(2, -10 * t) * Math.Sin((t * 10 - 0.75) * 2 * Math.PI / 3) + 1);
            default: return t;
        }
    }
}

public static class Go {
    internal static readonly List<Tween> tweens = new List<Tween>();

    public static Tween to (object target, float duration, TweenConfig config) {
        Tween tween = new Tween(target, duration, config);
        tweens.Add(tween);
        return tween;
    }

    internal static void Update () {
        foreach (Tween tween in tweens.ToArray()) {
            if (tween.Advance(Time.deltaTime)) tweens.Remove(tween);
        }
    }
}
