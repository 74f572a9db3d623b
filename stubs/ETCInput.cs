// Stand-in for the Easy Touch Controls plug-in's input: the host sets where the touch pad is held.
using System.Collections.Generic;

public static class ETCInput
{
    static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

    /// <summary>The host's touch pad: a positive value holds right (or up), a negative one left (or down).</summary>
    public static void SetAxis(string axis, float value) => axes[axis] = value;

    static float Axis(string axis) => axes.TryGetValue(axis, out float v) ? v : 0;
    public static bool GetAxisPressedRight(string axis) => Axis(axis) > 0;
    public static bool GetAxisPressedLeft(string axis) => Axis(axis) < 0;
    public static bool GetAxisPressedUp(string axis) => Axis(axis) > 0;
    public static bool GetAxisPressedDown(string axis) => Axis(axis) < 0;
}
