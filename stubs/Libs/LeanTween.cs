// Stand-in for the LeanTween tweening library (global namespace: LeanTween, LTDescr,
// LeanTweenType). Tweens move their values over the engine's frames: a hidden runner object,
// kept across scene loads, advances them every Update by Time.deltaTime, and each tween calls its
// completion callback when its time has passed, as the game's logic continues in those callbacks.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public enum LeanTweenType
{
    linear
}

public static class LeanTween
{
    private static readonly List<LTDescr> tweens_ = new List<LTDescr>();
    private static LeanTweenRunner runner_;

    // The runner lives on a hidden object that survives scene loads. When the engine's world is
    // torn down with it, the tweens of that world go too, and a new runner starts empty.
    private static void EnsureRunner()
    {
        if (runner_ != null)
        {
            return;
        }
        tweens_.Clear();
        GameObject go = new GameObject("~LeanTween");
        UnityEngine.Object.DontDestroyOnLoad(go);
        runner_ = go.AddComponent<LeanTweenRunner>();
    }

    private static LTDescr Push(LTDescr tween)
    {
        EnsureRunner();
        tweens_.Add(tween);
        return tween;
    }

    internal static void Update(float dt)
    {
        // Callbacks start and cancel tweens while this runs, so it walks a copy.
        LTDescr[] running = tweens_.ToArray();
        foreach (LTDescr tween in running)
        {
            if (!tweens_.Contains(tween))
            {
                continue;
            }
            if (tween.Advance(dt))
            {
                tweens_.Remove(tween);
                tween.Complete();
            }
        }
    }

    internal static void Remove(LTDescr tween)
    {
        tweens_.Remove(tween);
    }

    public static LTDescr move(GameObject gameObject, Vector3 to, float time)
    {
        return Push(new LTDescr(gameObject, LTDescr.Kind.Move, to, time));
    }

    // A 2D target keeps the object's own depth.
    public static LTDescr move(GameObject gameObject, Vector2 to, float time)
    {
        return Push(new LTDescr(gameObject, LTDescr.Kind.Move2D, new Vector3(to.x, to.y, 0f), time));
    }

    public static LTDescr moveLocal(GameObject gameObject, Vector3 to, float time)
    {
        return Push(new LTDescr(gameObject, LTDescr.Kind.MoveLocal, to, time));
    }

    public static LTDescr moveX(GameObject gameObject, float to, float time)
    {
        return Push(new LTDescr(gameObject, LTDescr.Kind.MoveX, new Vector3(to, 0f, 0f), time));
    }

    public static LTDescr moveY(GameObject gameObject, float to, float time)
    {
        return Push(new LTDescr(gameObject, LTDescr.Kind.MoveY, new Vector3(to, 0f, 0f), time));
    }

    public static LTDescr moveLocalY(GameObject gameObject, float to, float time)
    {
        return Push(new LTDescr(gameObject, LTDescr.Kind.MoveLocalY, new Vector3(to, 0f, 0f), time));
    }

    // The path's first and last points only shape the curve; the object runs from the second
    // point to the last but one.
    public static LTDescr moveSpline(GameObject gameObject, Vector3[] to, float time)
    {
        LTDescr tween = new LTDescr(gameObject, LTDescr.Kind.MoveSpline, Vector3.zero, time);
        tween.path = (Vector3[])to.Clone();
        return Push(tween);
    }

    public static LTDescr scale(GameObject gameObject, Vector3 to, float time)
    {
        return Push(new LTDescr(gameObject, LTDescr.Kind.Scale, to, time));
    }

    public static LTDescr scaleX(GameObject gameObject, float to, float time)
    {
        return Push(new LTDescr(gameObject, LTDescr.Kind.ScaleX, new Vector3(to, 0f, 0f), time));
    }

