/*
 * Shows the input advert when its status is Ready and fires shown; otherwise it fires failure.
 */
namespace Pelvivio.GraphScript.Nodes
{
    using UnityEngine;

    class ShowAdvert : Node
    {
        Node.Receiver[] m_Output_shown;
        Node.Receiver[] m_Output_failure;
        Variable[] m_Variables_in_ad;

        internal void Input_show( GraphInstance.Context graph_context )
        {
            Pelvivio.Advertising.Advert advert = m_Variables_in_ad[0].GetValue(graph_context) as Pelvivio.Advertising.Advert;

            bool shown = false;
            // A null advert, or one in any status other than Ready, is not shown; the status, or
            // null, is logged in every case.
            if ( advert != null && advert.Status == Pelvivio.Advertising.EStatus.Ready )
            {
                advert.Show();
                shown = true;
            }

            Debug.Log( "Show Ad Status " + ( advert != null ? advert.Status.ToString() : "null" ) );

            FireOutput(graph_context, shown ? m_Output_shown : m_Output_failure);
        }
    }
}
