/*
 * Creates a start-screen advert through AdManager, starts it loading and writes it to the ad
 * output, where GetAdvertStatus can read it.
 */
using UnityEngine;
using Pelvivio.Advertising;

namespace Pelvivio.GraphScript.Nodes
{
	class CreateAdvert : Node
	{
        private Node.Receiver[] m_Output_created;
        private Variable[] m_Variables_out_ad;

		public CreateAdvert() : base()
		{
		}
        internal void Input_create(GraphInstance.Context graph_context)
        {
		    Advert advert = AdManager.instance.CreateAd( EAdEntryPoint.StartScreen );
            if( advert != null )
            {
                advert.StartLoading();
                Debug.Log( "Creating Ad " + advert.Status.ToString() );
            }
            // The output is written even when no advert was created, so it then holds null.
            m_Variables_out_ad[0].SetValue( graph_context, advert );
            FireOutput( graph_context, m_Output_created );
        }
    }
}
