using UnityEngine;
using Pelvivio.PelvivioGUIInternal;

/// <summary>
/// A text of the game's GUI.
/// </summary>
public class PelvivioGUIText : MonoBehaviour
{
    public string text;

    // The current value of what is bound to the key, null when nothing is.
    public static object GetValueFromKeyDataBinding( string key )
    {
        IObservedValue value = KeyDataBindings.Find( key );
        return value != null ? value.GetValueRaw() : null;
    }
}
