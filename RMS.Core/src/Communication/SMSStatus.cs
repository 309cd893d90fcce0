/*
 * Declares a single delegate taking an object sender and SMSStatusEventArgs.
 */
namespace RMS.Communication
{
    public delegate void SMSStatusDelegate(object sender, SMSStatusEventArgs e);
}
