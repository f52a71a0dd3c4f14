/*
 * Asks Brawl for the units of the type stored in the node's UnitType field. Fires found when any
 * came back and none otherwise.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Pelvivio.GraphScript.Nodes
{
	class BrawlGetActiveUnits : Node
	{
        private Node.Receiver[] m_Output_found;
		private Node.Receiver[] m_Output_none;
		private Variable[] m_Variables_out_unit_list; 

		private enum Fields
		{
            UnitType
        }

		public BrawlGetActiveUnits() : base()
		{
		}
        internal void Input_get(GraphInstance.Context graph_context)
        {
			List<Unit> units = Brawl.GetUnits((int)graph_context.GetNodeDataValues( this )[(int)Fields.UnitType]);
			bool unitsFound = false;
			// With an output list linked, the units' GameObjects are written to it in the order
			// Brawl returned them. An empty result still writes an empty array.
			if (m_Variables_out_unit_list != null && m_Variables_out_unit_list.Length > 0)
			{
				GameObject[] gameObjects = new GameObject[units.Count];
				int i = 0;
				foreach(Unit unit in units)
				{
					gameObjects[i] = unit.gameObject;
					i++;
				}
				m_Variables_out_unit_list[0].SetValue( graph_context, gameObjects );
				unitsFound = (gameObjects.Length > 0);
			}
			else
			{
				unitsFound = (units.Count > 0);
			}
            FireOutput(graph_context, unitsFound ? 
			           m_Output_found : m_Output_none);
        }
}
}
