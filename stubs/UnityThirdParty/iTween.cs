// A stand-in for iTween (a third-party Unity script no registry serves): a tween sets its end value at once.
using System.Collections;
using UnityEngine;

public static class iTween
{
    public enum EaseType { linear }

    public static Hashtable Hash(params object[] args)
    {
        Hashtable h = new Hashtable();
        for (int i = 0; i + 1 < args.Length; i += 2) h[args[i]] = args[i + 1];
        return h;
    }

    // Moves to "position", or to the last point of "path"; "islocal" moves in the parent's space.
    public static void MoveTo(GameObject target, Hashtable args)
    {
        Vector3[] path = args["path"] as Vector3[];
        object end = path != null && path.Length > 0 ? path[path.Length - 1] : args["position"];
        if (!(end is Vector3)) return;
        if (args["islocal"] is bool && (bool)args["islocal"]) target.transform.localPosition = (Vector3)end;
        else target.transform.position = (Vector3)end;
    }
}
