/// <summary>
/// Called with the value that changed, its context, and the value before and after.
/// </summary>
public delegate void OnValueChangedGeneric( IObservedValue observed_value, object context, object previous_value, object new_value );

/// <summary>
/// An ObservedValue of any type, so values of different types share lists and bindings.
/// </summary>
public interface IObservedValue
{
    object GetValueRaw();
    void AddObserver( OnValueChangedGeneric observer );
    void RemoveObserver( OnValueChangedGeneric observer );
}
