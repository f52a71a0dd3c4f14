using UnityEngine;
using System.Collections.Generic;

// Implements IObservedValue so we can use it as a template argument in generic lists etc
public class ObservedValue<ValueType> :IObservedValue
{
    /// <summary>
    /// Observers are called on every set, even when the new value equals the old one.
    /// </summary>
    public delegate void OnValueChanged( object context, ValueType previous_value, ValueType new_value );
    
    // Member variables and getter
    // -------------
    protected ValueType m_Value;
    public ValueType Value
    {
        get
        {
            return m_Value;
        }
        // ---- Changing the value fires of an event to all registered observers
        set
        {
            // The old value is captured before assignment so observers receive both values.
            var old_value = m_Value; // Local var so we can use it in the observer invoke call
            m_Value = value; // Member var is only edited after we finished
            // using the old value in the invoke

            // Invoke the observers, even if the value has not changed; a copy of each list is walked,
            // so an observer may add or remove observers during this call.
            foreach( OnValueChanged observer in m_OnValueChangedObservers.ToArray() )
            {
                observer( Context, old_value, m_Value );
            }

            foreach( OnValueChangedGeneric observer in m_OnValueChangedGenericObservers.ToArray() )
            {
                observer( this, Context, old_value, m_Value );
            }
        }
    }
    // -------------------------
    public override string ToString()
    {
        return Value == null ? "null" : Value.ToString();
    }
    // -----------------------
    public object GetValueRaw()
    {
        return Value;
    }
    
    // ---------------------
    // Constructors
    public ObservedValue( ValueType value )
    {
        m_Value = value;
    }

    // Observing
    // ------
    private List<OnValueChanged> m_OnValueChangedObservers = new List<OnValueChanged>();
    private List<OnValueChangedGeneric> m_OnValueChangedGenericObservers = new List<OnValueChangedGeneric>();

    public void AddObserver( OnValueChanged observer )
    {
        // Duplicates are ignored, so each observer runs at most once per set.
        if( !m_OnValueChangedObservers.Contains( observer ) )
            m_OnValueChangedObservers.Add( observer );
    }

    public void RemoveObserver( OnValueChanged observer )
    {
        m_OnValueChangedObservers.Remove( observer );
    }

    public void AddObserver( OnValueChangedGeneric observer )
    {
        if( !m_OnValueChangedGenericObservers.Contains( observer ) )
            m_OnValueChangedGenericObservers.Add( observer );
    }

    public void RemoveObserver( OnValueChangedGeneric observer )
    {
        m_OnValueChangedGenericObservers.Remove( observer );
    }

    /// <summary>
    /// Passed unchanged to every observer call.
    /// </summary>
    public object Context; // used by bindings, default null, dont need to init anything

    // Duplication
    public ObservedValue<ValueType> Clone()
    {
        // Observers are copied, so both the original and the clone notify the same delegates, but
        // adding or removing later affects only one of them.
        var obs = new ObservedValue<ValueType>( m_Value );
        obs.Context = Context;
        obs.m_OnValueChangedObservers.AddRange( m_OnValueChangedObservers );
        obs.m_OnValueChangedGenericObservers.AddRange( m_OnValueChangedGenericObservers );

        return obs;
    }
}
