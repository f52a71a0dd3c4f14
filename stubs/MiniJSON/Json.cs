// Replacement for Facebook's MiniJSON (Facebook.MiniJSON.Json), which cannot be had here. It hands
// the parsing and writing on to System.Text.Json and gives back MiniJSON's shapes: objects as
// Dictionary<string,object>, arrays as List<object>, numbers as long or double.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Json;

namespace Facebook.MiniJSON
{
    public static class Json
    {
        // Returns null when the text is null or not valid JSON.
        public static object Deserialize( string json )
        {
            if( json == null )
                return null;
            try
            {
                using( JsonDocument document = JsonDocument.Parse( json ) )
                {
                    return ToObject( document.RootElement );
                }
            }
            catch( JsonException )
            {
                return null;
            }
        }

        public static string Serialize( object obj )
        {
            using( var stream = new MemoryStream() )
            {
                using( var writer = new Utf8JsonWriter( stream ) )
                {
                    Write( writer, obj );
                }
                return Encoding.UTF8.GetString( stream.ToArray() );
            }
        }

        // ---------------------------------------------------------------------------------------
        static object ToObject( JsonElement element )
        {
            switch( element.ValueKind )
            {
                case JsonValueKind.Object:
                    var dictionary = new Dictionary<string, object>();
                    foreach( JsonProperty property in element.EnumerateObject() )
                        dictionary[ property.Name ] = ToObject( property.Value );
                    return dictionary;
                case JsonValueKind.Array:
                    var list = new List<object>();
                    foreach( JsonElement item in element.EnumerateArray() )
                        list.Add( ToObject( item ) );
                    return list;
                case JsonValueKind.String:
                    return element.GetString();
                case JsonValueKind.Number:
                    long integer;
                    if( element.TryGetInt64( out integer ) )
                        return integer;
                    return element.GetDouble();
                case JsonValueKind.True:
                    return true;
                case JsonValueKind.False:
                    return false;
                default:
                    return null;
            }
        }

        /// <summary>
        /// A NaN or infinite float or double throws ArgumentException from Utf8JsonWriter here,
        /// whereas MiniJSON writes the number's text, such as NaN, with no error.
        /// </summary>
        static void Write( Utf8JsonWriter writer, object value )
        {
            if( value == null )
                writer.WriteNullValue();
            else if( value is string )
                writer.WriteStringValue( (string)value );
            else if( value is bool )
                writer.WriteBooleanValue( (bool)value );
            else if( value is IDictionary )
            {
                writer.WriteStartObject();
                foreach( DictionaryEntry entry in (IDictionary)value )
                {
                    writer.WritePropertyName( entry.Key.ToString() );
                    Write( writer, entry.Value );
                }
                writer.WriteEndObject();
            }
            else if( value is IList )
            {
                writer.WriteStartArray();
                foreach( object item in (IList)value )
                    Write( writer, item );
                writer.WriteEndArray();
            }
            else if( value is float )
                writer.WriteNumberValue( (float)value );
            else if( value is double || value is decimal )
                writer.WriteNumberValue( Convert.ToDouble( value, CultureInfo.InvariantCulture ) );
            else if( value is sbyte || value is byte || value is short || value is ushort || value is int
                  || value is uint || value is long )
                writer.WriteNumberValue( Convert.ToInt64( value, CultureInfo.InvariantCulture ) );
            else if( value is ulong )
                writer.WriteNumberValue( (ulong)value );
            else
                // Anything else (a char, an enum, a date) is written as its text.
                writer.WriteStringValue( Convert.ToString( value, CultureInfo.InvariantCulture ) );
        }
    }
}