    public static LTDescr scaleY(GameObject gameObject, float to, float time)
    {
        return Push(new LTDescr(gameObject, LTDescr.Kind.ScaleY, new Vector3(to, 0f, 0f), time));
    }

    // Turns the element about its z axis to the given angle in degrees.
    public static LTDescr rotate(RectTransform rectTrans, float to, float time)
    {
        return Push(new LTDescr(rectTrans.gameObject, LTDescr.Kind.RotateZ, new Vector3(to, 0f, 0f), time));
    }

    // Fades the sprites of the object and of its children.
    public static LTDescr alpha(GameObject gameObject, float to, float time)
    {
        return Push(new LTDescr(gameObject, LTDescr.Kind.Alpha, new Vector3(to, 0f, 0f), time));
    }

    // Fades the UI text on the element.
    public static LTDescr textAlpha(RectTransform rectTransform, float to, float time)
    {
        return Push(new LTDescr(rectTransform.gameObject, LTDescr.Kind.TextAlpha, new Vector3(to, 0f, 0f), time));
    }

    public static LTDescr delayedCall(float delayTime, Action callback)
    {
        return Push(new LTDescr(null, LTDescr.Kind.Call, Vector3.zero, delayTime).setOnComplete(callback));
    }

    // Tied to the object: cancelled with it, and dropped when it is destroyed.
    public static LTDescr delayedCall(GameObject gameObject, float delayTime, Action callback)
    {
        return Push(new LTDescr(gameObject, LTDescr.Kind.Call, Vector3.zero, delayTime).setOnComplete(callback));
    }

    public static bool isTweening(GameObject gameObject)
    {
        foreach (LTDescr tween in tweens_)
        {
            if (tween.IsOn(gameObject))
            {
                return true;
            }
        }
        return false;
    }

    // Stops every tween on the object where it stands; their completion callbacks are not called.
    public static void cancel(GameObject gameObject)
    {
        tweens_.RemoveAll(tween => tween.IsOn(gameObject));
    }
}

// Advances the tweens once a frame.
internal class LeanTweenRunner : MonoBehaviour
{
    private void Update()
    {
        LeanTween.Update(Time.deltaTime);
    }
}

public class LTDescr
{
    internal enum Kind
    {
        Move, Move2D, MoveLocal, MoveX, MoveY, MoveLocalY, MoveSpline,
        Scale, ScaleX, ScaleY, RotateZ, Alpha, TextAlpha, Call
    }

    private enum Ease
    {
        Linear, Shake, Spring, Pop
    }

    private enum Loop
    {
        Once, Clamp, PingPong
    }

    private readonly GameObject target_;
    private readonly bool hasTarget_;
    private readonly Kind kind_;
    private readonly Vector3 to_;
    private Vector3 from_;
    internal Vector3[] path;
    private float time_;
    private float delay_;
    private float passed_;
    private float speed_;
    private bool started_;
    private bool reversed_;
    private Ease ease_ = Ease.Linear;
    private Loop loop_ = Loop.Once;
    private int loopCount_;
    private Action onComplete_;
    private Action<float> onUpdate_;

    internal LTDescr(GameObject target, Kind kind, Vector3 to, float time)
    {
        target_ = target;
        hasTarget_ = !ReferenceEquals(target, null);
        kind_ = kind;
        to_ = to;
        time_ = time;
    }

    internal bool IsOn(GameObject gameObject)
    {
        return hasTarget_ && ReferenceEquals(target_, gameObject);
    }

    public LTDescr setDelay(float delay)
    {
        delay_ = delay;
        return this;
    }

    public LTDescr setEase(LeanTweenType easeType)
    {
        ease_ = Ease.Linear;
        return this;
    }

    // Shakes about the start and comes to rest where it began.
    public LTDescr setEaseShake()
    {
        ease_ = Ease.Shake;
        return this;
    }

    // Overshoots the target and settles on it.
    public LTDescr setEaseSpring()
    {
        ease_ = Ease.Spring;
        return this;
    }

