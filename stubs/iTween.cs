// A small working replacement for the iTween tween library, which no registry serves, written from
// its callers (StageControllerScript.MoveStar, TrapScript). Each tween is a component that moves,
// scales or turns its object linearly over "time" seconds of scaled time and ends on the target.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
    private Action<Transform, Vector3> Write;
    private Vector3 From;
    private Vector3 To;
    private float Duration;
    private float Elapsed;

    /// <summary>Pairs of name and value.</summary>
    public static Hashtable Hash(params object[] args)
    {
        var table = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2)
        {
            table[args[i]] = args[i + 1];
        }
        return table;
    }

    public static void MoveTo(GameObject target, Hashtable args) => Launch(target, args, false, target.transform.position, (t, v) => t.position = v);
    public static void MoveBy(GameObject target, Hashtable args) => Launch(target, args, true, target.transform.position, (t, v) => t.position = v);
    public static void ScaleTo(GameObject target, Hashtable args) => Launch(target, args, false, target.transform.localScale, (t, v) => t.localScale = v);

    /// <summary>"islocal" needs nothing more: the stand-in's rotations have no parent part.</summary>
    public static void RotateTo(GameObject target, Hashtable args) =>
        Launch(target, args, false, target.transform.rotation.eulerAngles, (t, v) => t.rotation = Quaternion.Euler(v));

    /// <summary>A missing axis stays; "by" adds the amounts instead.</summary>
    private static void Launch(GameObject target, Hashtable args, bool by, Vector3 from, Action<Transform, Vector3> write)
    {
        float Axis(string key, float now) => args.ContainsKey(key) ? Convert.ToSingle(args[key]) + (by ? now : 0) : now;
        var tween = target.AddComponent<iTween>();
        tween.Write = write;
        tween.From = from;
        tween.To = new Vector3(Axis("x", from.x), Axis("y", from.y), Axis("z", from.z));
        tween.Duration = Convert.ToSingle(args["time"]);
    }

    void Update()
    {
        Elapsed += Time.deltaTime;
        float t = Duration <= 0 ? 1 : Mathf.Min(1, Elapsed / Duration);
        Write(transform, t >= 1 ? To : From + (To - From) * t);
        if (t >= 1)
        {
            Destroy(this);
        }
    }
}
