/*
 * Reads the status of the advert in the ad variable and fires the matching output: dismissed,
 * failure, loading, ready or showing. A missing advert counts as a failure.
 */
using UnityEngine;
using Pelvivio.Advertising;

namespace Pelvivio.GraphScript.Nodes
{
	class GetAdvertStatus : Node
	{
        private Node.Receiver[] m_Output_dismissed;
        private Node.Receiver[] m_Output_failure;
        private Node.Receiver[] m_Output_loading;
        private Node.Receiver[] m_Output_ready;
        private Node.Receiver[] m_Output_showing;
        private Variable[] m_Variables_in_ad;

		public GetAdvertStatus() : base()
		{
		}
        internal void Input_get(GraphInstance.Context graph_context)
        {
            Advert ad = m_Variables_in_ad[0].GetValue(graph_context) as Advert;
            if( ad != null )
            {
                Debug.Log( "Get Ad Status " + ad.Status.ToString() );

                switch(ad.Status)
                {
                    // A status not listed below fires no output, so the graph goes no further from
                    // this node for it.
                    default:
                        break;
                    case EStatus.Dismissed:
                        FireOutput(graph_context, m_Output_dismissed);
                        break;
                    case EStatus.Failure:
                        FireOutput(graph_context, m_Output_failure);
                        break;
                    // Preload and Loading both lead to the loading output.
                    case EStatus.Preload:
                        FireOutput(graph_context, m_Output_loading);
                        break;
                    case EStatus.Loading:
                        FireOutput(graph_context, m_Output_loading);
                        break;
                    case EStatus.Ready:
                        FireOutput(graph_context, m_Output_ready);
                        break;
                    case EStatus.Showing:
                        FireOutput(graph_context, m_Output_showing);
                        break;
                }
            }
            else
            {
                // Because the value was cast with as, null and any non-Advert value both end up
                // here as a failure.
                Debug.Log( "Get Ad Status - Ad is NULL" );
                FireOutput(graph_context, m_Output_failure);
            }
        }
}
}
