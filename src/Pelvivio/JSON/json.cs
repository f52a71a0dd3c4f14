/*
 * Exposes MiniJSON's Deserialize and Serialize under Pelvivio.JSON.Json, passing the text or
 * object through unchanged.
 */
using Facebook.MiniJSON;

namespace Pelvivio.JSON
{
	public class Json
	{
		public Json()
		{}

		// --------
		public static object Deserialize( string json )
		{
			return Facebook.MiniJSON.Json.Deserialize(json);
		}

		public static string Serialize( object obj )
		{
			return Facebook.MiniJSON.Json.Serialize(obj);
		}
	}
}