    // Rises to the target and falls back to the start.
    public LTDescr setEasePop()
    {
        ease_ = Ease.Pop;
        return this;
    }

    // Runs again from the start each time it ends, for ever.
    public LTDescr setLoopClamp()
    {
        loop_ = Loop.Clamp;
        if (loopCount_ == 0)
        {
            loopCount_ = -1;
        }
        return this;
    }

    // Goes there and back; -1 repeats for ever, otherwise each round trip counts once.
    public LTDescr setLoopPingPong(int loops)
    {
        loop_ = Loop.PingPong;
        loopCount_ = loops == -1 ? -1 : loops * 2;
        return this;
    }

    public LTDescr setOnComplete(Action onComplete)
    {
        onComplete_ = onComplete;
        return this;
    }

    // Called every frame with the eased progress.
    public LTDescr setOnUpdate(Action<float> onUpdate)
    {
        onUpdate_ = onUpdate;
        return this;
    }

    // The duration becomes the distance to travel divided by the speed, measured when the tween
    // starts.
    public LTDescr setSpeed(float speed)
    {
        speed_ = speed;
        return this;
    }

    // Moves the tween on by dt seconds; true once it has finished.
    internal bool Advance(float dt)
    {
        if (hasTarget_ && target_ == null)
        {
            LeanTween.Remove(this);
            return false;
        }
        if (delay_ > 0f)
        {
            delay_ -= dt;
            if (delay_ > 0f)
            {
                return false;
            }
            dt = -delay_;
            delay_ = 0f;
        }
        if (!started_)
        {
            Start();
        }
        passed_ += dt;
        float ratio = time_ > 0f ? Mathf.Clamp01(passed_ / time_) : 1f;
        float eased = Eased(reversed_ ? 1f - ratio : ratio);
        Apply(eased);
        if (onUpdate_ != null)
        {
            onUpdate_(eased);
        }
        if (ratio < 1f)
        {
            return false;
        }
        if (loop_ == Loop.Once || loopCount_ == 0)
        {
            return true;
        }
        if (loopCount_ > 0)
        {
            loopCount_--;
            if (loopCount_ == 0)
            {
                return true;
            }
        }
        passed_ = 0f;
        if (loop_ == Loop.PingPong)
        {
            reversed_ = !reversed_;
        }
        return false;
    }

    internal void Complete()
    {
        if (onComplete_ != null)
        {
            onComplete_();
        }
    }

    private void Start()
    {
        started_ = true;
        from_ = Current();
        if (speed_ > 0f)
        {
            time_ = Distance() / speed_;
        }
    }

    private float Distance()
    {
        if (kind_ == Kind.MoveSpline)
        {
            float length = 0f;
            for (int i = 1; i + 2 < path.Length; i++)
            {
                length += Vector3.Distance(path[i], path[i + 1]);
            }
            return length;
        }
        return (Target() - from_).magnitude;
    }

    private Vector3 Target()
    {
        if (kind_ == Kind.Move2D)
        {
            return new Vector3(to_.x, to_.y, from_.z);
        }
        return to_;
    }

    private float Eased(float t)
    {
        switch (ease_)
        {
            case Ease.Shake:
                // Up to the target, over to the opposite side, back to rest.
                if (t < 0.25f) return t / 0.25f;
                if (t < 0.75f) return 1f - (t - 0.25f) / 0.25f;
                return -1f + (t - 0.75f) / 0.25f;
            case Ease.Spring:
                return 1f - Mathf.Cos(t * 3.5f * Mathf.PI) * Mathf.Exp(-6f * t);
            case Ease.Pop:
                return Mathf.Sin(t * Mathf.PI);
            default:
                return t;
        }
    }

