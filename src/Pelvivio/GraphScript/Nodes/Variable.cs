namespace Pelvivio.GraphScript.Nodes
{
    using UnityEngine;

    /// <summary>
    /// Holds one value per context, in slot 0 of its node data; its name is that field's name.
    /// </summary>
    class Variable : Node
    {
        internal object GetValue(GraphInstance.Context graph_context)
        {
            return graph_context.GetNodeDataValues(this)[0];
        }

        internal void SetValue(GraphInstance.Context graph_context, object value)
        {
            graph_context.GetNodeDataValues(this)[0] = value;
        }

        internal string GetName(GraphInstance.Context graph_context)
        {
            return graph_context.GetNodeDataNames(this)[0];
        }
    }
}
