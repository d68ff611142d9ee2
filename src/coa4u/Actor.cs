using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using coa4u;

// A component that runs coa4u actions on its RectTransform and Graphic, one frame step per Update.
public class Actor : MonoBehaviour
{
    private List<ActionInstant> Actions = new List<ActionInstant>();

    public RectTransform RectTransform
    {
        get { return transform as RectTransform; }
    }

    public virtual Graphic GraphicForActions
    {
        get { return GetComponent<Graphic>(); }
    }

    // The widgets' shared state: shown or hidden, the colour and opacity of their graphic, and the
    // anchored position.
    public bool Visible
    {
        get { return gameObject.activeSelf; }
        set { gameObject.SetActive(value); }
    }

    public Color Color
    {
        get { return GraphicForActions.color; }
        set { GraphicForActions.color = value; }
    }

    public float Opacity
    {
        get { return GraphicForActions.color.a; }
        set
        {
            Color color = GraphicForActions.color;
            color.a = value;
            GraphicForActions.color = color;
        }
    }

    public Vector2 Position
    {
        get { return RectTransform.anchoredPosition; }
        set { RectTransform.anchoredPosition = value; }
    }

    // A widget brings its own graphic: the component of type T on this object, added when missing.
    protected T OwnComponent<T>() where T : Component
    {
        T component = GetComponent<T>();
        if(component == null)
        {
            component = gameObject.AddComponent<T>();
        }
        return component;
    }

    public void AttachAction(ActionInstant action)
    {
        action.SetActor(this);
        action.Start();
        if(action.running)
        {
            Actions.Add(action);
        }
    }

    public void StopAllActions()
    {
        foreach(ActionInstant action in Actions)
        {
            action.Stop();
        }
        Actions.Clear();
    }

    public void SetTimeScale(float ts)
    {
        foreach(ActionInstant action in Actions)
        {
            ActionInterval interval = action as ActionInterval;
            if(interval != null)
            {
                interval.SetTimeScale(ts);
            }
        }
    }

    // The actions' callbacks may stop, attach or destroy on this actor while we step.
    void Update()
    {
        foreach(ActionInstant action in Actions.ToArray())
        {
            if(action.running)
            {
                action.StepTimer(Time.deltaTime);
            }
        }
        Actions.RemoveAll(action => !action.running);
    }
}
