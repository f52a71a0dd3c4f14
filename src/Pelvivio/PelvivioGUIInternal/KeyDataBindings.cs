using System.Collections.Generic;

namespace Pelvivio.PelvivioGUIInternal
{
	/// <summary>
	/// The observed values that GUI texts show, by key.
	/// </summary>
	public static class KeyDataBindings
	{
		static readonly Dictionary<string, IObservedValue> ms_Bindings = new Dictionary<string, IObservedValue>();

		public static void Bind( string key, IObservedValue value )
		{
			ms_Bindings[ key ] = value;
		}

		internal static IObservedValue Find( string key )
		{
			IObservedValue value;
			ms_Bindings.TryGetValue( key, out value );
			return value;
		}
	}
}