    private Vector3 Current()
    {
        if (kind_ == Kind.Call)
        {
            return Vector3.zero;
        }
        Transform t = target_.transform;
        switch (kind_)
        {
            case Kind.Move:
            case Kind.Move2D:
            case Kind.MoveSpline:
                return t.position;
            case Kind.MoveLocal:
                return t.localPosition;
            case Kind.MoveX:
                return new Vector3(t.position.x, 0f, 0f);
            case Kind.MoveY:
                return new Vector3(t.position.y, 0f, 0f);
            case Kind.MoveLocalY:
                return new Vector3(t.localPosition.y, 0f, 0f);
            case Kind.Scale:
                return t.localScale;
            case Kind.ScaleX:
                return new Vector3(t.localScale.x, 0f, 0f);
            case Kind.ScaleY:
                return new Vector3(t.localScale.y, 0f, 0f);
            case Kind.RotateZ:
                return new Vector3(t.localEulerAngles.z, 0f, 0f);
            case Kind.Alpha:
                SpriteRenderer sprite = target_.GetComponent<SpriteRenderer>();
                return new Vector3(sprite != null ? sprite.color.a : 1f, 0f, 0f);
            case Kind.TextAlpha:
                Text text = target_.GetComponent<Text>();
                return new Vector3(text != null ? text.color.a : 1f, 0f, 0f);
        }
        return Vector3.zero;
    }

    private void Apply(float eased)
    {
        if (kind_ == Kind.Call)
        {
            return;
        }
        Transform t = target_.transform;
        Vector3 v = Vector3.LerpUnclamped(from_, Target(), eased);
        switch (kind_)
        {
            case Kind.Move:
            case Kind.Move2D:
                t.position = v;
                break;
            case Kind.MoveSpline:
                t.position = PointOnPath(eased);
                break;
            case Kind.MoveLocal:
                t.localPosition = v;
                break;
            case Kind.MoveX:
                t.position = new Vector3(v.x, t.position.y, t.position.z);
                break;
            case Kind.MoveY:
                t.position = new Vector3(t.position.x, v.x, t.position.z);
                break;
            case Kind.MoveLocalY:
                t.localPosition = new Vector3(t.localPosition.x, v.x, t.localPosition.z);
                break;
            case Kind.Scale:
                t.localScale = v;
                break;
            case Kind.ScaleX:
                t.localScale = new Vector3(v.x, t.localScale.y, t.localScale.z);
                break;
            case Kind.ScaleY:
                t.localScale = new Vector3(t.localScale.x, v.x, t.localScale.z);
                break;
            case Kind.RotateZ:
                Vector3 euler = t.localEulerAngles;
                t.localEulerAngles = new Vector3(euler.x, euler.y, v.x);
                break;
            case Kind.Alpha:
                foreach (SpriteRenderer sprite in target_.GetComponentsInChildren<SpriteRenderer>())
                {
                    Color c = sprite.color;
                    c.a = v.x;
                    sprite.color = c;
                }
                break;
            case Kind.TextAlpha:
                Text text = target_.GetComponent<Text>();
                if (text != null)
                {
                    Color c = text.color;
                    c.a = v.x;
                    text.color = c;
                }
                break;
        }
    }

    // A Catmull-Rom curve through path[1] .. path[n-2], each stretch taking an equal share of
    // the tween.
    private Vector3 PointOnPath(float ratio)
    {
        int segments = path.Length - 3;
        if (segments < 1)
        {
            return path[path.Length - 1];
        }
        float f = Mathf.Clamp01(ratio) * segments;
        int i = Mathf.Min((int)f, segments - 1);
        float u = f - i;
        Vector3 p0 = path[i], p1 = path[i + 1], p2 = path[i + 2], p3 = path[i + 3];
        float u2 = u * u, u3 = u2 * u;
        return 0.5f * ((2f * p1) + (-p0 + p2) * u + (2f * p0 - 5f * p1 + 4f * p2 - p3) * u2 + (-p0 + 3f * p1 - 3f * p2 + p3) * u3);
    }
}
