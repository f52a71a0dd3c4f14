namespace Pelvivio.GraphScript.Nodes
{
    /// <summary>
    /// Number conversions shared by the operator nodes.
    /// </summary>
    class OperatorHelpers
    {
        // Force an object to be cast to float. Will log an error if it can't.
        public static float ObjectToFloat(object obj)
        {
            float out_float = 0f;
            bool success = ObjectToFloat ( obj, out out_float );
            if (!success)
            {
                UnityEngine.Debug.LogError ( "Failed to convert " + obj + " to float" );
            }

            return out_float;
        }

        /// <summary>
        /// Accepts only boxed float or int. Other types, including double and null, fail with NaN
        /// as the output.
        /// </summary>
        public static bool ObjectToFloat(object obj, out float out_float)
        {
            if ( obj is float )
            {
                out_float = (float)obj;
                return true;
            }
            else if ( obj is int )
            {
                // The int is widened to float. Above 2^24 it can lose precision, for example
                // 16777217 becomes 16777216.
                out_float = (int)obj;
                return true;
            }

            // Not a float at all.
            out_float = float.NaN;
            return false;
        }
    }
}
