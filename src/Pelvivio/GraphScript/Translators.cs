using System.Globalization;
using System.Text;

namespace Pelvivio.GraphScript
{
    /// <summary>
    /// Turns the text of a data field into its value, one Translate_&lt;Type&gt; for each field type
    /// a graph asset names.
    /// </summary>
    public static class Translators
    {
        public static string Translate_string( string value )
        {
            return value;
        }

        // Enum fields are stored as their int.
        public static int Translate_int( string value )
        {
            return string.IsNullOrEmpty( value ) ? 0 : int.Parse( value, CultureInfo.InvariantCulture );
        }

        public static float Translate_float( string value )
        {
            return string.IsNullOrEmpty( value ) ? 0f : float.Parse( value, CultureInfo.InvariantCulture );
        }

        public static bool Translate_bool( string value )
        {
            return !string.IsNullOrEmpty( value ) && bool.Parse( value );
        }

        /// <summary>
        /// The id of an output or return name: a 32-bit FNV-1a hash of its UTF-8 bytes, the same in
        /// every run.
        /// </summary>
        public static int Translate_hash( string value )
        {
            uint hash = 2166136261;
            foreach( byte b in Encoding.UTF8.GetBytes( value ) )
            {
                hash ^= b;
                hash *= 16777619;
            }
            return (int)hash;
        }

        // Values that start empty and are filled at run time: objects, lists, internal data.
        public static object Translate_object( string value )
        {
            return null;
        }
    }
}
