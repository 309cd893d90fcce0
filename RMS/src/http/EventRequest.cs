/*
 * Declares delegate types for request events and for handling HttpListener request contexts.
 */
using System.Net;

namespace RMS.http
{
    public delegate void RequestEventHandler(object sender, evRequest e);

    public delegate void delReceiveWebRequest(HttpListenerContext Context);

}
