/*
 * Logs each connected text variable after the prefix stored in the node's data, then fires
 * printed.
 */
namespace Pelvivio.GraphScript.Nodes
{
    using UnityEngine;

    class Print : Node
    {
        Node.Receiver[] m_Output_printed;
        Variable[] m_Variables_in_text;

        enum Fields
        {
            Prefix,
        }

        internal void Input_print(GraphInstance.Context graph_context)
        {
            string prefix = (string)graph_context.GetNodeDataValues (this)[ (int)Fields.Prefix ];
            // A null variable array logs the prefix followed by NULL.
            if (m_Variables_in_text == null)
            {
                UnityEngine.Debug.Log(prefix + "NULL");
            }
            else
            foreach (Variable in_text in m_Variables_in_text)
            {
                // An array value is logged as one bracketed, comma-separated line: for the prefix
                // "x: " and the values 1 and 2 the line is x: [ 1, 2 ].
                if (in_text.GetValue (graph_context) is object[])
                {
                    object[] list = (object[])in_text.GetValue (graph_context);
                    string[] as_strings = new string[list.Length];
                    int index = 0;
                    foreach (object item in list)
                    {
                        as_strings[index] = item.ToString();
                        index++;
                    }

                    UnityEngine.Debug.Log(prefix + string.Format("[ {0} ]", string.Join (", ", as_strings)));
                }
                else
                {
                    // Any other value is logged through its ToString.
                    UnityEngine.Debug.Log(prefix + in_text.GetValue(graph_context).ToString());
                }
            }

            FireOutput(graph_context, m_Output_printed);
        }
    }
}
