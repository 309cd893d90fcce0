using System;

namespace RMS.Communication
{
    /// <summary>
    /// The event data SMSStatusDelegate names; nothing raises or handles it.
    /// </summary>
    public class SMSStatusEventArgs : EventArgs
    {
    }
}
