using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The cameras switched on, the active one on top.
/// </summary>
public static class PelvivioCamera
{
    public static readonly Stack<Camera> CameraStack = new Stack<Camera>();

    public static Camera ActiveCamera
    {
        get { return CameraStack.Count > 0 ? CameraStack.Peek() : null; }
    }
}
