/*
 * Keeps key-value pairs in insertion order in a plain list and finds keys by a linear Equals
 * search.
 */
using System;
using System.Collections;
using System.Collections.Generic;

public class PelvivioOrderedDictionary<T_key, T_value> : IEnumerable, IEnumerable<KeyValuePair<T_key, T_value>> where T_key : IComparable<T_key>
{
	private List<KeyValuePair<T_key, T_value>> m_List = new List<KeyValuePair<T_key, T_value>>();

	IEnumerator IEnumerable.GetEnumerator()
	{
		return m_List.GetEnumerator();
	}

	public void Add( T_key key, T_value value )
	{
		m_List.Add( new KeyValuePair<T_key, T_value>( key, value ) );
	}

	public void Clear()
	{
		m_List.Clear();
	}

	/// <summary>
	/// A missing key reads as default(T_value). Setting an existing key replaces its pair in place,
	/// and a new key is appended. Add does no check, so duplicate keys read as the first match.
	/// </summary>
	public T_value this[ T_key key ]
	{
		get
		{
			var index = m_List.FindIndex( ( x ) => x.Key.Equals( key ) );
			if ( index != -1 )
			{
				return m_List[ index ].Value;
			}

			return default( T_value );
		}
		set
		{
			var index = m_List.FindIndex( ( x ) => x.Key.Equals( key ) );
			if ( index != -1 )
			{
				m_List[ index ] = new KeyValuePair<T_key, T_value>( key, value );
			}
			else
			{
				Add( key, value );
			}
		}
	}

	public IEnumerator<KeyValuePair<T_key, T_value>> GetEnumerator()
	{
		return m_List.GetEnumerator();
	}
}
