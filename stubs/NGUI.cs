// Stand-in for NGUI: the widgets, click trigger, delegates, centring, grid and lookup the screens call.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// alpha is a plain field in this stub; in NGUI it is a property, and setting it marks the widget
/// for redraw.
/// </summary>
public class UILabel : MonoBehaviour { public string text = ""; public float alpha = 1f; }
public class UISlider : MonoBehaviour { public float value; }
public class UISprite : MonoBehaviour { public string spriteName = ""; public float alpha = 1f; public int width = 100, height = 100; }
public class UITexture : MonoBehaviour { public Material material; public Shader shader; public int depth; }
public class UIButton : MonoBehaviour { }

public class UIEventTrigger : MonoBehaviour
{
    public static UIEventTrigger current;
    public List<EventDelegate> onClick = new List<EventDelegate>();

    public void OnClick()
    {
        current = this;
        try { EventDelegate.Execute(onClick); }
        finally { current = null; }
    }
}

public class EventDelegate
{
    MonoBehaviour target;
    string methodName;

    public EventDelegate(MonoBehaviour target, string methodName) { this.target = target; this.methodName = methodName; }

    public void Execute()
    {
        if (target == null) return;
        MethodInfo m = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
        if (m == null) Debug.LogError("EventDelegate: no method " + methodName + " on " + target.GetType().Name);
        else m.Invoke(target, BindingFlags.DoNotWrapExceptions, null, null, null);
    }

    public static void Execute(List<EventDelegate> list)
    {
        if (list != null) foreach (EventDelegate d in list.ToArray()) d.Execute();
    }
}

public class UICenterOnChild : MonoBehaviour
{
    public GameObject centeredObject;
    /// <summary>
    /// This stub only records the target; NGUI's UICenterOnChild also moves the scroll view to
    /// centre it.
    /// </summary>
    public void CenterOn(Transform target) { centeredObject = target.gameObject; }
}

public class UIGrid : MonoBehaviour
{
    public float cellWidth = 200f;

    public void Reposition()
    {
        int i = 0;
        foreach (Transform child in transform)
            if (child.gameObject.activeSelf) child.localPosition = new Vector3(i++ * cellWidth, 0, 0);
    }
}

public static class NGUITools
{
    public static T FindInParents<T>(GameObject go) where T : Component { return go == null ? null : FindInParents<T>(go.transform); }

    public static T FindInParents<T>(Transform t) where T : Component
    {
        for (; t != null; t = t.parent)
        {
            T c = t.GetComponent<T>();
            if (c != null) return c;
        }
        return null;
    }
}
