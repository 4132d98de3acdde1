// Stand-in for the iTween tweening package: moves, scales and turns objects over time from hashtable arguments.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class iTween : MonoBehaviour
{
    public enum EaseType
    {
        linear,
        easeInOutQuad,
        easeOutQuad,
        easeOutExpo,
        easeOutElastic,
        easeInBack
    }

    private enum Kind
    {
        Move,
        Scale,
        Rotate
    }

    private enum Mode
    {
        To,
        From,
        By
    }

    private sealed class Tween
    {
        public Kind Kind;
        public Mode Mode;
        public Hashtable Args;
        public float Delay;
        public bool Started;
        public float Duration;
        public float Elapsed;
        public bool Unscaled;
        public bool Local;
        public bool Loop;
        public EaseType Ease;
        public string OnComplete;
        public Vector3 From;
        public Vector3 To;
        public bool[] Axes;
        public Vector3 Applied;
    }

    private const EaseType DefaultEase = EaseType.easeOutExpo;

    private readonly List<Tween> _tweens = new List<Tween>();

    public static Hashtable Hash(params object[] args)
    {
        var table = new Hashtable(args.Length / 2);
        for (int i = 0; i < args.Length; i += 2)
        {
            table[args[i]] = args[i + 1];
        }
        return table;
    }

    public static void MoveTo(GameObject target, Hashtable args)
    {
        Launch(target, Kind.Move, Mode.To, args);
    }

    public static void MoveTo(GameObject target, Vector3 position, float time)
    {
        Launch(target, Kind.Move, Mode.To, Hash("position", position, "time", time));
    }

    public static void MoveFrom(GameObject target, Hashtable args)
    {
        Launch(target, Kind.Move, Mode.From, args);
    }

    // MoveBy and MoveAdd both shift by an amount in world axes (local axes with "islocal").
    public static void MoveBy(GameObject target, Hashtable args)
    {
        Launch(target, Kind.Move, Mode.By, args);
    }

    public static void MoveAdd(GameObject target, Hashtable args)
    {
        Launch(target, Kind.Move, Mode.By, args);
    }

    public static void ScaleTo(GameObject target, Hashtable args)
    {
        Launch(target, Kind.Scale, Mode.To, args);
    }

    public static void ScaleTo(GameObject target, Vector3 scale, float time)
    {
        Launch(target, Kind.Scale, Mode.To, Hash("scale", scale, "time", time));
    }

    public static void ScaleFrom(GameObject target, Hashtable args)
    {
        Launch(target, Kind.Scale, Mode.From, args);
    }

    public static void RotateBy(GameObject target, Hashtable args)
    {
        Launch(target, Kind.Rotate, Mode.By, args);
    }

    /// <summary>
    /// Clears the object's list of tweens and leaves the runner component in place, while the real
    /// Stop destroys the object's iTween components.
    /// </summary>
    public static void Stop(GameObject target)
    {
        if (target == null)
        {
            return;
        }
        iTween runner = target.GetComponent<iTween>();
        if (runner != null)
        {
            runner._tweens.Clear();
        }
    }

    private static void Launch(GameObject target, Kind kind, Mode mode, Hashtable args)
    {
        if (target == null)
        {
            throw new ArgumentNullException(nameof(target));
        }
        // One runner component per object keeps a list of tweens, where the real package adds one
        // component per tween. Only an EaseType value is read for "easetype" and only the string
        // "loop" for "looptype"; the real package also accepts ease names as strings, the LoopType
        // enum and ping-pong.
        iTween runner = target.GetComponent<iTween>();
        if (runner == null)
        {
            runner = target.AddComponent<iTween>();
        }
        var tween = new Tween
        {
            Kind = kind,
            Mode = mode,
            Args = args,
            Delay = ReadFloat(args, "delay", 0f),
            Unscaled = args["ignoretimescale"] is true,
            Local = args["islocal"] is true,
            Loop = args["looptype"] as string == "loop",
            Ease = args["easetype"] is EaseType ease ? ease : DefaultEase,
            OnComplete = args["oncomplete"] as string
        };
        runner._tweens.Add(tween);
        if (tween.Delay <= 0f)
        {
            runner.Begin(tween);
        }
    }

    private void Update()
    {
        foreach (Tween tween in _tweens.ToArray())
        {
            if (!_tweens.Contains(tween))
            {
                continue;
            }
            float step = tween.Unscaled ? Time.unscaledDeltaTime : Time.deltaTime;
            if (!tween.Started)
            {
                tween.Delay -= step;
                if (tween.Delay > 0f)
                {
                    continue;
                }
                step = -tween.Delay;
                Begin(tween);
                if (!_tweens.Contains(tween))
                {
                    continue;
                }
            }
            tween.Elapsed += step;
            Advance(tween);
        }
    }

    // Reads where the object is now, works out the end points, and retires older tweens of the same kind.
    private void Begin(Tween tween)
    {
        tween.Started = true;
        _tweens.RemoveAll(other => other != tween && other.Started && other.Kind == tween.Kind);

        Vector3 current = Read(tween);
        tween.Axes = new bool[3];
        if (tween.Mode == Mode.By)
        {
            tween.From = Vector3.zero;
            // Only the "x", "y" and "z" keys are read here; an "amount" vector, which the real
            // MoveBy, MoveAdd and RotateBy accept, is ignored.
            tween.To = ReadAxes(tween.Args, Vector3.zero, tween.Axes);
        }
        else
        {
            string key = tween.Kind == Kind.Scale ? "scale" : "position";
            Vector3 given = current;
            if (tween.Args[key] is Vector3 whole)
            {
                given = whole;
                tween.Axes[0] = tween.Axes[1] = tween.Axes[2] = true;
            }
            given = ReadAxes(tween.Args, given, tween.Axes);
            tween.From = tween.Mode == Mode.To ? current : given;
            tween.To = tween.Mode == Mode.To ? given : current;
        }

        if (tween.Args.ContainsKey("speed"))
        {
            float speed = ReadFloat(tween.Args, "speed", 0f);
            float distance = (tween.To - tween.From).magnitude;
            tween.Duration = speed > 0f ? distance / speed : 0f;
        }
        else
        {
            tween.Duration = ReadFloat(tween.Args, "time", 1f);
        }

        if (tween.Mode == Mode.From)
        {
            Apply(tween, 0f);
        }
        if (tween.Duration <= 0f)
        {
            Advance(tween);
        }
    }

    private void Advance(Tween tween)
    {
        float t = tween.Duration > 0f ? Mathf.Clamp01(tween.Elapsed / tween.Duration) : 1f;
        Apply(tween, t >= 1f ? 1f : Evaluate(tween.Ease, t));
        if (t < 1f)
        {
            return;
        }
        if (tween.Loop && tween.Duration > 0f)
        {
            tween.Elapsed -= tween.Duration;
            tween.Applied = Vector3.zero;
            return;
        }
        _tweens.Remove(tween);
        if (!string.IsNullOrEmpty(tween.OnComplete))
        {
            // Only the method name is used, sent to this object; the real "oncompletetarget" and
            // "oncompleteparams" keys are not read.
            gameObject.SendMessage(tween.OnComplete, SendMessageOptions.DontRequireReceiver);
        }
    }

    private void Apply(Tween tween, float eased)
    {
        if (tween.Mode == Mode.By)
        {
            Vector3 done = tween.To * eased;
            Vector3 delta = done - tween.Applied;
            tween.Applied = done;
            if (tween.Kind == Kind.Rotate)
            {
                // The values are used as degrees, while the real RotateBy multiplies them by 360
                // and reads them as full turns.
                transform.Rotate(delta, tween.Local ? Space.Self : Space.World);
            }
            else
            {
                Write(tween, Read(tween) + delta);
            }
            return;
        }
        Vector3 value = Vector3.LerpUnclamped(tween.From, tween.To, eased);
        Vector3 now = Read(tween);
        Write(tween, new Vector3(
            tween.Axes[0] ? value.x : now.x,
            tween.Axes[1] ? value.y : now.y,
            tween.Axes[2] ? value.z : now.z));
    }

    private Vector3 Read(Tween tween)
    {
        switch (tween.Kind)
        {
            case Kind.Scale:
                return transform.localScale;
            case Kind.Move:
                return tween.Local ? transform.localPosition : transform.position;
            default:
                return tween.Local ? transform.localEulerAngles : transform.eulerAngles;
        }
    }

    private void Write(Tween tween, Vector3 value)
    {
        if (tween.Kind == Kind.Scale)
        {
            transform.localScale = value;
        }
        else if (tween.Local)
        {
            transform.localPosition = value;
        }
        else
        {
            transform.position = value;
        }
    }

    private static Vector3 ReadAxes(Hashtable args, Vector3 value, bool[] axes)
    {
        string[] names = { "x", "y", "z" };
        for (int i = 0; i < 3; i++)
        {
            if (args.ContainsKey(names[i]))
            {
                value[i] = ReadFloat(args, names[i], 0f);
                axes[i] = true;
            }
        }
        return value;
    }

    private static float ReadFloat(Hashtable args, string key, float fallback)
    {
        object value = args[key];
        return value == null ? fallback : Convert.ToSingle(value, CultureInfo.InvariantCulture);
    }

    private static float Evaluate(EaseType ease, float t)
    {
        switch (ease)
        {
            case EaseType.easeInOutQuad:
                return t < 0.5f ? 2f * t * t : 1f - (2f - 2f * t) * (2f - 2f * t) / 2f;
            case EaseType.easeOutQuad:
                return 1f - (1f - t) * (1f - t);
            case EaseType.easeOutExpo:
                return 1f - Mathf.Pow(2f, -10f * t);
            case EaseType.easeOutElastic:
                return t <= 0f ? 0f : Mathf.Pow(2f, -10f * t) * Mathf.Sin((10f * t - 0.75f) * (2f * Mathf.PI / 3f)) + 1f;
            case EaseType.easeInBack:
                const float overshoot = 1.70158f;
                return (overshoot + 1f) * t * t * t - overshoot * t * t;
            default:
                return t;
        }
    }
}
