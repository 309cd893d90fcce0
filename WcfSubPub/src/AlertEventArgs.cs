/*
 * Event data that carries a published message to subscriber handlers.
 */
namespace WcfSubPub
{
    using System;

    public class AlertEventArgs : EventArgs
    {

        public string Alert;

        public RmsMessage rmsm;

    }
}
