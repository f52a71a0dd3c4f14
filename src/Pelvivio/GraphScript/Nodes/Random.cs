/*
 * Draws a random float between min and max, writes it to the output variable and fires out.
 */
namespace Pelvivio.GraphScript.Nodes
{
    using UnityEngine;

    class Random : Node
    {
        Node.Receiver[] m_Output_out;
        Variable[] m_Variables_in_min;
        Variable[] m_Variables_in_max;
        Variable[] m_Variables_out_value;

        enum Fields
        {
            Min,
            Max,
        }

        internal void Input_in(GraphInstance.Context graph_context)
        {
            // Each bound comes from its connected variable when one exists, otherwise from the Min
            // or Max stored in the node's data; a value that is neither float nor int logs an
            // error and becomes NaN.
            float min = OperatorHelpers.ObjectToFloat ( m_Variables_in_min.Length == 0 ?
                                                       graph_context.GetNodeDataValues(this)[(int)Fields.Min] :
                                                       m_Variables_in_min[ 0 ].GetValue ( graph_context ) );
            float max = OperatorHelpers.ObjectToFloat ( m_Variables_in_max.Length == 0 ?
                                                       graph_context.GetNodeDataValues(this)[(int)Fields.Max] :
                                                       m_Variables_in_max[ 0 ].GetValue ( graph_context ) );

            // The float overload of Random.Range includes both ends, so min 2 and max 5 give a
            // value from 2 to 5.
            float value = UnityEngine.Random.Range ( min, max );
            m_Variables_out_value[ 0 ].SetValue ( graph_context, value );

            FireOutput(graph_context, m_Output_out);
        }
    }
}
