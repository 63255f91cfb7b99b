using UnityEngine;

/// <summary>
/// Template. The zero-size rect never contains a point, and Start skips base.Start, so this control
/// receives fingers only if another path adds them.
/// </summary>
public class ControlExample : Control
{
    protected override void Awake()
    {
        base.Awake();
    }

    /// <summary>
    /// Start this instance.
    /// </summary>
    protected override void Start()
    {
        // create control rect in code
        ControlRect = new Rect(0, 0, 0, 0);
    }

    /// <summary>
    /// Update this instance.
    /// </summary>
    protected override void Update()
    {
        // base.Update must run first so touches holds this frame's values.
        base.Update();
        
        // check current touches
        if (hasTouches)
        {
        }
    }
}
