/*
 * Runs another graph as a sub-graph inside this node. It keeps one Processor per graph context in
 * the node's InternalData slot, built on first input from the path in the Graph slot. Each of the
 * five inputs starts the sub-graph at the entry named in m_InputNames, copies the linked variables
 * in and ticks the sub-graph once. Every tick copies the sub-graph's external variables back out
 * and fires the outputs mapped to the nodes that fired inside it. A return node ends the run and
 * destroys the processor; until then the node re-adds itself to the open nodes.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Pelvivio.GraphScript.Nodes
{
	class ExternalGraph : Node
	{
		/// <summary>
		/// Receivers bound to Input_0 through Input_4; receiver i reads its entry name from
		/// m_InputNames[i].
		/// </summary>
		internal readonly Receiver[]      	m_Inputs;
		internal int                        m_InputsRegistered;
		
		/// <summary>
		/// Outputs to fire, keyed by the ids the sub-graph reports in ReturnNodesFired or
		/// OutputNodesFired. Ids with no entry are ignored.
		/// </summary>
		internal Dictionary<int,Receiver[]>	m_Outputs = new Dictionary<int, Receiver[]>();
		/// <summary>
		/// Linked parent variables, keyed by external variable name. Only the first link for each
		/// name is read or written.
		/// </summary>
		internal Dictionary<string,Variable[]>  m_Variables = new Dictionary<string, Variable[]>();
		
		internal string[]                 	m_InputNames = new string[5];

		private enum Fields
		{
			Graph,
			InternalData
		}

		public ExternalGraph() : base()
		{
			m_Inputs = new Receiver[]
			{
				new Receiver( Input_0 ),
				new Receiver( Input_1 ),
				new Receiver( Input_2 ),
				new Receiver( Input_3 ),
				new Receiver( Input_4 ),
			};
		}
		private void CopyExternalVariablesToSubGraph( GraphInstance.Context parent_context, Processor sub_graph_processor )
		{
			// Each external variable with a matching link takes that variable's current value from
			// the parent context. Unmatched ones keep their value and are passed back unchanged.
			var variablesExternal   = sub_graph_processor.CollectExternalVariables();
			foreach (Processor.ExternalVariable variable in variablesExternal)
			{
				if( m_Variables.ContainsKey( variable.Name ) )
				{
					Variable[] variables   = m_Variables[ variable.Name ];
					if( variables.Length > 1 )
						Debug.LogWarning(string.Format("{0} {1} - More than one variable link provided for variable input {2}, only the first will be used.",
						                               parent_context, this, variable.Name) );
					if( variables.Length > 0 )
						variable.SetValue( variables[0].GetValue( parent_context ) );
				}
			}
			sub_graph_processor.PopulateExternalVariables(variablesExternal);
		}        

		private Processor AcquireProcessor(GraphInstance.Context graph_context,bool create_if_required)
		{
			// A processor is created only when asked and none is stored yet, so a tick never
			// revives a released sub-graph.
			if( create_if_required && (graph_context.GetNodeDataValues( this )[ (int)Fields.InternalData ] == null ))
			{
				string path             = (string)graph_context.GetNodeDataValues( this )[ (int)Fields.Graph ];
				
				Processor    subGraph   = new Processor( path, graph_context.OwnerGameObject, null );
				subGraph.Reset();
				
				// Pipe any external variables through from the graph to the sub-graph				
				CopyExternalVariablesToSubGraph( graph_context, subGraph);
				
				graph_context.GetNodeDataValues( this )[ (int)Fields.InternalData ] = subGraph;

			}
			return (Processor)graph_context.GetNodeDataValues( this )[ (int)Fields.InternalData ];
		}
		private void ReleaseProcessor( GraphInstance.Context graph_context)
		{
			Processor subGraph      = (Processor)graph_context.GetNodeDataValues( this )[ (int)Fields.InternalData ];
			if( subGraph != null )
			{
				// The slot is cleared after OnDestroy, so the next input builds a fresh sub-graph
				// from the path.
				subGraph.OnDestroy();
				
				graph_context.GetNodeDataValues( this )[ (int)Fields.InternalData ] = null;
			}
		}

		private void UpdateProcessor( GraphInstance.Context graph_context)
		{
			Processor subGraph      = AcquireProcessor( graph_context, false);
			if( subGraph == null )
				return;
			// The sub-graph ticks before anything is copied out, so values and fired ids reflect
			// this step.
			subGraph.Tick();
			
			Processor.ExternalVariable[] variables = subGraph.CollectExternalVariables();
			foreach (Processor.ExternalVariable variable in variables)
			{
				if( m_Variables.ContainsKey( variable.Name ) )
				{
					Variable[] variables_acc    = m_Variables[ variable.Name ];
					if( variables_acc.Length > 1 )
						Debug.LogWarning(string.Format("{0} {1} - More than one variable link provided for variable input {2}, only the first will be used.",
						                               graph_context, this, variable.Name) );
					if( variables_acc.Length > 0 )
						variables_acc[0].SetValue( graph_context, variable.GetValue() );
				}
			}
			
			// Return nodes take priority: their outputs fire and the processor is released. Output
			// nodes are handled only when no return node fired in this tick.
			if( subGraph.ReturnNodesFired.Count > 0 )
			{
				foreach( int item in subGraph.ReturnNodesFired )
				{
					if( m_Outputs.ContainsKey(item) )
						FireOutput( graph_context, m_Outputs[item] );
				}
				subGraph.ReturnNodesFired.Clear();

				ReleaseProcessor( graph_context );
			}
			else
			{
				
				foreach( int item in subGraph.OutputNodesFired )
				{
					if( m_Outputs.ContainsKey(item) )
						FireOutput( graph_context, m_Outputs[item]);
				}
				subGraph.OutputNodesFired.Clear();
				
				
				// Stays in the context's open nodes for as long as the sub-graph has not returned.
				graph_context.OpenNodes.Add(this);
			}
		}
		internal override void OnDestroy(GraphInstance.Context graph_context )
		{
			ReleaseProcessor(graph_context);
		}

		internal override void Tick(GraphInstance.Context graph_context)
		{
			UpdateProcessor(graph_context);
		}
		private void ReceivedInput(GraphInstance.Context graph_context, string input_name)
		{
			Processor subGraph  	= AcquireProcessor( graph_context, true);
			
			// An input named Main skips FireStart; any other name starts the sub-graph at that
			// entry. Variables are copied in on every input, so a running sub-graph sees the
			// parent's current values.
			if( input_name != "Main" )
				subGraph.FireStart( input_name );
			
			// Pipe any external variables through from the graph to the sub-graph				
			CopyExternalVariablesToSubGraph( graph_context, subGraph);
			
			
			UpdateProcessor(graph_context);
		}

		internal void Input_0(GraphInstance.Context graph_context)
		{
			ReceivedInput( graph_context, m_InputNames[0] );
		}
		internal void Input_1(GraphInstance.Context graph_context)
		{
			ReceivedInput( graph_context, m_InputNames[1] );
		}
		internal void Input_2(GraphInstance.Context graph_context)
		{
			ReceivedInput( graph_context, m_InputNames[2] );
		}
		internal void Input_3(GraphInstance.Context graph_context)
		{
			ReceivedInput( graph_context, m_InputNames[3] );
		}
		internal void Input_4(GraphInstance.Context graph_context)
		{
			ReceivedInput( graph_context, m_InputNames[4] );
		}
}
}
