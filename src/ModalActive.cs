using UnityEngine;

/// <summary>
/// Carried by modal windows: State is true while one of them is enabled.
/// </summary>
public class ModalActive : MonoBehaviour
{
    static int ms_EnabledCount;

    public static bool State
    {
        get { return ms_EnabledCount > 0; }
    }

    void OnEnable()
    {
        ms_EnabledCount++;
    }

    void OnDisable()
    {
        ms_EnabledCount--;
    }
}
