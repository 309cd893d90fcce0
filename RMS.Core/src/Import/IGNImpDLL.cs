/*
 * Declares three event-handler delegate signatures for import code; each takes the raising object
 * and a matching event-arguments type.
 */
using System.Data.SqlClient;
using Oracle.ManagedDataAccess.Client;
namespace RMS.Import
{
    #region "Events Handler"
    public delegate void GnImportEventHandler(object sender, evGnImportEventArgs e);
    public delegate void Tradechangehandler(object sender, evTradeimpEventArgs e);
    public delegate void filchangehandler(object sender, evfilechangedEventArgs e);
    #endregion
}
