/*
 * Declares three report event-handler delegates, each taking the sender and its own
 * event-arguments class.
 */
using System.Data.SqlClient;

namespace RMS.Reports
{
    public delegate void MTMChangeEventHandler(object sender, MTMChangeEventArgs e);
    public delegate void MarginChangeEventHandler(object sender, MarginEventArgs e);
    public delegate void TradeAddEventHandler(object sender, TradeAddEventArgs e);
}
